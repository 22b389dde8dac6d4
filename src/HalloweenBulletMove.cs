using UnityEngine;
using Sydelio.Common;

/// <summary>
/// The Halloween ship's bullets: normal ones fly up and leave with the view; summoned bats are
/// moved by their path tween and only stop when it ends.
/// </summary>
public class HalloweenBulletMove : MonoBehaviour
{
    private float _speed;
    private bool _isSummon;
    private Transform _trans;

    private void Awake()
    {
        _trans = transform;
    }

    public void SetBullet(float speed, bool isSummon)
    {
        _speed = speed;
        _isSummon = isSummon;
    }

    private void Update()
    {
        if (_isSummon)
        {
            return;
        }
        _trans.position += _trans.up * _speed * Time.deltaTime;
        if (Service<CameraService>.Instance.IsOutOfView(_trans.position))
        {
            Singleton<BulletPool>.Instance.Pool.Despawn(_trans);
        }
    }
}
