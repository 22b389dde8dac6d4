/*
 * Passes the item list to the scroll pool and refreshes its slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainContentShow : MonoBehaviour
{
	public MainTabSelection Tab;
	public MainContentDataBaseScroll ScrollBase;
	public System.Action UpdateCardInfo;
	private int _indexSelect;

	public void UpdateItemFromInventory(List<IItemShowable> dataCache, System.Action update = null)
	{
		ScrollBase.DataShow = dataCache;
		// UpdateCardInfo keeps its old value when no callback is passed.
		if (update != null) {
			UpdateCardInfo = update;
		}
	}

	public void UpdateItemInContent()
	{
		ScrollBase.UpdateAllItem();
	}
}
