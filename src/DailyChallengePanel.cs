/*
 * One daily challenge entry, indexed by _id into both the saved daily list and the challenge
 * config. On Start it decides playability by comparing the player's next level with the challenge
 * level and styles the play button to match. It then fills the name and reward, wiring the play
 * click only when playable. A completed entry hides the play set, moves its icon to x = 0 and
 * shows a completion mark. Playing selects the challenge level in the game state and passes the
 * matching level item to the start page's item page.
 */
using Sydelio;
using Sydelio.Common;
using Sydelio.UIComponent;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengePanel : MonoBehaviour
{
    [SerializeField] private int _id;
    [SerializeField] private LevelItemUI _lvl;
    [SerializeField] private bool _canPlay;

    [Header("Icon")]
    [SerializeField] private Transform _icon;
    [SerializeField] private Text _txtName;
    [SerializeField] private GameObject _conpleteIcon;


    [Header("Play")]
    [SerializeField] private GameObject _playSet;
    [SerializeField] private Text _txtRewardNum;
    [SerializeField] private ButtonAnimation _btnPlay;

    [ContextMenu("Init")]
    private void Init()
    {
        _icon = transform.Find("ChallengeIcon").transform;
        _txtName = _icon.transform.Find("txtName").GetComponent<Text>();
        _conpleteIcon = _icon.transform.Find("CompleteIcon").gameObject;

        _txtRewardNum = transform.Find("PlaySet/RewardIcon/Text").GetComponent<Text>();
        _btnPlay = transform.Find("PlaySet/btnPlay").GetComponent<ButtonAnimation>();
        _playSet = transform.Find("PlaySet").gameObject;
    }


    void Start()
    {
        // CheckCanPlay must run before SetInfor, which reads _canPlay to decide whether to attach
        // the click listener.
        CheckCanPlay();
        SetInfor();
    }
    private void SetInfor()
    {
        DailyChallengeInfor infor = MonoService<GameData>.Instance.DailyChallengeSaver.DailyInfor[_id];

        _txtName.text = $"Level {infor.Lvl}";

        if (infor.IsDone)
        {
            _playSet.SetActive(false);
            _icon.transform.localPosition = new Vector2(0, _icon.transform.localPosition.y);
            _txtName.gameObject.SetActive(false);
            _conpleteIcon.SetActive(true);
        }
        else
        {
            _conpleteIcon.SetActive(false);
            _txtRewardNum.text = MonoService<GameData>.Instance.DailyChallengeData.LsChallenge[_id].Reward.ToString();
            if (_canPlay)
            {
                _btnPlay.onClick.AddListener(OnPlayClick);
            }
        }
    }
    private void OnPlayClick()
    {
        if (UIManager.IsLockClick) return;
        Service<GamePlayState>.Instance.IsTry = false;
        // Lvl is used 1-based while CurrentLevelSelect indexes the Levels list, so challenge level
        // 5 selects index 4.
        Service<GamePlayState>.Instance.CurrentLevelSelect = MonoService<GameData>.Instance.DailyChallengeSaver.DailyInfor[_id].Lvl - 1;
        _lvl = UIManager.Instance.SelectLevelPage.Levels[Service<GamePlayState>.Instance.CurrentLevelSelect];
        UIManager.Instance.StartPage.ItemPage.LevelItemClicked(_lvl);
    }

    private void CheckCanPlay()
    {

        // The +1 makes CurrentLevel 4 compare as 5, so challenges up to level 5 are playable and a
        // level 6 challenge gets the gray style.
        int playerCurrLevel = MonoService<GameData>.Instance.PlayerInfo.CurrentLevel + 1;

        int challengeLevel = MonoService<GameData>.Instance.DailyChallengeSaver.DailyInfor[_id].Lvl;

        DataConfig dataConfig = DataConfig.Instance;

        if (playerCurrLevel >= challengeLevel)
        {
            _btnPlay.GetComponent<Image>().sprite = dataConfig.BtnActiveBlue;
            _btnPlay.GetComponentInChildren<Text>().color = dataConfig.BlueTxtColor;
            _canPlay = true;
        }
        else
        {
            _btnPlay.GetComponent<Image>().sprite = dataConfig.BtnDeactiveGray;
            _btnPlay.GetComponentInChildren<Text>().color = dataConfig.ColorLevelCantPlay;
            _canPlay = false;
        }
    }
}
