using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button: the selected one shows its highlight.
/// </summary>
public class TabScript : MonoBehaviour
{
    [SerializeField] private GameObject _selected;
    [SerializeField] private Text _txtTitle;

    public void SetSelected()
    {
        _selected.SetActive(true);
        _txtTitle.color = Color.white;
    }

    public void SetDeselected()
    {
        _selected.SetActive(false);
        _txtTitle.color = Color.gray;
    }
}
