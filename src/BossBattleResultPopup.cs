using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The end of a boss fight: on a win the boss's gems, gold and boxes and the way to the next boss
/// (while the difficulty has one), on a loss the stages reached; home goes back to the menu.
/// </summary>
public class BossBattleResultPopup : MonoBehaviour
{
    public UnityAction OnNextClick;
    public UnityAction OnHomeClick;

    [SerializeField] private Text _txtMode;
    [SerializeField] private Text _txtStages;
    [SerializeField] private Text _txtGem;
    [SerializeField] private Text _txtGold;
    [SerializeField] private Image _imgGift;
    [SerializeField] private Text _txtGift;
    [SerializeField] private ButtonAnimation _btnNext;
    [SerializeField] private ButtonAnimation _btnHome;

    private void Start()
    {
        _btnNext.onClick.AddListener(() => OnNextClick());
        _btnHome.onClick.AddListener(() => OnHomeClick());
    }

    /// <summary>
    /// stagesCleared counts the stages before this boss, so this boss is stage stagesCleared + 1.
    /// </summary>
    public void ShowWin(BossBattleLoader.BossBattleMode mode, List<int> gifts, int gem, int gold, int totalStages, int stagesCleared)
    {
        _txtMode.text = mode.ToString().ToUpper();
        _txtStages.text = string.Format("{0}/{1}", stagesCleared + 1, totalStages);
        _txtGem.text = "+" + gem;
        _txtGold.text = "+" + gold;
        bool hasGift = gifts != null && gifts.Count > 0;
        _imgGift.gameObject.SetActive(hasGift);
        if (hasGift)
        {
            if (gifts[0] == 1) _imgGift.sprite = DataConfig.Instance.BadBoxSprite;
            else if (gifts[0] == 2) _imgGift.sprite = DataConfig.Instance.NormalBoxSprite;
            else if (gifts[0] == 3) _imgGift.sprite = DataConfig.Instance.GoodBoxSprite;
            _txtGift.text = "x" + gifts.Count;
        }
        else
            _txtGift.text = string.Empty;
        _btnNext.gameObject.SetActive(stagesCleared + 1 < totalStages);
    }

    public void ShowOver(BossBattleLoader.BossBattleMode mode, int totalStages, int stagesCleared)
    {
        _txtMode.text = mode.ToString().ToUpper();
        _txtStages.text = string.Format("{0}/{1}", stagesCleared, totalStages);
        _txtGem.text = string.Empty;
        _txtGold.text = string.Empty;
        _txtGift.text = string.Empty;
        _imgGift.gameObject.SetActive(false);
        _btnNext.gameObject.SetActive(false);
    }
}
