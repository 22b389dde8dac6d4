/*
 * On Start, fills each item slot with the matching USA special entry, stopping at whichever list
 * is shorter.
 */
using UnityEngine;
using Sydelio.Common;

public class USASpecialPackage : MonoBehaviour
{
	public SpecialItemUSAItem[] Items;

	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < Items.Length && i < GameData.Instance.SpecialData.SpeciallUSA.Count; i++)
		{
			Items[i].Package = GameData.Instance.SpecialData.SpeciallUSA[i];
		}
	}
}
