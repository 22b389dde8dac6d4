using UnityEngine;
using Sydelio.Common;

/// <summary>
/// Flies a drone bullet straight up and puts it back in the drone bullet pool once it leaves the
/// view.
/// </summary>
public class DroneBulletMoveDirect : MonoBehaviour
{
    [SerializeField]
    private Vector2 _direct = Vector2.up;
    [SerializeField]
    private float _speed = 10;

    public virtual void Update()
    {
        transform.position += (Vector3)_direct * _speed * Time.deltaTime;
        if (Service<CameraService>.Instance.IsOutOfView(transform.position))
        {
            Singleton<DroneBulletPool>.Instance.Pool.Despawn(transform);
        }
    }
}
