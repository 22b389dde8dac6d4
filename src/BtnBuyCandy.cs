using System;
using UnityEngine.UI;

/// <summary>
/// A candy pack's button on the Halloween page: its name and its gem price.
/// </summary>
[Serializable]
public class BtnBuyCandy
{
    public Text txtName;
    public Text txtPrice;
}
