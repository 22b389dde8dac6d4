/*
 * Declares a drone attack that keeps the inherited DroneAttack behaviour unchanged.
 */
using UnityEngine;

public class Drone4Attack : DroneAttack
{
}
