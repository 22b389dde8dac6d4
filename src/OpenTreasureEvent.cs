using UnityEngine;
using Spine;
using Spine.Unity;


/// <summary>
/// Subscribes to the opened chest animation so the sound, effect and card reveal fire at the Spine
/// event named by _eventOpen.
/// </summary>
public class OpenTreasureEvent : MonoBehaviour
{
    [SerializeField]
    [SpineEvent()]
    private string _eventOpen;

    private void OnEnable()
    {
        ShowEffect();
    }

    void ShowEffect()
    {
        // Runs on every enable; each handler is taken off first, so the animation state holds it
        // once however often the chest is enabled, and whoever else added it.
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Event -= HandleEvent;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Event += HandleEvent;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Complete -= AnimationState_Complete;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Complete += AnimationState_Complete;
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        UIManager.Instance.TreasurePage.OpeningEffect.SetActive(false);
    }

    public void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {        
        // Other events from the animation are ignored; only the configured open event reveals the
        // cards.
        if (e.Data.Name == _eventOpen)
        {
            SoundController.PlaySoundEffect(SoundController.Instance.OpenBox.Clip, 1f);
            UIManager.Instance.TreasurePage.openedEffect.SetActive(true);
            UIManager.Instance.TreasurePage.PlayAniShowCard();
        }
    }
}
