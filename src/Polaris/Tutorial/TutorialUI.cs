/*
 * Shows one tutorial step at a time over a full-screen button. It clones the target, or a detail
 * image, under that button as a highlight, wires its click, places a pointer and writes the step's
 * texts in order. ShowTutorial resets the state and must run first. After that, each screen or
 * target click moves on to the next text only when that text's DescriptType matches the kind of
 * click. Once the texts run out, the matching EndType hides the background, restores the time
 * scale and calls endTutorial.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Polaris.Tutorial
{
	public class TutorialUI : MonoBehaviour
	{
		public static TutorialUI Instance;
		/// <summary>
		/// Time scale saved by Pause and restored when the step ends.
		/// </summary>
		float _timeScale = 1;
		/// <summary>
		/// Index of the next text to show; ShowDescript moves it past the text it just displayed.
		/// </summary>
		[SerializeField] int _descriptIndex;

		[SerializeField] Text _txtDescript;
		[SerializeField] GameObject _descriptFrame;
		[SerializeField] GameObject _bg;
		[SerializeField] Button _btnScreen;

		[SerializeField] Image _detailOriginal;
		[SerializeField] TutorialPointer _pointer;

		GameObject _trueTarget;
		GameObject _highlight;
		Image _detail;
		// The step's listener on the real button's click event, kept so it can be taken off again.
		UnityEvent _targetEvent;
		UnityAction _targetClick;

		private Tween _txtTween;
		/// <summary>
		/// True once the current text is fully on screen; until then, a click only finishes the
		/// typing.
		/// </summary>
		private bool _isDoneTxtTween;

		public bool HasDescription
		{
			// Becomes false after the last text is shown; for example, with 2 entries the index is
			// 2 after the second ShowDescript.
			get { return _descriptIndex < CurrentInfor.DescriptInfor.Length; }
		}
		public TutorialInfor CurrentInfor;
		public TutorialInfor[] Infors;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{

		}

		public void ShowTutorial(TutorialInfor infor, Action endTutorial = null, GameObject targetIngame = null)
		{
			// Drops the previous step's listeners from both the screen button and the real target,
			// so earlier endTutorial callbacks stop firing.
			_btnScreen.onClick.RemoveAllListeners();
			if (_targetEvent != null)
				_targetEvent.RemoveListener(_targetClick);
			_btnScreen.onClick.AddListener(() => { OnScreenClick(endTutorial); });

			_descriptIndex = 0;
			_bg.SetActive(true);
			CurrentInfor = infor;
			CreateHighlight(targetIngame, endTutorial);
			ShowDescript();
			Pause();
		}

		protected virtual void GetButtonType(GameObject original, Action endTutorial = null)
		{
			// The tutorial listener is added to the button's own UnityEvent, so the game's
			// handlers still run alongside it; when SideBtn is set, that button takes the click
			// instead of the clone.
			_targetClick = () => { OnTargetClick(endTutorial); };
			if (CurrentInfor.SideBtn)
			{
				var btn = CurrentInfor.SideBtn.GetComponent<Button>();
				if (btn)
				{
					btn.onClick = CurrentInfor.SideBtn.GetComponent<Button>().onClick;
					_targetEvent = btn.onClick;
					_targetEvent.AddListener(_targetClick);
					return;
				}


				var btnAnim = CurrentInfor.SideBtn.GetComponent<ButtonAnimation>();
				if (btnAnim)
				{
					btnAnim.onClick = CurrentInfor.SideBtn.GetComponent<ButtonAnimation>().onClick;
					_targetEvent = btnAnim.onClick;
					_targetEvent.AddListener(_targetClick);
					return;
				}
			}
			else
			{
				var btn = _highlight.GetComponent<Button>();
				if (btn)
				{
					// The clone takes the original's event object, so clicking the copy fires the
					// real button's handlers plus the added listener.
					btn.onClick = original.GetComponent<Button>().onClick;
					_targetEvent = btn.onClick;
					_targetEvent.AddListener(_targetClick);
					return;
				}


				var btnAnim = _highlight.GetComponent<ButtonAnimation>();
				if (btnAnim)
				{
					btnAnim.onClick = original.GetComponent<ButtonAnimation>().onClick;
					_targetEvent = btnAnim.onClick;
					_targetEvent.AddListener(_targetClick);
				}
			}


		}

		private void CreateTarget(GameObject targetIngame = null, Action endTutorial = null)
		{
			if (_highlight)
			{
				Destroy(_highlight.gameObject);
			}

			// With GetTargetIngame, the object passed by the caller is used; otherwise the step's
			// configured Target is used.
			_trueTarget = CurrentInfor.GetTargetIngame ? targetIngame : CurrentInfor.Target;

			if (_trueTarget)
			{
				// The clone is parented under the screen button and stays hidden until
				// ShowHighlight enables it for a text with IsShowTarget.
				_highlight = Instantiate(_trueTarget, _btnScreen.transform);
				_highlight.name = _trueTarget.name;
				GetButtonType(_trueTarget, endTutorial);
			}
			else
			{
				// Without a target, the detail template is cloned as the highlight, so ShowDetail
				// and the pointer still have a position.
				_highlight = Instantiate(_detailOriginal.gameObject, _btnScreen.transform);
			}
			_highlight.SetActive(false);
		}

		private void CreateDetail()
		{
			if (_detail)
			{
				Destroy(_detail.gameObject);
			}

			_detail = Instantiate(_detailOriginal, _btnScreen.transform);
			_detail.sprite = CurrentInfor.Detail;
			_detail.SetNativeSize();
			_detail.gameObject.SetActive(false);
		}

		private void DestroyAllHighlight()
		{
			if (_highlight)
			{
				Destroy(_highlight.gameObject);
			}
			if (_detail)
			{
				Destroy(_detail.gameObject);
			}
			_pointer.gameObject.SetActive(false);
		}

		private void CreateHighlight(GameObject targetIngame = null, Action endTutorial = null)
		{
			switch (CurrentInfor.HighlightType)
			{
				case HighlightType.Target:
					CreateTarget(targetIngame, endTutorial);
					break;
				case HighlightType.Detail:
					// Detail and Both build the same objects; which of them appear is decided per
					// text by IsShowTarget and IsShowDetail.
					CreateTarget(targetIngame, endTutorial);
					CreateDetail();
					break;
				case HighlightType.Both:
					CreateTarget(targetIngame, endTutorial);
					CreateDetail();
					break;
				case HighlightType.None:
					DestroyAllHighlight();
					break;
				default:
					break;
			}
		}

		private void ShowHighlight(TutorialDescriptInfor infor)
		{
			if (_highlight)
			{
				if (_trueTarget)
				{
					// The clone's position is re-copied from the real target each time a text is
					// shown.
					_highlight.transform.position = _trueTarget.transform.position;
				}
				_highlight.SetActive(infor.IsShowTarget);
			}
		}

		private void ShowDetail(TutorialDescriptInfor infor)
		{
			if (_detail)
			{
				_detail.transform.position = _highlight.transform.position;
				_detail.gameObject.SetActive(infor.IsShowDetail);
			}
		}

		private void ShowDescript()
		{
			TutorialDescriptInfor infor = CurrentInfor.DescriptInfor[_descriptIndex];
			ShowHighlight(infor);
			ShowDetail(infor);
			SetPointerPos(infor.IsShowPointer);


			if (_txtTween != null)
				_txtTween.Kill();
			_isDoneTxtTween = false;

			// DOTween runs on scaled time by default, which Pause sets to zero, so paused steps
			// set the text at once.
			if (CurrentInfor.IsPause)
			{
				_txtDescript.text = infor.Description;
				_descriptIndex++;
				_isDoneTxtTween = true;
			}
			else
			{
				_txtDescript.text = "";
				_descriptIndex++;

				// The tween is speed-based at 200 characters per second, so a 50-character text
				// takes 0.25 seconds.
				_txtTween = _txtDescript.DOText(infor.Description, 200f)
				.SetEase(Ease.Linear)
				.SetSpeedBased()
				.OnComplete(() => _isDoneTxtTween = true);
			}
		}

		private void NextDescription()
		{

			if (_isDoneTxtTween)
			{
				ShowDescript();
			}
			else
			{
				// A click during typing completes the tween and fires OnComplete, so the next
				// click moves on.
				_txtTween.Complete(true);
			}

		}

		private void OnScreenClick(Action endTutorial = null)
		{
			// Once the texts run out, only an EndDescription step ends on a screen click;
			// otherwise the click is ignored.
			if (!HasDescription)
			{
				if (CurrentInfor.EndType == EndType.EndDescription)
				{
					_bg.SetActive(false);
					Time.timeScale = _timeScale;
					if (endTutorial != null)
						endTutorial();
				}
			}
			else if (CurrentInfor.DescriptInfor[_descriptIndex].DescriptType == DescriptType.Normal)
			{
				// Screen clicks move on only from a Normal text; ClickTarget texts wait for the
				// target click.
				NextDescription();
			}
		}

		private void OnTargetClick(Action endTutorial = null)
		{
			if (!HasDescription)
			{
				if (CurrentInfor.EndType == EndType.EndTarget)
				{
					// Removes its own listener so the real button no longer ends this step.
					_targetEvent.RemoveListener(_targetClick);
					_bg.SetActive(false);
					Time.timeScale = _timeScale;
					if (endTutorial != null)
						endTutorial();
				}
			}
			else if (CurrentInfor.DescriptInfor[_descriptIndex].DescriptType == DescriptType.ClickTarget)
			{
				NextDescription();
			}
		}

		private void Pause()
		{
			if (CurrentInfor.IsPause)
			{
				// The current scale is kept for the end of the step; it is restored only by the
				// click that ends the step.
				_timeScale = Time.timeScale;
				Time.timeScale = 0;
			}
		}

		public void SetDetailScale(float scale)
		{
			if (_detail)
				_detail.transform.localScale = Vector3.one * scale;
		}

		public void ClearHighlight()
		{
			if (_highlight)
			{
				_highlight.SetActive(false);
			}
		}

		void SetPointerPos(bool isActive)
		{
			var posType = CurrentInfor.PointerPos;
			// A step without a highlight has nothing to anchor the pointer to.
			if (posType == PointerPos.None || CurrentInfor.HighlightType == HighlightType.None)
			{
				_pointer.gameObject.SetActive(false);
				return;
			}

			_pointer.gameObject.SetActive(isActive);
			_pointer.SetRootPos(CurrentInfor.PointerPos, _highlight.transform.position);
		}
	}
}
