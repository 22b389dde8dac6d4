/*
 * Sets scale to 0.9 on Start and on every enable when the main camera's width/height is above
 * _currentSize; a 1080×1920 screen gives 0.5625, which is not greater, so the scale is kept.
 */
using UnityEngine;

public class ScaleForSize1016 : MonoBehaviour
{
    [SerializeField] private float _currentSize = 0.5625f;

    void Start()
    {
        if (Ratio() > _currentSize)
        {
            transform.localScale = Vector3.one * 0.9f;
        }
    }

    private void OnEnable()
    {
        if (Ratio() > _currentSize)
        {
            transform.localScale = Vector3.one * 0.9f;
        }
    }

    private float Ratio()
    {
        return (float)Camera.main.pixelWidth / Camera.main.pixelHeight;
    }
}
