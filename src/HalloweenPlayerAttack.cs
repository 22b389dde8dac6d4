/*
 * Fires the player's bullet pattern from per-rank level data and, when a new super starts outside
 * Halloween mode, launches bats that follow random paths. Each shot spawns one bullet per entry in
 * the current level's layout, applying that entry's offset, angle, damage scale, speed and size.
 * Bats take path indices from a working copy of the configured list without repeating one. Each
 * bat loops its path while the controller's super stays on, and otherwise returns to the bullet
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HalloweenPlayerAttack : PlayerAttack
{

    [Header("New bullet")]

    [SerializeField]
    private Transform _summonBat;

    [SerializeField]
    private List<int> _pathIndex;

    [SerializeField]
    private List<int> _curPathIndex;

    [SerializeField]
    private float _redBatDam;

    [SerializeField]
    private float _redBatSpeed;

    [SerializeField]
    private int _redBatNum;

    public override void AttackByButtlet()
    {
        // Halloween mode always uses the first rank's table; otherwise ship rank 1 maps to index
        // 0, rank 2 to index 1, and so on.
        int rankIndex = Sydelio.Common.Service<Sydelio.GamePlayState>.Instance.ModePlay == ModePlay.Halloween ? 0 : Sydelio.Common.MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var inforList = BulletLevelsPositionData.BulletLvlByRank[rankIndex].LvlPosInfors[BulletLevel].Infors;
        // The fire rate is refreshed on each shot from the current level's entry, so it follows
        // BulletLevel changes.
        FireRate = BulletLevelsPositionData.BulletLvlByRank[rankIndex].LvlPosInfors[BulletLevel].FireRate;
        for (int i = 0; i < inforList.Count; i++)
        {
            Bullet = _container.Spawn().transform;
            Bullet.position = AttackTrans.position + inforList[i].Offset;
            Bullet.rotation = Quaternion.Euler(inforList[i].Angle);
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * inforList[i].DamScale * RatIncrease, PlayerIndex, inforList[i].BulletIcon);
            Bullet.GetComponent<HalloweenBulletMove>().SetBullet(inforList[i].SpeedBullet, false);
            // Scale is half the layout's size factor, so a SizeScale of 2 gives a scale of 1.
            Bullet.localScale = Vector3.one * 0.5f * inforList[i].SizeScale;
        }
    }

    private void SetPath(Transform bullet, List<Vector3> movePath)
    {
        bullet.position = movePath[0];
        // Because the tween is speed based, _redBatSpeed acts as units per second rather than as a
        // duration.
        bullet.DOPath(movePath.ToArray(), _redBatSpeed, PathType.CatmullRom, PathMode.TopDown2D).SetSpeedBased(true)
            .SetEase(Ease.Linear).SetLookAt(0.1f).OnComplete(() =>
            {
                // While the super lasts, the bat jumps back to the path's first point and runs it
                // again.
                if (Controller.IsSuper)
                    SetPath(bullet, movePath);
                else
                    Sydelio.Common.Singleton<BulletPool>.Instance.Pool.Despawn(bullet);
            });
    }

    private void SummonRedBullet()
    {
        Transform bullet = Sydelio.Common.Singleton<BulletPool>.Instance.Pool.Spawn(_summonBat).transform;
        bullet.GetComponent<PlayerBullet>().Dam = _redBatDam;
        bullet.GetComponent<HalloweenBulletMove>().SetBullet(0, true);
        bool flipX = Random.value > 0.5f;
        int pathIndex = Random.Range(0, _curPathIndex.Count);
        List<Vector3> movePath = new List<Vector3>(flipX ?
            Sydelio.Common.Singleton<PathManager>.Instance.Paths[_curPathIndex[pathIndex]].FlipXPositions :
            Sydelio.Common.Singleton<PathManager>.Instance.Paths[_curPathIndex[pathIndex]].Positions);
        // Removing the chosen index keeps later bats in the same super off this path.
        _curPathIndex.RemoveAt(pathIndex);
        SetPath(bullet, movePath);
    }

    public override void StartNewSuper()
    {
        if (Sydelio.Common.Service<Sydelio.GamePlayState>.Instance.ModePlay != ModePlay.Halloween)
        {
            // A fresh copy on each super restores every path without changing the configured
            // _pathIndex.
            _curPathIndex = new List<int>();
            _curPathIndex.AddRange(_pathIndex);
            if (BulletLevelsPositionData.BulletLvlByRank[Sydelio.Common.MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1].IsChangeSuper)
            {
                for (int i = 0; i < _redBatNum; i++)
                {
                    SummonRedBullet();
                }
            }
        }
    }

    protected override void AddTailEffect(float posY)
    {
        // Ignores posY and always passes 1 to the base effect.
        base.AddTailEffect(1);
    }

    protected override void AddFireEffect(float deltaPos)
    {
        // Ignores deltaPos and always passes -0.2 to the base effect.
        base.AddFireEffect(-0.2f);
    }
}
