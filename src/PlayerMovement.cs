using UnityEngine;

/// <summary>
/// GameConfig.MoveMode: 0 flies the ship to the finger (the test menu's "Center"), 1 moves it as
/// far as the finger moves (the test menu's "Offset").
/// </summary>
public enum MoveModeState
{
    Rotate = 0,
    Slide = 1
}

public enum ButtonMoveModeType
{
    Slide,
    Rotate
}

/// <summary>
/// Moves the ship after the finger while the screen is touched, as GameConfig.MoveMode says;
/// MaxMoveSpeed is the player's sensitivity.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [HideInInspector]
    public float MaxMoveSpeed = 1;
    /// <summary>
    /// World units per second moved in the last frame.
    /// </summary>
    [HideInInspector]
    public float MoveSpeed;

    [SerializeField]
    private float _speed = 15;
    [SerializeField]
    private float _fingerOffsetY = 1;
    [SerializeField]
    private Vector2 _limit = new Vector2(2.6f, 4.6f);

    private bool _isTouching;
    private Vector3 _lastFinger;

    private void OnDisable()
    {
        _isTouching = false;
        MoveSpeed = 0;
    }

    private void Update()
    {
        bool isDown;
        Vector3 screenPos;
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            isDown = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
            screenPos = touch.position;
        }
        else
        {
            isDown = Input.GetMouseButton(0);
            screenPos = Input.mousePosition;
        }
        if (!isDown)
        {
            _isTouching = false;
            MoveSpeed = 0;
            return;
        }

        var finger = Camera.main.ScreenToWorldPoint(screenPos);
        finger.z = 0;
        // The first frame of a touch only marks where the finger is, so sliding never jumps.
        if (!_isTouching)
        {
            _isTouching = true;
            _lastFinger = finger;
        }
        var pos = transform.position;
        Vector3 next;
        if (GameConfig.MoveMode == (int)MoveModeState.Slide)
        {
            next = pos + (finger - _lastFinger) * MaxMoveSpeed;
        }
        else
        {
            // Flies to just above the finger, so the finger does not hide the ship.
            next = Vector3.MoveTowards(pos, finger + Vector3.up * _fingerOffsetY, _speed * MaxMoveSpeed * Time.deltaTime);
        }
        _lastFinger = finger;
        next.x = Mathf.Clamp(next.x, -_limit.x, _limit.x);
        next.y = Mathf.Clamp(next.y, -_limit.y, _limit.y);
        next.z = pos.z;
        MoveSpeed = Time.deltaTime > 0 ? (next - pos).magnitude / Time.deltaTime : 0;
        transform.position = next;
    }
}
