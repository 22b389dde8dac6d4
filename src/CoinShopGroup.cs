using System.Collections.Generic;

public class CoinShopGroup : ShopGroupBase
{
    public void Init(List<ShopCoinInfor> data)
    {
        var num = data.Count;
        var groupStar = ItemPrefab.transform.parent;
        // The prefab counts as the first item, so num - 1 copies give num children; an empty list
        // still leaves one.
        for (int i = 0; i < num - 1; i++)
        {
            Instantiate(ItemPrefab, groupStar);
        }
        for (int i = 0; i < num; i++)
        {
            // The first num children are read in order, so other children under the parent would
            // shift the ids.
            var item = groupStar.GetChild(i).GetComponent<ShopCoinItem>();
            if (item)
            {
                item.Id = i;
                item.Infor = data[i];
                UIManager.Instance.CoinShopPage.LsShopCoinItem.Add(item);
            }
        }
    }
}
