using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The Missiles card: launches the card's first value in homing missiles from the ship, each with
/// the card's second value as damage.
/// </summary>
public class MissileCardLauncher : MonoBehaviour
{
    [SerializeField]
    private GameObject _missilePrefab;
    [SerializeField]
    private float _timeBetween = 0.1f;
    [SerializeField]
    private float _speed = 8;
    private int _number = 4;
    private float _dam = 50;

    public void SetData(List<float> cardNumeral)
    {
        if (cardNumeral == null) return;
        if (cardNumeral.Count > 0) _number = (int)cardNumeral[0];
        if (cardNumeral.Count > 1) _dam = cardNumeral[1];
    }

    public IEnumerator Lauchmissiles()
    {
        var wait = new WaitForSeconds(_timeBetween);
        for (int i = 0; i < _number; i++)
        {
            // Fanned out to the left and right in turn.
            var angle = (i % 2 == 0 ? 1 : -1) * (20 + 10 * (i / 2));
            var missile = Singleton<BulletPool>.Instance.Pool.Spawn(_missilePrefab, transform.position, Quaternion.Euler(0, 0, angle)).transform;
            missile.GetComponent<PlayerBullet>().InitBullet(_dam, 0);
            missile.GetComponent<PlayerRocket>().SetMoveSpeed(_speed);
            missile.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, _speed);
            missile.GetComponent<PlayerRocket>().Init();
            yield return wait;
        }
        gameObject.SetActive(false);
    }
}
