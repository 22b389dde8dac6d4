/*
 * A page type whose show and hide simply defer to PageBase unchanged.
 */
using UnityEngine;

public class CommingSoon2Page : PageBase
{
    public CommingSoon2Page()
    {
    }
    public override void HideToNextToNewPage()
    {
        base.HideToNextToNewPage();
    }
    public override void ShowPage()
    {
        base.ShowPage();
    }
}
