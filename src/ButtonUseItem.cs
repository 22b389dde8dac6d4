/*
 * Fills one start-item button with its icon and count and rewires both of its buttons, clearing
 * old listeners first so repeated SetData calls do not stack handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonUseItem : MonoBehaviour
{
    public Image Icon;
    public Text Number;
    public Button BuyMore;
    public Button BaseButton;

    public void SetData(Sprite icon, int currentNumber, Action actionButton, Action<Transform> setBound, Action setItemUse)
    {
        Icon.sprite = icon;
        Icon.SetNativeSize();
        Number.text = currentNumber.ToString();
        BuyMore.onClick.RemoveAllListeners();
        BuyMore.onClick.AddListener(actionButton.Invoke);
        BaseButton.onClick.RemoveAllListeners();
        // A click on the base button first reports this transform and then runs the use action.
        BaseButton.onClick.AddListener(() => { setBound(transform); });
        BaseButton.onClick.AddListener(setItemUse.Invoke);
    }
}
