using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Brings an enemy in along its path: into its slot of the formation (MoveAppear), through the
/// screen and out (MoveAndDestroyOnFinish), or round and round (MoveLoop); and dives at the
/// player. The wave's callback runs once the first run of the path is done, or when the enemy
/// leaves before that.
/// </summary>
public class EnemyMove : MonoBehaviour
{
    [HideInInspector] public bool IsAttacking;
    [SerializeField] private float _attackSpeed = 5f;

    private Action _onMoveDone;

    public void MoveAppear(List<Vector3> movePath, float speed, Cell cell, float delay, Action onMoveDone)
    {
        StartPath(movePath, speed, delay, onMoveDone).OnComplete(MoveDone);
    }

    public void MoveAndDestroyOnFinish(List<Vector3> movePath, float speed, Cell cell, float delay, Action onMoveDone)
    {
        StartPath(movePath, speed, delay, onMoveDone).OnComplete(() =>
        {
            MoveDone();
            GetComponent<EnemyBase>().Die(false);
        });
    }

    public void MoveLoop(List<Vector3> movePath, float speed, Cell cell, float delay, Action onMoveDone)
    {
        StartPath(movePath, speed, delay, onMoveDone).OnComplete(() =>
        {
            MoveDone();
            Loop(movePath, speed);
        });
    }

    private void Loop(List<Vector3> movePath, float speed)
    {
        transform.position = movePath[0];
        transform.DOPath(movePath.ToArray(), speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => Loop(movePath, speed));
    }

    /// <summary>
    /// Dives to where the player is, then goes back to its slot; the idle move of the formation
    /// stops for this enemy.
    /// </summary>
    public void MoveAttackPlayer(Ease ease)
    {
        transform.DOKill();
        var enemyBase = GetComponent<EnemyBase>();
        if (enemyBase.MySequence != null)
        {
            enemyBase.MySequence.Kill();
            enemyBase.MySequence = null;
        }
        var back = transform.position;
        var target = PlayerController.Instance != null ? PlayerController.Instance.transform.position : back + Vector3.down * 6f;
        transform.DOMove(target, _attackSpeed).SetSpeedBased().SetEase(ease).OnComplete(() =>
        {
            transform.DOMove(back, _attackSpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {
                IsAttacking = false;
            });
        });
    }

    private Tweener StartPath(List<Vector3> movePath, float speed, float delay, Action onMoveDone)
    {
        transform.DOKill();
        IsAttacking = false;
        _onMoveDone = onMoveDone;
        transform.position = movePath[0];
        return transform.DOPath(movePath.ToArray(), speed).SetSpeedBased().SetEase(Ease.Linear).SetDelay(delay);
    }

    private void MoveDone()
    {
        var onMoveDone = _onMoveDone;
        _onMoveDone = null;
        if (onMoveDone != null)
            onMoveDone();
    }

    private void OnDisable()
    {
        // Killed on the way: the wave still counts it as arrived.
        MoveDone();
        IsAttacking = false;
    }
}
