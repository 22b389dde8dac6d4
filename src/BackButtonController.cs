/*
 * Sends the Escape key to the page on top of the shared page stack, asking it to go back. This
 * happens only when a tutorial controller exists and is not running a tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackButtonController : MonoBehaviour
{
    public static BackButtonController Instance;
    static Stack<PageBase> ListPage;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ListPage = UIManagerStatic.PageStack;
    }

    public void Update()
    {
        // The checks run in order, so Peek is called only on a non-empty stack, and a null top
        // entry is skipped.
        if (Input.GetKeyDown(KeyCode.Escape) && TutorialController.Instance != null &&
            !TutorialController.Instance.IsInTutorial && UIManagerStatic.PageStack.Count > 0 &&
            UIManagerStatic.PageStack.Peek() != null)
        {
            UIManagerStatic.PageStack.Peek().HideToBackToPrePage();
        }
    }

    public static void AddBack(BackButtonEvent back)
    {
    }

    public static void RemoveBack(BackButtonEvent back)
    {
    }

    public static void LogLastPage()
    {
    }
}
