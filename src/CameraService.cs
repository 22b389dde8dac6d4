using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The in-game camera: shakes on bombs, and tells when something has left the view.
/// </summary>
public class CameraService : Service<CameraService>
{
    public void ShakeCamera()
    {
        var cam = Camera.main;
        // A shake still running is finished first, so the camera comes back to where it stood.
        cam.transform.DOKill(true);
        cam.DOShakePosition(0.4f, 0.3f);
    }

    /// <summary>
    /// Out once past the view's edge by more than GameConfig's bullet ranges.
    /// </summary>
    public bool IsOutOfView(Vector3 position)
    {
        var cam = Camera.main;
        var halfHeight = cam.orthographicSize;
        var halfWidth = halfHeight * cam.aspect;
        var center = cam.transform.position;
        return Mathf.Abs(position.x - center.x) > halfWidth + GameConfig.Instance.BulletMoveRangX
            || Mathf.Abs(position.y - center.y) > halfHeight + GameConfig.Instance.BulletMoveRangY;
    }
}
