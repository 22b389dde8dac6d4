using System.Collections.Generic;

public class CoinShopGroup : ShopGroupBase
{
    public void Init(List<ShopCoinInfor> data)
    {
        var count = data.Count;
        var itemParent = ItemPrefab.transform.parent;
        // The prefab counts as the first item, so count - 1 copies give count children; an empty list
        // still leaves one.
        for (int i = 0; i < count - 1; i++)
        {
            Instantiate(ItemPrefab, itemParent);
        }
        for (int i = 0; i < count; i++)
        {
            // The first count children are read in order, so other children under the parent would
            // shift the ids.
            var item = itemParent.GetChild(i).GetComponent<ShopCoinItem>();
            if (item)
            {
                item.Id = i;
                item.Infor = data[i];
                UIManager.Instance.CoinShopPage.LsShopCoinItem.Add(item);
            }
        }
    }
}
