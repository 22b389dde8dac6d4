/*
 * Shows one ship-upgrade entry in the shop. Init stores the data, sets the icon, shows one star
 * per Star value and fills the level text. UpdateTextLevel finds the ship's entry in the current
 * aircraft data by looking up its index from the data's Name. A negative level gives an empty text
 * and a tolerance of 1; any other level gives "level/count" and a tolerance of 0. A click passes
 * this item to the shop page.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class AircraftItemShopUi : MonoBehaviour
{
    public Text          TextLevel;
    public ShipUpgradeData Data;
    public _2dxFX_ColorChange ColorChange;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    public void Init(ShipUpgradeData data )
    {
        Data = data;
        var groupStar = transform.Find("Stars");
        var icon = transform.Find("Icon").GetComponent<Image>();
        icon.sprite = data.Icon;
        GameHelper.SetSizeFollowHeight(icon,86);
        var index = GameData.Instance.ShipsUpgradeData.GetIndex(data.Name);
        
        ColorChange._Tolerance = GameData.Instance.CurrentAircraftData.Ships[index].Level >= 0 ? 0:1;
        
        for (int i = 0; i < data.Star;i++)
        {
            if (i < groupStar.childCount)
            {
                groupStar.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                // When Star exceeds the existing star children, the first star is cloned, so the
                // group needs at least one star child.
                Instantiate(groupStar.GetChild(0), groupStar).gameObject.SetActive(true);
            }
        }
        UpdateTextLevel();
    }

    public void UpdateTextLevel()
    {
        var index = GameData.Instance.ShipsUpgradeData.GetIndex(Data.Name);
        if (GameData.Instance.CurrentAircraftData.Ships[index].Level >= 0)
        {
            // For example, level 2 with five entries in Levels reads "2/5".
            TextLevel.text = GameData.Instance.CurrentAircraftData.Ships[index].Level + "/" + Data.Levels.Count;
            ColorChange._Tolerance = 0;
        }
        else
        {
            TextLevel.text = string.Empty;
            ColorChange._Tolerance = 1;
        }
        
    }

    public void Clicked()
    {
        UIManager.Instance.ShopPage.UpdateAircraftInfor(this);
    }
}
