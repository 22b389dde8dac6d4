using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The popup of a lost level, with the score reached.
/// </summary>
public class GameOverPopup : MonoBehaviour
{
    public UnityAction OnQuitClick;
    [SerializeField] private Text _txtScore;
    [SerializeField] private ButtonAnimation _btnQuit;

    private void Start()
    {
        _btnQuit.onClick.AddListener(() => OnQuitClick());
    }

    public void Show()
    {
        _txtScore.text = Service<GamePlayState>.Instance.InGameScore.ToString();
    }
}
