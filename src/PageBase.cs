using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A screen of the menu. Showing a page puts it on top of UIManagerStatic.PageStack and plays its
/// show animation; back takes it off and shows the page under it again; going on to a new page
/// hides it but keeps it in the stack, so back on the new page returns here.
/// </summary>
public class PageBase : MonoBehaviour
{
    /// <summary>
    /// Seconds the show animation runs before FinishAnim.
    /// </summary>
    public const float AnimTime = 0.3f;

    [SerializeField] protected ButtonAnimation _btnBack;

    public ButtonAnimation BtnBack { get { return _btnBack; } }

    /// <summary>
    /// The page's animator (show, hide and the page's own animations).
    /// </summary>
    protected Animator Ani { get { return GetComponent<Animator>(); } }

    public virtual void Awake()
    {
        _btnBack.onClick.AddListener(HideToBackToPrePage);
    }

    public virtual void ShowPage()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        UIManagerStatic.PageStack.PushCustome(this);
        GetComponent<Animator>().Play(GameConfig.PageShowAnim);
        StartCoroutine(WaitFinishAnim());
    }

    private IEnumerator WaitFinishAnim()
    {
        yield return Yielders.Get(AnimTime);
        FinishAnim();
        // A page that lists first-run steps shows the one that is due.
        foreach (var assign in GetComponents<AssignTutorial>())
            if (TutorialController.Instance) TutorialController.Instance.CheckTutorial(assign.TutorialsInPage);
    }

    /// <summary>
    /// Runs when the show animation has ended.
    /// </summary>
    public virtual void FinishAnim()
    {
    }

    public virtual void HideToBackToPrePage()
    {
        var stack = UIManagerStatic.PageStack;
        if (stack.Count > 0 && stack.Peek() == this)
            stack.PopCustome();
        Hide();
        if (stack.Count > 0)
        {
            var prePage = stack.PeekCustome();
            if (!prePage.gameObject.activeSelf)
                prePage.ShowPage();
        }
    }

    public virtual void HideToNextToNewPage()
    {
        Hide();
    }

    /// <summary>
    /// Closes the page and takes it off the stack, wherever it is there, without showing the page
    /// before it; the pages above it stay in their order.
    /// </summary>
    public void HidePageNonAction()
    {
        var stack = UIManagerStatic.PageStack;
        if (stack.Contains(this))
        {
            var above = new Stack<PageBase>();
            while (stack.Peek() != this)
                above.Push(stack.PopCustome());
            stack.PopCustome();
            while (above.Count > 0)
                stack.PushCustome(above.Pop());
        }
        gameObject.SetActive(false);
    }

    private void Hide()
    {
        GetComponent<Animator>().Play(GameConfig.PageHideAnim);
        gameObject.SetActive(false);
    }
}
