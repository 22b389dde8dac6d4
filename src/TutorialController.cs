/*
 * Runs an ordered chain of tutorial steps: pages register their Tutorial arrays, and the step
 * whose Order equals the current order is shown through TutorialUI while its target is active.
 * Finishing a step restores the time scale, clears IsInTutorial and increments the order, whose
 * setter then shows the next step at once if it is registered, automatic and visible. The order is
 * written to PlayerPrefs on pause and on destroy and read back in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    public bool IsInTutorial;
    [SerializeField]
    private bool _isOpen;
    [SerializeField]
    private bool _canShow;
    [SerializeField]
    private TutorialUI _uiTutorial;
    [SerializeField]
    private int _currentOrder;
    public int CurrentOrder
    {
        get => _currentOrder;
        private set {
            _currentOrder = value;
            CheckNextTutorial();
        }
    }
    private float _previousScaleTime;
    private Dictionary<int, Tutorial> _tutorialAssigned;

    private void Awake()
    {
        // Instance is set here only when _isOpen is on; otherwise TutorialUI.Skip cannot reach
        // this controller.
        if (_isOpen)
        {
            Instance = this;
        }
        _currentOrder = PlayerPrefs.GetInt("TutorialOrder", 0);
        _tutorialAssigned = new Dictionary<int, Tutorial>();
    }

    private void Start()
    {
        // New steps can start only while the current level is 0 or 1.
        _canShow = GameData.Instance.PlayerInfo.CurrentLevel <= 1;
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            PlayerPrefs.SetInt("TutorialOrder", _currentOrder);
        }
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetInt("TutorialOrder", _currentOrder);
    }

    public void AssginTutorial(Tutorial[] newTut)
    {
        for (int i = 0; i < newTut.Length; i++)
        {
            // The first tutorial registered for an order is kept; later ones with the same Order
            // are ignored.
            if (!_tutorialAssigned.ContainsKey(newTut[i].Order))
            {
                _tutorialAssigned.Add(newTut[i].Order, newTut[i]);
            }
        }
    }

    public void CheckTutorial(Tutorial[] tutorialsInPage)
    {
        AssginTutorial(tutorialsInPage);
        // With tutorials disabled and none begun, nothing shows; once begun, steps continue at any
        // level. A step that is showing is not shown again.
        if (IsInTutorial || (!_canShow && _currentOrder == 0)) return;
        for (int i = 0; i < tutorialsInPage.Length; i++)
        {
            // Only the first matching step in the array is shown.
            if (CurrentOrder == tutorialsInPage[i].Order && tutorialsInPage[i].Target.activeInHierarchy)
            {
                ShowTutorial(tutorialsInPage[i]);
                break;
            }
        }
    }

    private void CheckNextTutorial()
    {
        if (_tutorialAssigned.ContainsKey(CurrentOrder)
            && _tutorialAssigned[CurrentOrder].IsAuto
            && _tutorialAssigned[CurrentOrder].Target.activeInHierarchy)
        {
            ShowTutorial(_tutorialAssigned[CurrentOrder]);
        }
    }

    private void FinishTutorial()
    {
        Time.timeScale = _previousScaleTime;
        IsInTutorial = false;
        // Goes through the property so CheckNextTutorial runs with the new order.
        CurrentOrder++;
    }

    private void ShowTutorial(Tutorial tut)
    {
        // Saved so FinishTutorial can restore it, e.g. back to 1 after a pausing step set it to 0.
        _previousScaleTime = Time.timeScale;
        if (tut.IsPause)
        {
            Time.timeScale = 0;
        }
        _uiTutorial.Show(tut, FinishTutorial);
        IsInTutorial = true;
    }

    public void Skip()
    {
        FinishTutorial();
    }
}
