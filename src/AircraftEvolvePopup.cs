/*
 * Groups the evolve information and evolving panels under one popup.
 */
using UnityEngine;

public class AircraftEvolvePopup : MonoBehaviour
{
    public AircraftEvolveInforPanel EvolveInforPanel;
    public AircraftEvolvingPanel EvolvingPanel;
}
