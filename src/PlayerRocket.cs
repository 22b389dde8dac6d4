using UnityEngine;

/// <summary>
/// Steers a rocket toward the nearest enemy by turning it; its BulletMoveDirect flies it along the
/// turned direction. Faster rockets turn faster.
/// </summary>
public class PlayerRocket : MonoBehaviour
{
    [SerializeField]
    private float _turnPerSpeed = 20f;
    [SerializeField]
    private float _delaySeek = 0.15f;
    private float _moveSpeed;
    private float _startTime;
    private Transform _target;

    public void SetMoveSpeed(float speed)
    {
        _moveSpeed = speed;
    }

    /// <summary>
    /// Called on every spawn: a pooled rocket forgets its last target and flies straight a moment
    /// before it seeks.
    /// </summary>
    public void Init()
    {
        _target = null;
        _startTime = Time.time;
    }

    private void Update()
    {
        if (Time.time - _startTime < _delaySeek)
        {
            return;
        }
        if (_target == null || !_target.gameObject.activeInHierarchy)
        {
            _target = FindTarget();
            if (_target == null)
            {
                return;
            }
        }
        Vector2 direct = _target.position - transform.position;
        var angle = Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg - 90;
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, angle), _turnPerSpeed * _moveSpeed * Time.deltaTime);
    }

    private Transform FindTarget()
    {
        Transform nearest = null;
        var minDistance = float.MaxValue;
        foreach (var enemy in GameObject.FindGameObjectsWithTag("E"))
        {
            var distance = (enemy.transform.position - transform.position).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                nearest = enemy.transform;
            }
        }
        return nearest;
    }
}
