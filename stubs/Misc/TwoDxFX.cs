// Stand-in for the 2DxFX sprite shader effects (_2dxFX_... components): no shader here; each
// component keeps the settings the callers set, and enabled.
using UnityEngine;

public class _2dxFX_ColorChange : MonoBehaviour
{
    public float _Tolerance;
    public float _Saturation;
}

public class _2dxFX_GrayScale : MonoBehaviour
{
    // 1 is fully grey, 0 shows the sprite as it is.
    public float _EffectAmount = 1f;
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}
