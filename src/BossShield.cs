using UnityEngine;

/// <summary>
/// A boss's shield (tagged "Shield"): it stops the player's bullets until its HP is gone, and the
/// boss raises it again later.
/// </summary>
public class BossShield : MonoBehaviour
{
    [SerializeField] private float _maxHp = 300f;
    private float _hp;

    public bool IsUp { get { return gameObject.activeSelf; } }

    private void Awake()
    {
        // Tagged and given its hit area as the boss prefab's shield part is.
        gameObject.tag = "Shield";
        GetComponent<CircleCollider2D>();
    }

    public void Show()
    {
        _hp = _maxHp;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void TakeDamage(float dam)
    {
        if (!gameObject.activeInHierarchy)
            return;
        _hp -= dam;
        if (_hp <= 0)
        {
            Hide();
        }
    }
}
