/*
 * Fills one drone's shop entry and passes its clicks to the shop page. Init sets the icon and
 * stars from the upgrade data, then UpdateTextLevel shows the owned level taken from the current
 * aircraft data; the button calls Clicked, which hands this entry to ShopPage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop entry for one drone, showing icon, stars and upgrade level.
/// </summary>
public class DroneItemShopUi : MonoBehaviour
{
    public Text TextLevel;
    public DroneUpgradeData Data;
    public _2dxFX_ColorChange ColorChange;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    public void Init(DroneUpgradeData data)
    {
        Data = data;
        var groupStar = transform.Find("Stars");
        var icon = transform.Find("Icon").GetComponent<Image>();
        icon.sprite = data.Icon;
        GameHelper.SetSizeFollowHeight(icon, 86);
        // Existing star children are switched on in order; when the data asks for more stars than
        // there are children, the first child is cloned.
        for (int i = 0; i < data.NumberStar; i++)
        {
            if (i < groupStar.childCount)
            {
                groupStar.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                Instantiate(groupStar.GetChild(0), groupStar).gameObject.SetActive(true);
            }
        }
        UpdateTextLevel();
    }

    public void UpdateTextLevel()
    {
        var index = GameData.Instance.DronesUpgradeData.GetIndex(Data.Name);
        // A level of 0 or more shows as level over the number of levels, e.g. "2/5"; a negative
        // level clears the text.
        if (GameData.Instance.CurrentAircraftData.Drones[index].Level >= 0)
        {
            TextLevel.text = GameData.Instance.CurrentAircraftData.Drones[index].Level + "/" + Data.Levels.Count;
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
        UIManager.Instance.ShopPage.UpdateDroneInfor(this);
    }
}
