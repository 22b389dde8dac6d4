using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Currency icons that fly from where a reward was claimed to the counter of that currency.
/// </summary>
public class EffectCurrency : MonoService<EffectCurrency>
{
    [SerializeField] private Image _iconPrefab;
    public Transform CoinTarget;
    public Transform GemTarget;
    public Transform FuelTarget;
    public Sprite CoinIcon;
    public Sprite GemIcon;
    public Sprite FuelIcon;

    private const int MaxIcons = 8;
    private const float FlyTime = 0.6f;

    public override void OnAwake()
    {
        _iconPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// One icon for every 10 of value, from 1 to MaxIcons.
    /// </summary>
    public void IconFlow(Vector3 position, int value, TypeReward type)
    {
        Transform target = type == TypeReward.Gem ? GemTarget : type == TypeReward.Fuel ? FuelTarget : CoinTarget;
        Sprite sprite = type == TypeReward.Gem ? GemIcon : type == TypeReward.Fuel ? FuelIcon : CoinIcon;
        int count = Mathf.Clamp(value / 10, 1, MaxIcons);
        for (int i = 0; i < count; i++)
        {
            var icon = Instantiate(_iconPrefab, transform);
            icon.sprite = sprite;
            icon.gameObject.SetActive(true);
            icon.transform.position = position;
            icon.transform.DOMove(target.position, FlyTime).SetDelay(i * 0.05f)
                .OnComplete(() => Destroy(icon.gameObject));
        }
    }
}
