/*
 * Data for tutorial steps: an asset holding a list of steps, each with an order number, a target,
 * highlight and end settings, and a sequence of texts shown one per click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Polaris.Tutorial
{
	[CreateAssetMenu(fileName = "TutorialData", menuName = "Datas/TutorialData")]
	public class TutorialData : ScriptableObject
	{
		public List<TutorialInfor> Data;
	}

	[Serializable]
	public class TutorialInfor
	{
		public int Order;
		public TutorialDescriptInfor[] DescriptInfor;
		public GameObject Target;
		public GameObject SideBtn;
		public Sprite Detail;
		public bool GetTargetIngame;
		public PointerPos PointerPos;
		public HighlightType HighlightType;
		public EndType EndType;
		/// <summary>
		/// A paused step also shows its texts instantly instead of typing them out.
		/// </summary>
		public bool IsPause = true;
	}

	[Serializable]
	public class TutorialDescriptInfor
	{
		public string Description;
		public bool IsShowDetail;
		public bool IsShowTarget;
		public bool IsShowPointer;
		public DescriptType DescriptType;
	}
}
