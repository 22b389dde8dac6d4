/*
 * Fills the card panel with an item's icon, frame, level, info and name, or hides the panel when
 * given null.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftPanelCard : MonoBehaviour
{
	
	[SerializeField]
	private Image _mainImg;
	[SerializeField]
	private Image _bound;
	[SerializeField]
	private Text _level;
	[SerializeField]
	private Text _info;
	[SerializeField]
	private Text _name;

	
	public IItemShowable Data;
	public void ShowInformation(IItemShowable newItem)
	{
		if (newItem == null) {
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		
		Data = newItem;

		_mainImg.sprite = newItem.IconShow;
		// Frames are indexed by star count minus one, so a one-star card uses the first frame and
		// the star count must be at least 1.
		_bound.sprite = DataConfig.Instance.BoundCards[newItem.NumberStarShow - 1];
		_level.text = newItem.LevelShow;
		_info.text = newItem.Info;
		_name.text = newItem.NameShow;
		
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);
		}
	}
}
