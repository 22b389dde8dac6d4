using System;
using UnityEngine;

/// <summary>
/// One step of the first-run tutorial, as a page lists it in AssignTutorial: the button it points
/// at, the texts shown before the button can be tapped, and how the step behaves.
/// </summary>
[Serializable]
public class Tutorial
{
    /// <summary>
    /// Steps run in this order; the saved TutorialOrder is the next one to show.
    /// </summary>
    public int Order;
    public GameObject Target;
    /// <summary>
    /// When set, tapping the copy runs this button's action instead of the target's.
    /// </summary>
    public GameObject SideButton;
    /// <summary>
    /// When set, a plain image of this sprite stands in for the target.
    /// </summary>
    public Sprite Sprite;
    public string[] Descriptions;
    /// <summary>
    /// Shown as soon as the step before it ends, without waiting for its page.
    /// </summary>
    public bool IsAuto;
    public bool IsPause;
    public bool IsSkip;
    /// <summary>
    /// After the last text a tap on the copy ends the step.
    /// </summary>
    public bool IsTapScene;
}
