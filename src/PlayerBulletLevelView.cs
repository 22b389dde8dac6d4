using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game page's bullet level: the number and a bar filled to level / 10.
/// </summary>
public class PlayerBulletLevelView : MonoBehaviour
{
    [SerializeField]
    private Text _txtLevel;
    [SerializeField]
    private Image _fill;

    public void SetLevel(int level)
    {
        _txtLevel.text = level.ToString();
        _fill.fillAmount = level / 10f;
    }
}
