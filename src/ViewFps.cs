using UnityEngine;
using UnityEngine.UI;
public class ViewFps : MonoBehaviour
{
    float accum = 0;
    int frames = 0;
    string sFPS = "";
    public int nbDecimal = 1;

    [SerializeField]
    private Text _txtFps;
    void Start()
    {
        if (_txtFps == null)
        {
            _txtFps = GetComponent<Text>();
        }
    }
    void Update()
    {
        // Frames per unscaled second, so a paused game (timeScale 0) still counts its frames.
        accum += 1f / Time.unscaledDeltaTime;
        ++frames;

        // This is an average over every frame since start, not a recent rate, so spikes fade out
        // slowly.
        float fps = accum / frames;
        // nbDecimal is clamped to 0..10, so 1 shows "59.8 fps".
        sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10)) + " fps";

        _txtFps.text = sFPS;
    }
}
