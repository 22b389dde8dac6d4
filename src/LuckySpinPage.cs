/*
 * A page type adding nothing beyond what SpinWheelPageBase already provides.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LuckySpinPage : SpinWheelPageBase
{
}
