using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// What a beaten boss drops where it died: its gift boxes, or else its gems and gold coins. They
/// burst out around it, then fly one after another to the player, and the drop removes itself.
/// </summary>
public class DropGiftBBController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _item;
    [SerializeField] private Sprite _gemSprite;
    [SerializeField] private Sprite _goldSprite;

    private const float PixelsPerUnit = 100f;

    /// <summary>
    /// kindOfGift: 1 bad, 2 normal, 3 good box. delay is the time between two flights, timeShow
    /// how long they stay around the boss, spread the burst radius in pixels, scale their size.
    /// </summary>
    public void DropGift(Transform target, int kindOfGift, int count, float delay, float timeShow, float spread, float scale)
    {
        Sprite sprite = null;
        if (kindOfGift == 1) sprite = DataConfig.Instance.BadBoxSprite;
        else if (kindOfGift == 2) sprite = DataConfig.Instance.NormalBoxSprite;
        else if (kindOfGift == 3) sprite = DataConfig.Instance.GoodBoxSprite;

        var items = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            items.Add(SpawnItem(sprite, spread, scale));
        }
        StartCoroutine(FlyToTarget(target, items, delay, timeShow));
    }

    public void DropCurrency(Transform target, int gem, int goldCoins, float delay, float timeShow, float spread, float scale)
    {
        var items = new List<Transform>();
        for (int i = 0; i < gem; i++)
        {
            items.Add(SpawnItem(_gemSprite, spread, scale));
        }
        for (int i = 0; i < goldCoins; i++)
        {
            items.Add(SpawnItem(_goldSprite, spread, scale));
        }
        StartCoroutine(FlyToTarget(target, items, delay, timeShow));
    }

    private Transform SpawnItem(Sprite sprite, float spread, float scale)
    {
        var item = Instantiate(_item, transform);
        item.gameObject.SetActive(true);
        item.sprite = sprite;
        item.transform.position = transform.position;
        item.transform.localScale = Vector3.zero;
        var offset = Random.insideUnitCircle * spread / PixelsPerUnit;
        item.transform.DOMove(transform.position + (Vector3)offset, 0.3f).SetEase(Ease.OutQuad);
        item.transform.DOScale(scale, 0.3f);
        return item.transform;
    }

    private IEnumerator FlyToTarget(Transform target, List<Transform> items, float delay, float timeShow)
    {
        yield return Yielders.Get(timeShow);
        foreach (var item in items)
        {
            var to = target != null ? target.position : item.position;
            item.DOMove(to, 0.5f).SetEase(Ease.InQuad).OnComplete(() => item.gameObject.SetActive(false));
            yield return Yielders.Get(delay);
        }
        yield return Yielders.Get(0.5f);
        Destroy(gameObject);
    }
}
