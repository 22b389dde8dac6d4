/*
 * Singleton that decides whether the tutorial runs and steps through TutorialUI's step list by
 * order number. Awake reads PlayerPrefs flags, so the tutorial is active only on the first launch,
 * and only while the finished flag and the old order key are both zero; any later launch marks it
 * finished. ShowTutorial hands the step matching CurrentOrder to TutorialUI and advances the
 * counter.
 */
using UnityEngine;
using System;

namespace Polaris.Tutorial
{
	public class TutorialController : MonoBehaviour
	{
		const string _tutorialKey = "TutorialKey";
		const string _oldTutorialOrderKey = "TutorialOrder";
		const string _firstTimeOpenKey = "FirstTimePlayTutorial";

		int _firstTimeOpen;
		bool _isInTutorial;
		int _oldTutorialOrder;
		public int CurrentOrder;
		static TutorialController _instance;

		public bool IsInTutorial
		{
			// Any non-zero value saved under the old order key turns the tutorial off whatever the
			// finished flag says.
			get { return _oldTutorialOrder == 0 && _isInTutorial; }
			set
			{
				// Only false has an effect and setting true is ignored; the finished flag is
				// written once, on the switch from active to inactive.
				if (value == false)
				{
					if (_isInTutorial)
					{
						PlayerPrefs.SetInt(_tutorialKey, 1);
						PlayerPrefs.Save();
					}
					_isInTutorial = false;
				}
			}
		}

		public static TutorialController Instance
		{
			get
			{
				if (_instance == null)
				{
					// Created on demand on a persistent GameObject; AddComponent runs Awake at
					// once, so the saved flags are read before first use.
					var go = new GameObject(typeof(TutorialController).Name);
					_instance = go.AddComponent<TutorialController>();
					DontDestroyOnLoad(go);
				}
				return _instance;
			}
		}

		void Awake()
		{
			_oldTutorialOrder = PlayerPrefs.GetInt(_oldTutorialOrderKey);
			_isInTutorial = PlayerPrefs.GetInt(_tutorialKey) == 0;

			if (PlayerPrefs.GetInt(_firstTimeOpenKey) == 0)
			{
				PlayerPrefs.SetInt(_firstTimeOpenKey, 1);
				PlayerPrefs.Save();
			}
			else
			{
				IsInTutorial = false;
			}
		}

		public void ShowTutorial(Action endTutorial = null, GameObject targetIngame = null)
		{
			if (IsInTutorial)
			{
				// Steps are matched by Order, not by array position, and only the first match is
				// used.
				foreach (var item in TutorialUI.Instance.Infors)
				{
					if (item.Order == CurrentOrder)
					{
						// A step with no descriptions is skipped: the order still advances and
						// endTutorial runs at once without any UI.
						if (item.DescriptInfor.Length < 1)
						{
							CurrentOrder++;
							if (endTutorial != null) endTutorial();
							break;
						}
						TutorialUI.Instance.ShowTutorial(item, endTutorial, targetIngame);
						CurrentOrder++;
						break;
					}
				}
			}


		}

		public void SetDetailScale(float scale)
		{
			TutorialUI.Instance.SetDetailScale(scale);
		}
	}
}
