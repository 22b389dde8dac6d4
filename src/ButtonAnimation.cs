/*
 * Acts as a button that shrinks while pressed and fires its onClick event on a left click while
 * interactable. Entering or leaving the button sets _isPointerOut. A click that arrives while it
 * is set waits 0.1 second in a coroutine and fires only if the pointer came back in the meantime.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonAnimation : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler,
                               IPointerClickHandler {
    private bool _isPointerOut;

    [SerializeField]
    private float SizeScaleClick = 0.9f;

    private Vector3 originScale;

    [SerializeField]
    private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();

    public bool interactable = true;
    public bool canUseAni = true;

    protected override void Awake () {
        originScale = gameObject.transform.localScale;
    }

    public Button.ButtonClickedEvent onClick {
        get { return m_OnClick; }
        set { m_OnClick = value; }
    }

    public virtual void OnPointerDown (PointerEventData eventData) {
        _isPointerOut = false;
        // Press scaling is skipped for other mouse buttons, when not interactable, when canUseAni
        // is off, or while UIManager.IsLockClick is set; click handling checks only the first two.
        if (eventData.button != PointerEventData.InputButton.Left || !interactable || !canUseAni || UIManager.IsLockClick)
            return;
        
        gameObject.transform.localScale = originScale * SizeScaleClick;
    }

    public virtual void OnPointerUp (PointerEventData eventData) {
        gameObject.transform.localScale = originScale;
    }

    private IEnumerator WaitToIn (PointerEventData eventData) {
        yield return Yielders.Get(0.1f);
        if (!_isPointerOut) {
            if (eventData.button != PointerEventData.InputButton.Left || !interactable)
                yield break;
            Press ();
        }
    }

    private void Press () {
        // IsActive is false when the component is disabled or its object is inactive, so a delayed
        // press is dropped then.
        if (!IsActive ())
            return;

        if (m_OnClick != null)
            m_OnClick.Invoke ();
    }

    [ContextMenu("switchClick")]
    public void SwitchClick()
    {
        // Editor menu action that takes over the onClick of a Button on the same object and then
        // removes that Button.
        m_OnClick = GetComponent<Button>().onClick;
        DestroyImmediate(GetComponent<Button>());
    }

    public void OnPointerExit (PointerEventData eventData) {
        _isPointerOut = true;
    }

    public void OnPointerEnter (PointerEventData eventData) {
        _isPointerOut = false;
    }

    public void OnPointerClick (PointerEventData eventData) {
        gameObject.transform.localScale = originScale;
        if (!_isPointerOut) {
            if (eventData.button != PointerEventData.InputButton.Left || !interactable)
                return;
            Press ();
        } else {
            StartCoroutine(WaitToIn(eventData));
        }
    }
}
