/*
 * Keeps a pool of ItemShow slots that grows by cloning the hidden template under _mainScroll and
 * never shrinks. Assigning DataShow refills the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainContentDataBaseScroll : MonoBehaviour
{
	[SerializeField]
	private ItemShow _mainItem;
	[SerializeField]
	private Transform _mainScroll;
	private List<IItemShowable> _dataShow;
	[SerializeField]
	private List<ItemShow> _itemShow;
	public List<IItemShowable> DataShow
	{
		get {
			return _dataShow;
		}
		set {
			_dataShow = value;
			FillData();
		}
	}

	void Start()
	{
		_mainItem.gameObject.SetActive(false);
	}

	private void FillData()
	{
		if (_itemShow == null || _dataShow == null)
		{
			return;
		}

		// With 5 slots and 7 items, two clones are added. With 3 items, slots 3 and 4 get null
		// Data.
		while (_itemShow.Count < _dataShow.Count) {
			_itemShow.Add(Instantiate(_mainItem, _mainScroll));
		}

		for (int i = 0; i < _itemShow.Count; i++) {
			_itemShow[i].Data = i < _dataShow.Count ? _dataShow[i] : null;
		}


	}

	public void UpdateAllItem()
	{
		FillData();
	}

	/// <summary>
	/// Reaches only the slots that exist now, so clones made later need another call.
	/// </summary>
	public void SetupShowData(System.Action<IItemShowable> showDataFunc)
	{
		for (int i = 0; i < _itemShow.Count; i++) {
			_itemShow[i].SetShowData(showDataFunc);
		}
	}
}
