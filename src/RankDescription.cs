/*
 * Fills one rank row with the given rank's icon, name and GetDescription text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDescription : MonoBehaviour
{
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private Text _rankName;

	[SerializeField]
	private Text _description;

	public void SetData(RankInfo rankInfo)
	{
		_icon.sprite = rankInfo.Icon;
		_rankName.text = rankInfo.Name;
		_description.text = rankInfo.GetDescription();
	}
}
