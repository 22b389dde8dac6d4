/*
 * Drives the home-screen list of sale packs. Remote config decides whether any sale runs and which
 * packs it offers, and packs the player has already bought stay hidden. The list starts collapsed.
 * The show button expands it, and Update slides the layout spacing open. PackPopup calls back
 * through the home page after a purchase so the list is re-checked.
 */
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class PackController : MonoBehaviour
{
    [SerializeField] ButtonAnimation _btnShowPack;
    [SerializeField] VerticalLayoutGroup _layout;

    private Dictionary<PackType, GameObject> _dicPack;
    private bool _isShow;

    private void Awake()
    {
        AddDic();
    }

    private void Start()
    {
        _btnShowPack.onClick.AddListener(OnShowPackClick);

        CheckShowSale(false);
    }

    private void AddDic()
    {
        // Children 0 to 3 are mapped to Dark, Justice, Champion and Runner by position, so the
        // hierarchy needs at least four children in that order.
        if (_dicPack == null || _dicPack.Count == 0)
        {
            _dicPack = new Dictionary<PackType, GameObject>();
            _dicPack.Add(PackType.DarkPack, transform.GetChild(0).gameObject);
            _dicPack.Add(PackType.JusticePack, transform.GetChild(1).gameObject);
            _dicPack.Add(PackType.ChampionPack, transform.GetChild(2).gameObject);
            _dicPack.Add(PackType.Runner, transform.GetChild(3).gameObject);
        }
    }

    public void CheckShowSale(bool isNeedShowPack = true)
    {
        int packTitle = RemoteConfigExtra.SaleTitle;
        // A negative sale title means no sale runs, so the whole list is hidden.
        if (packTitle < 0)
        {
            gameObject.SetActive(false);
            return;
        }

        switch ((PackTitle)packTitle)
        {
            // BigSale re-evaluates only Champion and Runner. Dark and Justice keep whatever active
            // state they already had.
            case PackTitle.BigSale:
                CheckBoughtPack(PackType.ChampionPack);
                CheckBoughtPack(PackType.Runner);
                break;
            case PackTitle.SuperSale:
            case PackTitle.SpecialSale:
                CheckBoughtPack(PackType.ChampionPack);
                CheckBoughtPack(PackType.Runner);
                CheckBoughtPack(PackType.DarkPack);
                CheckBoughtPack(PackType.JusticePack);
                break;
        }

        //check show
        if (!_dicPack.ToList().Exists(item => item.Value.activeInHierarchy))
            gameObject.SetActive(false);

        //if in pack btn --> no show by player
        if (!isNeedShowPack)
            _dicPack.ToList().ForEach(item => item.Value.SetActive(false));
    }

    private void CheckBoughtPack(PackType type)
    {
        var data = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];
        // This matches the base IAP id, which is the key PackPopup records on purchase, not the
        // suffixed sale key.
        bool isBought = MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Exists(item => string.Equals(item, data.IAP));
        _dicPack[type].gameObject.SetActive(!isBought);
    }

    private void OnShowPackClick()
    {
        _isShow = true;
        // Re-running the check with the default true leaves unbought packs visible. Update then
        // animates the spacing.
        CheckShowSale();
        UIManager.Instance.HomePage.ShowPack(transform);
    } 

    public void TurnOffSale()
    {
        _dicPack.ToList().ForEach(pack => pack.Value.SetActive(false));
        // This resets the slide. From -160, Update adds 20 per frame, so the list reaches 40 after
        // 10 frames and stops.
        _layout.spacing = -160;
        _isShow = false;
    }

    private void Update()
    {
        if (_isShow && _layout.spacing < 40)
            _layout.spacing += 20f;
    }
}
