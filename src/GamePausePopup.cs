using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The pause popup: resume the run or leave it.
/// </summary>
public class GamePausePopup : MonoBehaviour
{
    public UnityAction OnResumeClick;
    public UnityAction OnQuitClick;
    [SerializeField] private ButtonAnimation _btnResume;
    [SerializeField] private ButtonAnimation _btnQuit;

    private void Start()
    {
        _btnResume.onClick.AddListener(() => OnResumeClick());
        _btnQuit.onClick.AddListener(() => OnQuitClick());
    }
}
