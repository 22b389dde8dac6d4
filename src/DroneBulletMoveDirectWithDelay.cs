/*
 * Holds a drone bullet still while it fades in, then hands movement to the base straight-line
 * mover once the delay since enabling has passed.
 */
using Sydelio;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Move direct with delay time
/// </summary>
public class DroneBulletMoveDirectWithDelay : DroneBulletMoveDirect
{
    [SerializeField]
    private float _delayTime;

    [SerializeField]
    private SpriteRenderer _render;

    private bool _isMoving;
    private float _startTime;

    /// <summary>
    /// Runs on every enable, so a pooled bullet restarts its delay and fade; DOKill first stops any
    /// fade left from its previous use.
    /// </summary>
    private void OnEnable()
    {
        _isMoving = false;
        _render.DOKill();
        _render.color = GameDefine.WhileTranparent;
        _render.DOFade(1f, 1f).SetEase(Ease.Linear);
        _startTime = Time.time;
    }

    public override void Update()
    {
        if (_isMoving)
        {
            base.Update();
            return;
        }

        // Only sets the flag, so movement begins on the following frame's Update.
        if (Time.time - _startTime >= _delayTime)
            _isMoving = true;

    }
}
