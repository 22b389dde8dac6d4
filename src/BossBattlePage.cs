using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss battle's page: the difficulties side by side (SlideBossBattleController), each a list
/// of its bosses (ScrollLevelBossBattleController) with the cleared ones dimmed, the next one lit
/// and the later ones dark. Tapping the lit boss goes to the start page to fight it.
/// </summary>
public class BossBattlePage : PageBase
{
    [SerializeField] private GameObject _bossItemPrefab;

    private readonly List<ScrollLevelBossBattleController> _lists = new List<ScrollLevelBossBattleController>();

    public BossBattleData BossBattleData
    {
        get { return BossBattleLoader.BossBattleData; }
    }

    /// <summary>
    /// The bosses go into the lists before the slide lays them out.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The lists in the order the scene lays them out: easy, medium, hard.
        _lists.AddRange(GetComponentsInChildren<ScrollLevelBossBattleController>(true));
        for (int i = 0; i < _lists.Count; i++)
        {
            var mode = (BossBattleLoader.BossBattleMode)i;
            SpawnBosses(_lists[i], mode);
            _lists[i].SetBossesKey(BossBattleLoader.GetBossesKey(mode));
        }
    }

    /// <summary>
    /// The lists measure themselves once the slide has handed them its icons and focus mark.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < _lists.Count; i++)
        {
            var mode = (BossBattleLoader.BossBattleMode)i;
            _lists[i].BeforeSpawnElement(mode, BossBattleLoader.GetBossesKey(mode).Count);
        }
    }

    /// <summary>
    /// The last stage is the first child, so stage 1 sits at the bottom of the list.
    /// </summary>
    private void SpawnBosses(ScrollLevelBossBattleController list, BossBattleLoader.BossBattleMode mode)
    {
        var bossesKey = BossBattleLoader.GetBossesKey(mode);
        for (int stage = bossesKey.Count - 1; stage >= 0; stage--)
        {
            var item = Instantiate(_bossItemPrefab, list.transform);
            item.name = "Stage " + (stage + 1);
            var look = new GameObject("Boss" + bossesKey[stage]);
            look.AddComponent<SkeletonGraphic>();
            look.transform.SetParent(item.transform.Find("BossRender/SkeletonAnimation"), false);
            int index = stage;
            item.GetComponent<Button>().onClick.AddListener(() => BossClicked(mode, index));
        }
    }

    /// <summary>
    /// Only the next stage of a difficulty can be fought: cleared and locked ones stay as they are.
    /// </summary>
    public void BossClicked(BossBattleLoader.BossBattleMode mode, int stage)
    {
        if (UIManager.IsLockClick)
            return;
        if (stage != BossBattleLoader.GetLevelUnlockedUI(mode, BossBattleLoader.GetBossesKey(mode).Count))
        {
            Debug.Log("Boss battle: stage " + (stage + 1) + " of " + mode + " can't be played");
            return;
        }
        SoundController.Instance.RunClickSound();
        BossBattleLoader.SetMode(mode);
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Boss;
        HideToNextToNewPage();
        GameController.Instance.StartGame(-2, -2, -2);
    }

    /// <summary>
    /// The start page's play: a new run of the chosen difficulty, from the first stage not cleared.
    /// </summary>
    public void PlayGameAction()
    {
        BossBattleLoader.IsOverMode = false;
        BossBattlePlayInfo.PlayTime = 0;
    }
}
