/*
 * Follows the player every frame and plays card effects around them: a timed shield animation, a
 * bomb that damages every spawned enemy and clears enemy bullets, and the missile launcher and POW
 * card, whose setup and activation it hands on to those components. The bomb and the missile
 * launch both spend the BOMB player item and do nothing when UseItem returns false.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class CardEffectController : Singleton<CardEffectController>
{
    [SerializeField]
    private GameObject _shield;
    [SerializeField]
    private PowCard _powCard;
    [SerializeField]
    private MissileCardLauncher _missile;
    private Transform _trans;

    public override void OnAwake()
    {
        _trans = transform;
    }

    private void Update()
    {
        // Unity's null check skips the follow when no player exists.
        if (PlayerController.Instance)
            _trans.position = PlayerController.Instance.transform.position;
    }

    public void ActiveShield()
    {
        // The shield card's numeral is the effect's total duration in seconds.
        float timeEffect = MonoService<GameData>.Instance.GetNumeralCard(CardType.Shield);

        SpriteRenderer shieldSprite = _shield.GetComponent<SpriteRenderer>();
        _shield.transform.localScale = Vector2.zero;
        _shield.transform.rotation = Quaternion.identity;
        _shield.gameObject.SetActive(true);

        Color startC = Color.white;
        startC.a = 0;

        shieldSprite.color = startC;

        // Fade and scale in over the first 10% of the duration and back out over the last 10%,
        // e.g. 5 seconds gives 0.5 seconds in and an exit from 4.5 to 5 seconds; the rotation
        // spans the full time and hides the shield when done.
        float timeFadeEffect = timeEffect * 0.10f;
        shieldSprite.DOColor(Color.white, timeFadeEffect);
        _shield.transform.DOScale(Vector3.one, timeFadeEffect);

        shieldSprite.DOColor(startC, timeFadeEffect).SetDelay(timeEffect * 0.9f);
        _shield.transform.DOScale(Vector3.zero, timeFadeEffect).SetDelay(timeEffect * 0.9f);
        _shield.transform.DORotate(new Vector3(0, 0, 180), timeEffect, RotateMode.Fast)
            .OnComplete(() =>
            {
                _shield.SetActive(false);
            });
    }

    public void ThrowBomb()
    {
        if (MonoService<GameData>.Instance.PlayerInfo.UseItem(PlayerItemIndex.BOMB, false))
        {
            #region ANIMATION_BOMB_APPEAR
            PlayerController.Instance.ShowBombEffect();
            #endregion

            Camera.main.DOShakePosition(1f, 1f, 10, 90);

            //Dictionary
            var enemies = Singleton<EnemyPool>.Instance.Pool.GetContainer();
            foreach (var enemyDic in enemies)
            {
                // The spawned set is copied to a list so the loop does not enumerate it directly
                // while damage is applied.
                var spawnedEnemies = enemyDic.Value.GetSpawnedEnumerable().ToList();
                foreach (var enemy in spawnedEnemies)
                {
                    // Objects tagged "G" are hit as gift boxes instead of being damaged as
                    // enemies.
                    if (!enemy.CompareTag("G"))
                    {
                        enemy.GetComponent<EnemyBase>().TakeDamage(100, true);
                        //find component child and take damage
                        var childEnemies = enemy.GetComponentsInChildren<EnemyBase>();
                        if (childEnemies != null)
                        {
                            // Index 0 is skipped because GetComponentsInChildren includes the
                            // component on the enemy itself, which was already damaged above.
                            for (int i = 1; i < childEnemies.Length; i++)
                            {
                                childEnemies[i].TakeDamage(100, false);
                            }
                        }
                    }
                    else
                    {
                        enemy.GetComponent<GiftBox>().OnHitBullet(100);
                    }
                }
            }
            // Every enemy bullet is removed once the bomb has gone off.
            Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        }
    }

    public void LaunchMissile()
    {
        if (MonoService<GameData>.Instance.PlayerInfo.UseItem(PlayerItemIndex.BOMB, false))
        {
            _missile.gameObject.SetActive(true);
            StartCoroutine(_missile.Lauchmissiles());
        }
    }

    public void SetDataMissile(List<float> cardNumeral)
    {
        _missile.SetData(cardNumeral);
    }

    public void ShowCanUsePOW()
    {
        _powCard.gameObject.SetActive(true);
    }

    public void UsePow()
    {
        _powCard.ActivePow();
    }

    public void SetDataPow(List<float> cardNumeral)
    {
        _powCard.SetData(cardNumeral);
    }

    /// <summary>
    /// The POW card counts as unused while its object is active; ShowCanUsePOW turns it on.
    /// </summary>
    public bool IsPowStill()
    {
        return _powCard.gameObject.activeInHierarchy;
    }
}
