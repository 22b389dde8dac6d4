/*
 * Holds a reference to an input field for a code popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCodeTest : MonoBehaviour
{
    public InputField field;

    public void CheckCode()
    {

    }    
}
