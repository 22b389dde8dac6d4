/*
 * Fires pooled bullets that alternate left and right of the drone, each carrying the drone's
 * damage.
 */
using UnityEngine;

public class Drone6Attack : DroneAttack
{
    [SerializeField]
    private GameObject _bulletPrefab;

    [SerializeField]
    private float deltaRange;

    public override void Attack()
    {
        Transform bullet = Sydelio.Common.Singleton<DroneBulletPool>.Instance.Pool.Spawn(_bulletPrefab).transform;
        // The sign flips before use on every shot, so a deltaRange of 0.3 gives offsets -0.3, then
        // +0.3, then -0.3.
        deltaRange = deltaRange * (-1);

        bullet.position = transform.position + Vector3.right * deltaRange;
        bullet.GetComponent<DroneBullet>().Dam = Damage;
    }
}
