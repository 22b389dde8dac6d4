/*
 * Drives a two-wheel prize spin: the outer wheel picks a reward by weighted chance and the inner
 * wheel picks a x1 to x3 multiplier. A spin is unlocked by a finished free countdown, or by a
 * finished video countdown while a reward video is available. Both countdowns come from the shared
 * CountDownController, and their events keep the buttons, timer texts, wheel saturation and home
 * page badge in step. InitSpinData lays out the faces from the same list StartRotate draws from,
 * so each index's face is where the wheel stops.
 */
using DG.Tweening;
using Sydelio.Common;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SpinPage : PageBase
{
    [SerializeField] private RectTransform Wheel1Rect, Wheel2Rect;
    [SerializeField] private GameObject SpinItem, Multi;
    [Header("For timer")]
    [SerializeField] private Text _timeFree, _timeVideo;    
    [SerializeField] private ButtonAnimation BtaSpinAvailable;
    [SerializeField] private ButtonAnimation BtaVideo;
    [SerializeField] private _2dxFX_ColorChange ColorChange;
    /// <summary>
    /// Distance of face centres from the wheel centre; faces whose Number is 1 sit 16 units further
    /// in, and the multiplier labels sit at a third of that inner radius.
    /// </summary>
    [SerializeField] private int Radius = 250;
    private LocalCountDown CountDownFree;
    private LocalCountDown CountDownVideo;
    /// <summary>
    /// Set when StartRotate begins and cleared only in the outer wheel's final completion, just
    /// before the reward is granted.
    /// </summary>
    bool isSpinning = false;

    /// <summary>
    /// Cached availability of a reward video, seeded in Start and updated by the ads callback.
    /// </summary>
    bool _isHasVideo;
  

    /// <summary>
    /// Greys out and disables a button, or restores white and enables it; both the free and the
    /// video spin buttons go through here.
    /// </summary>
    private void ChangeStateBtnSpin(ButtonAnimation btnSpin, bool available)
    {
        if (available)
        {
            btnSpin.GetComponent<Image>().color = Color.white;
            btnSpin.interactable = true;

        }
        else
        {
            btnSpin.GetComponent<Image>().color = Color.gray;
            btnSpin.interactable = false;
        }
    }

    void RunFreeSpin()
    {
        CheckForFreeSpin();
    }

    bool CheckForFreeSpin()
    {
        // Nothing happens unless the free countdown has finished, or the video countdown has
        // finished while a video is available.
        if (!CountDownFree.Done && !(CountDownVideo.Done && _isHasVideo))
        {
            return false;
        }

        if (isSpinning)
        {
            return false;
        }

        // Only the free path spins here; when just the video path is ready the method still
        // returns true but starts nothing.
        if (CountDownFree.Done)
        {
            ChangeStateBtnSpin(BtaSpinAvailable, false);
            CountDownFree.StartCountDown();            
            StartRotate();
        }
        return true;       
    }
    void RunSpinVideo()
    {
        if (!CountDownVideo.Done || !_isHasVideo)
        {
            return;
        }
        MonoService<GameData>.Instance.DontLoadAds();
        bool isSkipOrFailVideo = false;
        // StartRotate runs as the success callback; the failure callback stops the video countdown
        // and sets the flag checked just below.
        Ads.ShowRewardVideo("Spin", StartRotate, () => { CountDownVideo.StopImmediately(); isSkipOrFailVideo = true;  });
        // The flag is only seen as true here if the failure callback has run before
        // ShowRewardVideo returns; otherwise the video countdown starts and the video button is
        // disabled.
        if (isSkipOrFailVideo)
        {
            return;
        }
        CountDownVideo.StartCountDown(true);
        ChangeStateBtnSpin(BtaVideo, false);
    }

    void Start()
    {
        CountDownVideo = MonoService<CountDownController>.Instance.CountDownVideo;
        CountDownFree = MonoService<CountDownController>.Instance.CountDownFree;
        // ShowNotifi refreshes the home page spin badge whenever either countdown changes state.
        CountDownVideo.OnStateChanged += ShowNotifi;
        CountDownFree.OnStateChanged += ShowNotifi;
        // Assignment, not +=, so this page's handler replaces any OnComplete already set on the
        // shared free countdown.
        CountDownFree.OnComplete = OnCompletedFreeCountDown;
        ShowNotifi();
        // Paired with the unregister call in OnDestroy.
        Ads.RegisterOnRewardVideoChanged(OnRewardVideoChanged);
        _isHasVideo = Ads.HasRewardVideo();
        Debug.Log("Start: í has video: " + _isHasVideo);
        InitSpinData();



        BtaSpinAvailable.onClick.AddListener(RunFreeSpin);
        DisableButtonWhen disableWhen = BtaVideo.GetComponent<DisableButtonWhen>();
        // When the video button is set to be disabled, its color-change effect is switched off and
        // a grayscale effect is added instead.
        if (disableWhen)
        {
            if(disableWhen.IsDisableButton())
            {
                _2dxFX_ColorChange colorChangeFx = BtaVideo.GetComponent<_2dxFX_ColorChange>();
                if (colorChangeFx)
                {
                    colorChangeFx.enabled = false;
                }
                BtaVideo.gameObject.AddComponent<_2dxFX_GrayScale>();
            }
        }
        BtaVideo.onClick.AddListener(RunSpinVideo);
        ChangeStateBtnSpin(BtaSpinAvailable, CountDownFree.Done);
        ChangeStateBtnSpin(BtaVideo, CountDownVideo.Done);
        SetCountDownFreeAndVideoAction();
        // Saturation is -1 when any spin is ready and 0 otherwise; SetupUi and the countdown
        // handlers reapply the same rule.
        ColorChange._Saturation = CountDownFree.Done || (CountDownVideo.Done && _isHasVideo) ?
            -1 : 0;
        _backSpin.onClick.AddListener(HideToBackToPrePage);
    }

    [SerializeField] private ButtonAnimation _backSpin;

    private void OnDestroy()
    {
        Ads.UnRegisterOnRewardVideoChanged(OnRewardVideoChanged);
    }
    private void InitSpinData()
    {
        int wheel1Count = Wheel1Rect.childCount;
        int wheel2Count = Wheel2Rect.childCount;
        // Each pass removes the current second child; DestroyImmediate shifts the rest down, so
        // after the loop only the first child is left as a template.
        for (int i = 1; i < wheel1Count; i++)
        {
            DestroyImmediate(Wheel1Rect.GetChild(1).gameObject);
        }

        for (int i = 1; i < wheel2Count; i++)
        {
            DestroyImmediate(Wheel2Rect.GetChild(1).gameObject);
        }

        // The faces show the list StartRotate draws from: the special items for a rank with spin
        // rewards.
        var listSpinData = MonoService<GameData>.Instance.GetRankInfo().IsSpinReward ? MonoService<GameData>.Instance.SpinData.ItemSpecial : MonoService<GameData>.Instance.SpinData.Items;

        // Starts from 1 because the kept child already counts, so the wheel ends with one face per
        // list entry; the inner wheel likewise ends with three labels.
        for (int i = 1; i < listSpinData.Count; i++)
        {
            Instantiate(SpinItem, Wheel1Rect);
        }

        for (int i = 1; i < 3; i++)
        {
            Instantiate(Multi, Wheel2Rect);  
        }

        // Integer division: 8 entries give 45 degrees; 7 give 51, which leaves the gap after the
        // last face 3 degrees wider.
        int deltaAngle = 360 / listSpinData.Count;

        int angle = 0;

        for (int i = 0; i < Wheel1Rect.childCount; i++)
        {
            Transform self = Wheel1Rect.GetChild(i);
            self.GetComponent<Image>().sprite = listSpinData[i].Icon;

            GameHelper.SetSizeFollowWidth(self.GetComponent<Image>(), listSpinData[i].IconSize);
            // Each face is placed clockwise from the top by angle, at (sin, cos) times the radius,
            // and turned by -angle so it points outward; angle 90 puts a face at (250, 0) with the
            // default Radius.
            self.eulerAngles = new Vector3(0, 0, -angle);

            // A Number of 1 shows no count text and sits 16 units nearer the centre.
            if (listSpinData[i].Number == 1)
            {
                self.Find("Value").GetComponent<Text>().text = string.Empty;
                self.GetComponent<RectTransform>().anchoredPosition = new Vector2
                (
                Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)
                ) * (Radius - 16);
            }
            else
            {
                self.Find("Value").GetComponent<Text>().text = listSpinData[i].Number.ToString();
                self.GetComponent<RectTransform>().anchoredPosition = new Vector2
                (
                  Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)
                ) * Radius;
            }
            angle += deltaAngle;
        }

        // Three labels x1, x2, x3 at 120 degree steps, at (Radius - 16) / 3, which is 78 with the
        // default Radius.
        deltaAngle = 120;
        angle = 0;
        for (int i = 0; i < Wheel2Rect.childCount; i++)
        {
            Transform self = Wheel2Rect.GetChild(i);
            self.GetComponent<Text>().text = "x" + (i + 1);
            self.eulerAngles = new Vector3(0, 0, -angle);
            self.GetComponent<RectTransform>().anchoredPosition = new Vector2
            (
             Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)
            ) * (Radius - 16)/3;

            angle += deltaAngle;
        }
        // Starts the outer wheel from zero so face 0 is at the top.
        Wheel1Rect.rotation = Quaternion.identity;

    }
    /// <summary>
    /// Treats the weights as percentages of a roll from 0 to 99, subtracting each weight until the
    /// roll falls inside one; with {80, 15, 5} a roll of 90 passes the first weight, becomes 10 and
    /// lands on index 1.
    /// </summary>
    int GetRandomIndex(int[] percent)
    {
        int roll = UnityEngine.Random.Range(0, 100);

        int i = 0;
        for (; i < percent.Length; i++)
        {
            if (roll < percent[i])
            {
                break;
            }
            roll -= percent[i];
        }
        return i;
    }

    public void StartRotate()
    {
        QuestController.Instance.AddMissionProgress(QuestType.LuckySpin, -1, 1);
        // Refreshes buttons and saturation from the current countdown state before the wheels
        // move.
        SetupUi();
        var listSpinData = MonoService<GameData>.Instance.GetRankInfo().IsSpinReward ? MonoService<GameData>.Instance.SpinData.ItemSpecial : MonoService<GameData>.Instance.SpinData.Items;
        Vector3 vtAngle = Vector3.zero;
        Vector3 vtAngleWheel2 = Vector3.zero;
        int deltaAngle, deltaAngleWheel2;
        deltaAngle = 360 / listSpinData.Count;
        deltaAngleWheel2 = 120;
        int fullTurn = 360;

        // The reward index is drawn from the list chosen above, the one InitSpinData built the
        // wheel faces from.
        int index = GetRandomIndex(listSpinData.Select((spinData) => spinData.Rate).ToArray());

        // The multiplier weights depend on the rank: a rank with spin rewards favours x2, other
        // ranks mostly give x1.
        int[] percent;
        if (MonoService<GameData>.Instance.GetRankInfo().IsSpinReward)
        {
            percent = new int[] { 40, 45, 15 };
        }
        else
        {
            percent = new int[] { 80, 15, 5 };
        }

        int indexMulti = GetRandomIndex(percent);


        isSpinning = true;

        // Each wheel turns in two legs, 2 seconds accelerating and then 5 seconds decelerating, so
        // both wheels stop together after 7 seconds. The second leg starts from eulerAngles.z as
        // Unity reports it, within 0 to 360, and ends a whole number of turns away from the picked
        // slot's angle.
        DOTween.To(
           value =>
           {
               vtAngleWheel2.z = value;
               Wheel2Rect.eulerAngles = vtAngleWheel2;
           },
          Wheel2Rect.eulerAngles.z, indexMulti * deltaAngleWheel2 + fullTurn * 3, 2f).SetEase(Ease.InQuad).OnComplete(() =>
          {
              DOTween.To(
                  value =>
                  {
                      vtAngleWheel2.z = value;
                      Wheel2Rect.eulerAngles = vtAngleWheel2;
                  },
                 Wheel2Rect.eulerAngles.z, indexMulti * deltaAngleWheel2 + fullTurn * 6, 5f)
                        .SetEase(Ease.OutQuart);
          });

        // The outer wheel turns the other way; with 8 faces and index 3 the last target is 135 -
        // 2160 = -2025, equal to 135 degrees, which brings the face placed 135 degrees clockwise
        // back to the top.
        DOTween.To(
           value =>
           {
               vtAngle.z = value;
               Wheel1Rect.eulerAngles = vtAngle;
           },
             
          Wheel1Rect.eulerAngles.z, index * deltaAngle - fullTurn * 3, 2f).SetEase(Ease.InQuad).OnComplete(() =>
          {

              DOTween.To(
                  value =>
                  {
                      vtAngle.z = value;
                      Wheel1Rect.eulerAngles = vtAngle;
                  },
                 Wheel1Rect.eulerAngles.z, index * deltaAngle - fullTurn * 6, 5f)
                  .SetEase(Ease.OutQuart).OnComplete(() =>
                   {
                       isSpinning = false;
                       // The multiplier is indexMulti + 1, matching the x1 to x3 labels; the
                       // announced amount is Number times it, so 50 with x3 shows 150.
                       MonoService<GameData>.Instance.PlayerInfo.GetReward(listSpinData[index].TypeReward, listSpinData[index].Number, (indexMulti + 1));
                       UIManager.Instance.Announce.StartAnnounce(string.Empty, string.Empty, listSpinData[index].Icon, listSpinData[index].Number * (indexMulti + 1), true);
                   });
          });
    }

    private void SetupUi()
    {
        ColorChange._Saturation = CountDownFree.Done || (CountDownVideo.Done && _isHasVideo) ?
         -1 : 0;
        ChangeStateBtnSpin(BtaSpinAvailable, CountDownFree.Done);
        ChangeStateBtnSpin(BtaVideo, CountDownVideo.Done && _isHasVideo);
    }

    /// <summary>
    /// Adds handlers beside the ShowNotifi ones from Start; on each state change they refresh
    /// saturation and buttons, and they clear a timer text once its countdown is done.
    /// </summary>
    private void SetCountDownFreeAndVideoAction()
    {
        CountDownFree.OnStateChanged += () =>
        {
            ColorChange._Saturation = CheckCanSpin() ? -1 : 0;
            ChangeStateBtnSpin(BtaSpinAvailable, CountDownFree.Done);
            if (CountDownFree.Done)
            {
                _timeFree.text = string.Empty;
            }
        };

        CountDownVideo.OnStateChanged += () =>
        {
            // Video timer text and saturation are only touched while a video is available; the
            // button state is updated either way.
            if (CountDownVideo.Done && _isHasVideo)
            {
                _timeVideo.text = string.Empty;
                ColorChange._Saturation = CheckCanSpin() ? -1 : 0;
            }
            ChangeStateBtnSpin(BtaVideo, CountDownVideo.Done && _isHasVideo);
        };
       
        // Tick handlers write the remaining time into the timer texts; the video one writes
        // nothing while no video is available.
        CountDownVideo.OnTick += CheckVideo;
        CountDownFree.OnTick += OnTickFree;
    }

    private void CheckVideo()
    {
        if (_isHasVideo)
        {
            _timeVideo.text = $"Next video in {CountDownVideo.GetTime()}";
        }
    }

    private void OnTickFree()
    {
        _timeFree.text = $"Next free in {CountDownFree.GetTime()}";
    }

    private void OnCompletedFreeCountDown()
    {
        ChangeStateBtnSpin(BtaSpinAvailable, true);
        ColorChange._Saturation = CheckCanSpin() ? -1 : 0;
    }

    /// <summary>
    /// Caches the new availability, recomputes saturation and clears the video timer; the video
    /// button is only updated when a video is available, so losing the video leaves its state as it
    /// was.
    /// </summary>
    private void OnRewardVideoChanged(AdsEvent.OnRewardVideoChanged changed)
    {
        Debug.Log("Has data from server !!! is has video? " + changed.available);
        _isHasVideo = changed.available;
        ColorChange._Saturation = (CountDownFree.Done || (CountDownVideo.Done && _isHasVideo)) ?
            -1 : 0;
        _timeVideo.text = string.Empty;
        if (_isHasVideo)
        {
            if (CountDownVideo.Done)
            {
                _timeVideo.text = string.Empty;
                ChangeStateBtnSpin(BtaVideo, true);
            }
            else
            {
                ChangeStateBtnSpin(BtaVideo, false);
            }
        }
    }
    public override void ShowPage()
    {
        base.ShowPage();
        // The rank may have changed since Start built the faces.
        InitSpinData();
    }

    /// <summary>
    /// Leaving is refused while the wheels turn, so the page stays until the reward is granted.
    /// </summary>
    public override void HideToBackToPrePage()
    {
        if (isSpinning)
        {
            return;
        }
        base.HideToBackToPrePage();
    }
    /// <summary>
    /// Returns false when no CountDownController exists; otherwise it re-reads both countdowns and
    /// takes either a live Ads query or the cached flag as video availability.
    /// </summary>
    public bool CheckCanSpin()
    {
        if (!MonoService<CountDownController>.Instance)
        {
            return false;
        }
        CountDownVideo = MonoService<CountDownController>.Instance.CountDownVideo;
        CountDownFree = MonoService<CountDownController>.Instance.CountDownFree;
        return CountDownFree.Done || ((Ads.HasRewardVideo() || _isHasVideo) && CountDownVideo.Done);
    }
    public void ShowNotifi()
    {
        // The home page spin badge is shown exactly when CheckCanSpin is true.
        UIManager.Instance.HomePage.NotifiSpin.SetActive(CheckCanSpin());
    }
}
