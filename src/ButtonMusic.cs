/*
 * Toggles SoundController's music flag on click, raises OnMusicStateChanged and swaps the icon and
 * background sprites to match; Start shows the stored state before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMusic : MonoBehaviour {
    [SerializeField] private Sprite _on;
    [SerializeField] private Sprite _off;

    void Awake () {
        GetComponent<ButtonAnimation> ().onClick.AddListener (() => {
            SoundController.Instance.OnMusic = !SoundController.Instance.OnMusic;
            GameEvent.OnMusicStateChanged ();
            UpdateState ();
        });
    }

    private void Start () {
        UpdateState ();
    }

    private void UpdateState () {
        if (SoundController.Instance.OnMusic) {
            transform.GetChild (0).GetComponent<Image> ().sprite = _on;
            // The background uses shared sprites from DataConfig, blue when on and dark when off.
            transform.GetComponent<Image>().sprite = DataConfig.Instance.BtnActiveBlue;
        } else {
            transform.GetChild (0).GetComponent<Image> ().sprite = _off;
            transform.GetComponent<Image> ().sprite = DataConfig.Instance.BtnDeactiveDark;
        }
    }
}
