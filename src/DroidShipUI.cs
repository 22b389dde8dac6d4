/*
 * Draws a ship or drone slot from an ObjectSelected, and clears the icon, level text and stars
 * when given null.
 */
using Sydelio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DroidShipUI : MonoBehaviour
{
    public Image Icon;
    public GameObject[] Stars;
    public Text Level;
    public _2dxFX_ColorChange ColorChange;

    public void SetData(ObjectSelected selected)
    {
        if (selected == null)
        {
            Icon.sprite = null;
            Icon.color = Color.clear;
            Level.text = string.Empty;
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(false);
            }
        }
        else
        {
            Icon.sprite = selected.Icon;
            Icon.color = Color.white;
            Icon.SetSizeFollowWidth(80);
            // Tolerance is 1 for a locked entry and 0 otherwise; a locked entry also shows no
            // level text.
            ColorChange._Tolerance = selected.IsLock ? 1 : 0;
            Level.text = selected.IsLock ? string.Empty : selected.CurrentLevel;
            for (int i = 0; i < Stars.Length; i++)
            {
                // Stars fill from the left: with Star 2, stars 0 and 1 are active and the rest are
                // hidden.
                Stars[i].SetActive(i < selected.Star);
            }
        }
    }
}

public class ObjectSelected
{
    public Sprite Icon;
    public int Star;
    public bool IsLock;
    public string CurrentLevel;
}
