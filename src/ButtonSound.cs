/*
 * Toggles SoundController's sound flag on click, raises OnSoundStateChanged if anything listens,
 * and sets the icon and background sprites to match; Start applies the stored state before any
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {
    [SerializeField]
    private Sprite _on;
    [SerializeField]
    private Sprite _off;

    void Awake () {
        GetComponent<ButtonAnimation> ().onClick.AddListener (() => {
            SoundController.Instance.OnSound = !SoundController.Instance.OnSound;
            if (GameEvent.OnSoundStateChanged != null) {
                GameEvent.OnSoundStateChanged ();
            }
            UpdateState ();
        });
    }

    private void Start () {
        UpdateState ();
    }

    private void UpdateState () {
        // The child icon switches between the _on and _off sprites, while the background uses
        // shared DataConfig sprites.
        if (SoundController.Instance.OnSound) {
            transform.GetChild (0).GetComponent<Image> ().sprite = _on;
            transform.GetComponent<Image> ().sprite = DataConfig.Instance.BtnActiveBlue;
        } else {
            transform.GetChild (0).GetComponent<Image> ().sprite = _off;
            transform.GetComponent<Image> ().sprite = DataConfig.Instance.BtnDeactiveDark;
        }
    }
}
