using UnityEngine;
using UnityEngine.EventSystems;
using Sydelio.Common;

public class LongTouchShowTest : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private float timer;
    private bool _isTouch;
    /// <summary>
    /// Seconds the pointer must stay down before the code popup opens.
    /// </summary>
    private float _timeTouch = 0.5f;
    [SerializeField]
    private TestMenu testMenu;

    private void Start()
    {
        timer = 0f;
        _isTouch = false;
    }

    private void Update()
    {
        if (_isTouch)
        {
            // Uses scaled time, so while timeScale is 0 the hold never reaches the threshold.
            timer += Time.deltaTime;
            if (timer >= _timeTouch)
            {
                if (testMenu)
                {
                    testMenu.OpenCode();
                }
                // Stops after one opening; timer is not reset here, only on pointer up or exit.
                _isTouch = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isTouch = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Lifting the finger or mouse button in place ends the hold as leaving the element does.
        _isTouch = false;
        timer = 0f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isTouch = false;
        timer = 0f;
    }
}
