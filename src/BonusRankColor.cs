/*
 * Shows one rank bonus as text plus an image; SetState(false) dims both to half opacity, while
 * true or no argument shows them fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusRankColor : MonoBehaviour
{
	[SerializeField]
	private Text _content;

	[SerializeField]
	private Image _imgBonus;

	private void Reset()
	{
		_content = transform.Find("Bonus").GetComponent<Text>();
		_imgBonus = transform.Find("Image").GetComponent<Image>();
	}

	public void SetState(bool isDisable = true)
	{
		Color color = Color.white;
		color.a = ((!isDisable) ? 0.5f : 1f);
		_content.color = color;
		_imgBonus.color = color;
	}

	public void SetContent(string newContent)
	{
		_content.text = newContent;
		SetState();
	}
}
