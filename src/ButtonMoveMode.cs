/*
 * Selects the slide or rotate move mode on click by writing GameConfig.MoveMode and raising
 * OnMoveModeChanged. Every instance listens to that event, so all mode buttons refresh together.
 * The button that matches the mode shows its first child at full opacity, and the others fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMoveMode : MonoBehaviour {
    [SerializeField]
    private ButtonMoveModeType _buttonType;

    void Awake () {
        GetComponent<ButtonAnimation> ().onClick.AddListener (() => {
            if (_buttonType == ButtonMoveModeType.Slide)
                GameConfig.MoveMode = (int) MoveModeState.Slide;
            else
                GameConfig.MoveMode = (int) MoveModeState.Rotate;

            if (GameEvent.OnMoveModeChanged != null) {
                GameEvent.OnMoveModeChanged ();
            }
        });

        GameEvent.OnMoveModeChanged += UpdateState;
        UpdateState ();
    }

    private void UpdateState () {
        if (_buttonType == ButtonMoveModeType.Slide) {
            transform.GetChild (0).gameObject.SetActive (GameConfig.MoveMode == (int) MoveModeState.Slide);
            FadeBtn (GameConfig.MoveMode == (int) MoveModeState.Slide);
        } else {
            transform.GetChild (0).gameObject.SetActive (GameConfig.MoveMode == (int) MoveModeState.Rotate);
            FadeBtn (GameConfig.MoveMode == (int) MoveModeState.Rotate);
        }

    }

    private void FadeBtn (bool isActive) {
        Image image = transform.GetComponent<Image> ();
        // Only alpha changes, 1 when selected and 0.3 otherwise; the color channels are kept.
        image.color = isActive ? new Color (image.color.r, image.color.g, image.color.b, 1) :
            new Color (image.color.r, image.color.g, image.color.b, 0.3f);
    }

    /// <summary>
    /// Unsubscribing stops the static event from calling into a destroyed button.
    /// </summary>
    private void OnDestroy () {
        GameEvent.OnMoveModeChanged -= UpdateState;
    }
}
