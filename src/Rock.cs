using UnityEngine;

/// <summary>
/// A meteor of a rock wave (tagged "R"): it flies the way it faces, hurts the player it touches
/// and breaks under fire; it leaves when it has crossed the screen.
/// </summary>
public class Rock : EnemyBase
{
    [HideInInspector] public float MoveSpeed;
    [SerializeField] private float _baseHp = 20f;
    [SerializeField] private float _rotateSpeed = 30f;

    public void InitRockHp(float hpScale)
    {
        SetHp(_baseHp * hpScale);
    }

    private void Update()
    {
        if (_isDead)
            return;
        // The rock is turned so that its down side points along its way.
        transform.position -= transform.up * MoveSpeed * Time.deltaTime;
        ViewObj.Rotate(0f, 0f, _rotateSpeed * Time.deltaTime);

        var pos = transform.position;
        if (pos.y < -GameConfig.Instance.BulletMoveRangY - 2f || Mathf.Abs(pos.x) > GameConfig.Instance.BulletMoveRangX + 3f)
        {
            Die(false);
        }
    }
}
