using UnityEngine;

/// <summary>
/// Marks a button that the scene shows greyed out (SpinPage's video button).
/// </summary>
public class DisableButtonWhen : MonoBehaviour
{
    [SerializeField] private bool _isDisable;

    public bool IsDisableButton()
    {
        return _isDisable;
    }
}
