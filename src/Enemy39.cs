/*
 * Enemy subclass that looks up and stores the player's transform on Start.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy39 : Enemy
{
    public Transform Player;
    public bool IsRotate;

    private void Start()
    {
        // PlayerController.Instance must already be set when Start runs.
        Player = PlayerController.Instance.transform;
    }
    
}
