/*
 * Page whose show and hide overrides only call the PageBase versions, adding nothing.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class CommingSoon1Page : PageBase
{
    public override void HideToNextToNewPage()
    {
        base.HideToNextToNewPage();
    }
    public override void ShowPage()
    {
        base.ShowPage();
    }
}
