/*
 * Highlights one tab after deselecting all of them. The index must be inside Tabs.
 */
using UnityEngine;

public class MainTabSelection : MonoBehaviour
{
	public TabScript[] Tabs;
	public void SelectTab(int tabSelect)
	{
		for (int i = 0; i < Tabs.Length; i++)
		{
			Tabs[i].SetDeselected();
		}
		Tabs[tabSelect].SetSelected();
	}
}
