using UnityEngine;
using Sydelio.Common;

/// <summary>
/// Flies a ship's bullet straight on, along the bullet's own turned direction, and puts it back in
/// the pool once it leaves the view.
/// </summary>
public class BulletMoveDirect : MonoBehaviour
{
    [SerializeField]
    private Vector2 _direct = Vector2.up;
    [SerializeField]
    private float _speed = 10;
    private Transform _trans;

    private void Awake()
    {
        _trans = transform;
    }

    public void SetDirect(Vector2 direct, float speed)
    {
        _direct = direct.normalized;
        _speed = speed;
    }

    private void Update()
    {
        // A bullet turned by its volley angle flies along its turned up, not the screen's.
        _trans.position += _trans.rotation * (Vector3)_direct * _speed * Time.deltaTime;
        if (Service<CameraService>.Instance.IsOutOfView(_trans.position))
        {
            Singleton<BulletPool>.Instance.Pool.Despawn(_trans);
        }
    }
}
