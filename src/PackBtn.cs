/*
 * Opens the sale popup for its configured pack type on click, then asks the home page to collapse
 * the pack list.
 */
using UnityEngine;

public class PackBtn : MonoBehaviour
{
    [SerializeField] PackType _type;
    [SerializeField] ButtonAnimation _btnClick;

    private void Start(){
        _btnClick.onClick.AddListener(OnPackClick);
    }

    private void OnPackClick()
    {
        UIManager.Instance.PackPopup.ShowPack(_type);
        UIManager.Instance.HomePage.TurnOffPack();
    }
}
