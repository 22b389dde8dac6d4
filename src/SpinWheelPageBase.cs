/// <summary>
/// The base of the pages that turn a reward wheel; LuckySpinPage adds nothing to it. The lucky
/// wheel of the menu is SpinPage.
/// </summary>
public class SpinWheelPageBase : PageBase
{
}
