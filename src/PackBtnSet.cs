/*
 * Shows one IAP pack offer, picked from PackData by _type. If the sale product was already bought,
 * it shows the sold marker; otherwise it wires the buy button and fills in the sale percentage and
 * prices. The sale product id is the pack Key followed by SafeOff, while the old price is looked
 * up with the plain Key. A successful purchase grants each listed reward under
 * ChangeCurrencyArea.IAP and switches to the sold view.
 */
using Sydelio.Common;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PackBtnSet : MonoBehaviour
{
    [SerializeField] private PackType _type;
    [SerializeField] private ButtonAnimation _btnBuy;

    [SerializeField] private Text _txtPrice;
    [SerializeField] private Text _txtOldPrice;
    [SerializeField] private Text _txtSaleOff;
    [SerializeField] private GameObject _sold;
    [SerializeField] private GameObject _btnSet;

    /// <summary>
    /// Run from the Inspector context menu to fill the references from the children btnBuy,
    /// btnBuy/txtPrice, btnBuy/txtOldPrice and saleImg/txtSaleOff.
    /// </summary>
    [ContextMenu("Init")]
    private void Init()
    {
        _btnBuy = transform.Find("btnBuy").GetComponent<ButtonAnimation>();
        _txtPrice = _btnBuy.transform.Find("txtPrice").GetComponent<Text>();
        _txtOldPrice = _btnBuy.transform.Find("txtOldPrice").GetComponent<Text>();
        _txtSaleOff = transform.Find("saleImg/txtSaleOff").GetComponent<Text>();
    }

    private void Start()
    {
        SetInfor();
    }

    private void Active(bool isActiveSold, bool isActiveBtnSet)
    {
        _btnSet.SetActive(isActiveBtnSet);
        _sold.SetActive(isActiveSold);
    }

    private void SetInfor()
    {
        var infor = MonoService<GameData>.Instance.PackData.PackInfor.ToList().Find(a => a.PackType == _type);

        // Key K with SafeOff 30 gives the product id K30; OnBuyClick builds the same id for the
        // purchase.
        string key = string.Format("{0}{1}", infor.Key, infor.SafeOff);

        if (MonoService<GameData>.Instance.PlayerInfo.CheckBoughtIap(key))
        {
            Active(true, false);
            return;
        }

        Active(false, true); 

        _btnBuy.onClick.AddListener(delegate { OnBuyClick(infor); });

        
        _txtSaleOff.text = string.Format("SALE OFF\n<size= 50>{0}%</size>", infor.SafeOff);

        // With a network, prices come from UnityIap's localised store data; offline, the Price and
        // OldPrice from the pack data are shown with a dollar sign.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            _txtPrice.text = (MonoService<UnityIap>.Instance.GetLocalPrice(key, 0, "$", "USD").localizedPriceString);
        }
        else
        {
            _txtPrice.text = string.Format("${0}", infor.Price);
        }

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            _txtOldPrice.text = (MonoService<UnityIap>.Instance.GetLocalPrice(infor.Key, 0, "$", "USD").localizedPriceString);
        }
        else
        {
            _txtOldPrice.text = string.Format("${0}", infor.OldPrice);
        }
    }

    private void OnBuyClick(PackInfor infor)
    {
        MonoService<UnityIap>.Instance.Buy(
            string.Format("{0}{1}", infor.Key, infor.SafeOff), () => OnSuccessCallBack(infor));
    }

    private void OnSuccessCallBack(PackInfor infor)
    {
        for (int i = 0; i < infor.RewardInfors.Length; i++)
        {
            var rw = infor.RewardInfors[i];

            // Rewards are credited in array order, each with its type, ExtendId and amount.
            MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType(rw.RewardType, rw.ExtendId, rw.Number, ChangeCurrencyArea.IAP);

            Active(true, false);
        }
    }

    
}
