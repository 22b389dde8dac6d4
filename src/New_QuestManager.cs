/*
 * Tracks quest progress for two generations of quest data plus avatar-unlock counters, storing
 * each list as a JSON string in PlayerPrefs. On Awake it loads avatar progress and the newer
 * achievement and mission progress, removes the keys of the older format, and then resets the
 * daily missions when the stored date differs from today. Game code reports events through
 * Progress for the older achievements and five-mission daily set, through AddAchievementProgress
 * and AddMissionProgress for the newer lists, and through AddAvatarProgress. Claims go through
 * GetRewardAchieve, GetRewardMission, AchievementClaim and MissionClaim, each of which saves its
 * list. Progress lists are paired with their data lists by position or by type, so their orders
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class QuestController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one other code reaches.
    /// </summary>
    public static QuestController Instance;

    /// <summary>
    /// Achievement definitions: Infos holds the older tiered entries and Achievement the newer
    /// QuestData entries that AchievementProgress pairs with by index.
    /// </summary>
    public AchievementData AchievementData;
    public MissionData MissionData;


    /// <summary>
    /// The five missions drawn by RandomMission. MissionProgress holds one entry per mission at the
    /// same index, and UpdateUIMission relies on that pairing.
    /// </summary>
    public List<MissionInfo> CurrentMission;
    /// <summary>
    /// One entry per AchievementData.Infos entry, built in data order by Init. UpdateUiAchievement
    /// pairs them by position, while ProgressAchieve and GetRewardAchieve look entries up by Type.
    /// </summary>
    public List<AchiveGameData> AchieveProgress;
    public List<CurrentMission> MissionProgress;
    public List<AvatarProgress> AllAvatarProgress;

    /// <summary>
    /// Entry i tracks AchievementData.Achievement[i]. QuestClaim indexes both lists with the same
    /// id.
    /// </summary>
    public List<QuestProgress> AchievementProgress; //new achievement data
    /// <summary>
    /// Entry i tracks MissionData.Mission[i]. It is reset by ResetMission on each new day.
    /// </summary>
    public List<QuestProgress> NewMissionProgress; //new mission data

    /// <summary>
    /// PlayerPrefs keys for the newer progress lists. They are never deleted by DeleteOldData.
    /// </summary>
    private string _achievementProgressKey = "AchievementProgress";
    private string _missionProgressKey = "MissionProgress";

    /// <summary>
    /// PlayerPrefs keys of the older format. The first three are removed at startup by
    /// DeleteOldData, while the date and avatar keys stay in use.
    /// </summary>
    private string _achievementFile = "CurrentAchievementProgress";
    private string _missionFileProgress = "CurrentMissionProgress";
    private string _missionFile = "CurrentMissionData";
    private string _currentDateMission = "CurrentDateMission";
    private string _unlockAvatarProgress = "CurrentUnlockAvatarProgress";

    /// <summary>
    /// Today's short date string, written by LoadMission and CheckNewDay and saved by SaveMission
    /// next to the mission lists.
    /// </summary>
    private string _currentDate;
    /// <summary>
    /// Badge objects whose child Text shows the number of claimable quests. They are optional, and
    /// the UI updates skip them when they are unassigned.
    /// </summary>
    [SerializeField] private GameObject _noticeMission;
    [SerializeField] private GameObject _noticeAchievement;

    /// <summary>
    /// The order matters: the newer progress must be loaded before CheckNewDay resets it and
    /// records the check-in. The date key CheckNewDay compares is not among the keys DeleteOldData
    /// removes.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        LoadAvatar(); //load save ver1
        LoadNewQuestProgress(); //load save ver2
        DeleteOldData();
        CheckNewDay();
    }

    [ContextMenu("Init ")]
    private void Init()
    {
        // Rebuilds the older achievement list from scratch in data order, so every tier starts at
        // level 0 with no count.
        AchieveProgress = new List<AchiveGameData>();
        for (int i = 0; i < AchievementData.Infos.Count; i++)
        {
            AchieveProgress.Add(new AchiveGameData(AchievementData.Infos[i].Type));
        }

        RandomMission();
    }

    /// <summary>
    /// Counts one event toward the current tier but stops at that tier's NumberNeeded. For example,
    /// with NumberNeeded 3, a count of 2 becomes 3, and later events leave it at 3 until the tier
    /// is claimed. It returns early when every tier has been claimed.
    /// </summary>
    private void ProgressAchieve(TypeQuest typeComplete)
    {
        var achieveGameData = AchieveProgress.Find(s => s.Type == typeComplete);
        var achievementInfo = AchievementData.Infos.Find(s => s.Type == typeComplete);
        if (achieveGameData == null || achievementInfo == null ||
            achieveGameData.Level >= achievementInfo.Infos.Count)
            return;

        achieveGameData.CurrentNumber = achievementInfo.Infos[achieveGameData.Level].NumberNeeded >
                                        achieveGameData.CurrentNumber
            ? achieveGameData.CurrentNumber + 1
            : achieveGameData.CurrentNumber;
        // Once the tier is reached, the badge is refreshed so the claimable count includes it.
        if (achievementInfo.Infos[achieveGameData.Level].NumberNeeded <= achieveGameData.CurrentNumber)
            //show noti have a new achieve
            UpdateUiAchievement();
    }

    /// <summary>
    /// Grants the current tier's reward only when that tier exists and its count has been reached,
    /// then moves to the next tier. CurrentNumber is not reset, so the next tier's NumberNeeded is
    /// compared against the count already reached.
    /// </summary>
    public void GetRewardAchieve(TypeQuest typeGet, Vector2 position)
    {
        var achieveGameData = AchieveProgress.Find(s => s.Type == typeGet);
        var achievementInfo = AchievementData.Infos.Find(s => s.Type == typeGet);
        if (achieveGameData == null || achievementInfo == null)
            return;


        if (achieveGameData.Level >= achievementInfo.Infos.Count ||
            achievementInfo.Infos[achieveGameData.Level].NumberNeeded > achieveGameData.CurrentNumber)
        {
            Debug.Log("Cant get reward");
            return;
        }

        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}",
            achievementInfo.Infos[achieveGameData.Level].RewardGold,
            achievementInfo.Infos[achieveGameData.Level].RewardGem, achievementInfo.Infos[achieveGameData.Level].RewardFuel));
        MonoService<GameData>.Instance.PlayerInfo.GetReward(new CurrencyReward(
            achievementInfo.Infos[achieveGameData.Level].RewardGold,
            achievementInfo.Infos[achieveGameData.Level].RewardGem,
            achievementInfo.Infos[achieveGameData.Level].RewardFuel));
        // The fly-to-counter effect shows one currency only: the first non-zero of gold, gem and
        // fuel. For example, gold 0, gem 5 and fuel 10 gives amount 5 with the Gem icon. When all
        // three are 0, it shows fuel with 0.
        var iconAmount = achievementInfo.Infos[achieveGameData.Level].RewardGold != 0
            ? achievementInfo.Infos[achieveGameData.Level].RewardGold
            : achievementInfo.Infos[achieveGameData.Level].RewardGem != 0
                ? achievementInfo.Infos[achieveGameData.Level].RewardGem
                : achievementInfo.Infos[achieveGameData.Level].RewardFuel;
        var iconReward = achievementInfo.Infos[achieveGameData.Level].RewardGold != 0
            ? TypeReward.Gold
            : achievementInfo.Infos[achieveGameData.Level].RewardGem != 0
                ? TypeReward.Gem
                : TypeReward.Fuel;
        EffectCurrency.Instance.IconFlow(position, iconAmount, iconReward);
        // The level advances only after the reward is paid, and the save follows so a restart does
        // not offer the same tier again.
        achieveGameData.Level++;
        SaveAchievement();
        UpdateUiAchievement();
    }

    [ContextMenu("Create")]
    public void RandomMission()
    {
        List<int> index = new List<int>();
        List<int> indexNeedChoice = new List<int>();
        for (int i = 0; i < MissionData.Infos.Count; i++)
        {
            index.Add(i);
        }

        for (int i = 0; i < 5; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so indexChoice is always a
            // valid position in the shrinking candidate list.
            int indexChoice = Random.Range(0, index.Count);
            indexNeedChoice.Add(index[indexChoice]);
            index.RemoveAt(indexChoice);
        }

        indexNeedChoice = indexNeedChoice.OrderBy(s => s).ToList();
        CurrentMission = new List<MissionInfo>();
        for (int i = 0; i < indexNeedChoice.Count; i++)
        {
            CurrentMission.Add(MissionData.Infos[indexNeedChoice[i]]);
        }

        MissionProgress = new List<CurrentMission>();
        for (int i = 0; i < CurrentMission.Count; i++)
        {
            MissionProgress.Add(new CurrentMission(CurrentMission[i].Type));
        }

        UpdateUIMission();
    }

    /// <summary>
    /// Increments every daily mission of this type, with no cap at NumberNeeded. The data check
    /// only confirms that some mission of the type exists in MissionData.
    /// </summary>
    private void ProgressMission(TypeQuest typeComplete)
    {
        var missionInfos = MissionProgress.FindAll(s => s.Type == typeComplete);
        var missionInfoDatas = MissionData.Infos.FindAll(s => s.Type == typeComplete);
        if (missionInfoDatas.Count == 0 || missionInfos.Count == 0)
            return;
        for (int i = 0; i < missionInfos.Count; i++)
        {
            missionInfos[i].Current++;
        }

        UpdateUIMission();
    }

    /// <summary>
    /// Claims by type, using the first progress entry of that type and the first data entry of that
    /// type for NumberNeeded and the reward, so only the first matching mission is handled when
    /// several share a type.
    /// </summary>
    public void GetRewardMission(TypeQuest typeGet, Vector2 position)
    {
        var missionProgress = MissionProgress.Find(s => s.Type == typeGet);
        var missionInfoData = MissionData.Infos.Find(s => s.Type == typeGet);
        if (missionProgress == null || missionInfoData == null || missionProgress.WasGet)
            return;

        if (missionInfoData.NumberNeeded > missionProgress.Current)
        {
            Debug.Log("Cant get reward");
            return;
        }

        // Marked before the reward is granted, as the claim by index does, so it pays once.
        missionProgress.WasGet = true;
        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}", missionInfoData.RewardGold,
            missionInfoData.RewardGem, missionInfoData.RewardFuel));
        MonoService<GameData>.Instance.PlayerInfo.GetReward(new CurrencyReward(missionInfoData.RewardGold,
            missionInfoData.RewardGem, missionInfoData.RewardFuel));
        var iconAmount = missionInfoData.RewardGold != 0
            ? missionInfoData.RewardGold
            : missionInfoData.RewardGem != 0
                ? missionInfoData.RewardGem
                : missionInfoData.RewardFuel;
        var iconReward = missionInfoData.RewardGold != 0
            ? TypeReward.Gold
            : missionInfoData.RewardGem != 0
                ? TypeReward.Gem
                : TypeReward.Fuel;
        EffectCurrency.Instance.IconFlow(position, iconAmount, iconReward);
        SaveMission();
        UpdateUIMission();
    }

    /// <summary>
    /// Claims the daily mission at a list position, as the mission list UI would pass it. The
    /// reward data is still found by type, so it is the first MissionData entry with that type. An
    /// out-of-range index returns without effect.
    /// </summary>
    public void GetRewardMission(int index, Vector2 position)
    {
        if (MissionProgress.Count <= index || index < 0)
            return;
        var missionProgress = MissionProgress[index];
        var missionInfoData = MissionData.Infos.Find(s => s.Type == missionProgress.Type);
        if (missionProgress == null || missionInfoData == null)
            return;

        if (MissionProgress[index].WasGet)
            return;

        if (missionInfoData.NumberNeeded > missionProgress.Current)
        {
            Debug.Log("Cant get reward from mission");
            return;
        }

        MissionProgress[index].WasGet = true;
        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}", missionInfoData.RewardGold,
            missionInfoData.RewardGem, missionInfoData.RewardFuel));
        MonoService<GameData>.Instance.PlayerInfo.GetReward(new CurrencyReward(missionInfoData.RewardGold,
            missionInfoData.RewardGem, missionInfoData.RewardFuel));
        var iconAmount = missionInfoData.RewardGold != 0
            ? missionInfoData.RewardGold
            : missionInfoData.RewardGem != 0
                ? missionInfoData.RewardGem
                : missionInfoData.RewardFuel;
        var iconReward = missionInfoData.RewardGold != 0
            ? TypeReward.Gold
            : missionInfoData.RewardGem != 0
                ? TypeReward.Gem
                : TypeReward.Fuel;
        EffectCurrency.Instance.IconFlow(position, iconAmount, iconReward);
        SaveMission();
        UpdateUIMission();
    }

    /// <summary>
    /// The single entry point for older-format events, feeding both achievements and daily missions
    /// from one call.
    /// </summary>
    public void Progress(TypeQuest typeQuest)
    {
        ProgressAchieve(typeQuest);
        ProgressMission(typeQuest);
    }

    [ContextMenu("Save data")]
    public void SaveData()
    {
        SaveAchievement();
        SaveMission();
    }

    private void SaveAchievement()
    {
        // The whole list is rewritten on every save, because each key holds one JSON string.
        PlayerPrefs.SetString(_achievementFile, JsonHelper.ToJson(AchieveProgress));
    }

    /// <summary>
    /// The date is saved together with the missions so that LoadMission can tell on a later load
    /// whether they belong to today.
    /// </summary>
    private void SaveMission()
    {
        PlayerPrefs.SetString(_missionFileProgress, JsonHelper.ToJson(MissionProgress));
        PlayerPrefs.SetString(_missionFile, JsonHelper.ToJson(CurrentMission));
        PlayerPrefs.SetString(_currentDateMission, _currentDate);
    }

    [ContextMenu("Load Data")]
    public void LoadData()
    {
        LoadMission();
        LoadAchievement();
        UpdateUIMission();
        UpdateUiAchievement();

        //load new quest progress
        LoadAvatar(); //load avatar mission progress
        LoadNewQuestProgress(); //load new achievement and mission progress
    }

    private void LoadAchievement()
    {
        AchieveProgress =
            JsonHelper.FromJson<AchiveGameData>(PlayerPrefs.GetString(_achievementFile, string.Empty));
    }

    /// <summary>
    /// Keeps the saved missions only when the saved date string equals today's. Any other value,
    /// including no saved date, draws a new set and saves it at once. ToShortDateString follows the
    /// current culture, so the stored string uses the same format as the comparison.
    /// </summary>
    private void LoadMission()
    {
        var savedDate = PlayerPrefs.GetString(_currentDateMission);
        _currentDate = DateTime.Now.ToShortDateString();
        if (savedDate == _currentDate)
        {
            MissionProgress =
                JsonHelper.FromJson<CurrentMission>(PlayerPrefs.GetString(_missionFileProgress, string.Empty));
            CurrentMission = JsonHelper.FromJson<MissionInfo>(PlayerPrefs.GetString(_missionFile, string.Empty));
        }
        else
        {
            RandomMission();
            SaveMission();
        }
    }


    /// <summary>
    /// Counts missions that are reached but unclaimed, reading MissionProgress[i] alongside
    /// CurrentMission[i], so both lists must have the same length. For example, counts 3 and 5
    /// against needs 3 and 4, with the first one already claimed, give 1.
    /// </summary>
    private void UpdateUIMission()
    {
        var countCanRewardQuest = 0;
        for (int i = 0; i < CurrentMission.Count; i++)
        {
            if (!MissionProgress[i].WasGet &&
                MissionProgress[i].Current >= CurrentMission[i].NumberNeeded)
                countCanRewardQuest++;
        }


        if (_noticeMission)
        {
            if (countCanRewardQuest != 0)
            {
                _noticeMission.gameObject.SetActive(true);
                _noticeMission.GetComponentInChildren<Text>().text = countCanRewardQuest.ToString();
            }
            else
                _noticeMission.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pairs AchieveProgress[i] with AchievementData.Infos[i] by position, skipping progress
    /// entries beyond the data and achievements whose tiers are all claimed.
    /// </summary>
    private void UpdateUiAchievement()
    {
        var countCanRewardMission = 0;
        for (int i = 0; i < AchieveProgress.Count; i++)
        {
            if (i < AchievementData.Infos.Count)
            {
                if (AchievementData.Infos[i].Infos.Count > AchieveProgress[i].Level &&
                    AchieveProgress[i].CurrentNumber >=
                    AchievementData.Infos[i].Infos[AchieveProgress[i].Level].NumberNeeded)
                    countCanRewardMission++;
            }
        }

        if (_noticeAchievement)
        {
            if (countCanRewardMission != 0)
            {
                _noticeAchievement.gameObject.SetActive(true);
                _noticeAchievement.GetComponentInChildren<Text>().text = countCanRewardMission.ToString();
            }
            else
                _noticeAchievement.gameObject.SetActive(false);
        }
    }

    [ContextMenu("Test Play game")]
    public void TestPlayGame()
    {
        for (int i = 0; i < 10; i++)
        {
            Progress(TypeQuest.PlayGame);
        }
    }

    [ContextMenu("TestGetItemMission ")]
    public void TestGetItemMission()
    {
        GetRewardMission(TypeQuest.PlayGame, Vector2.zero);
    }

    [ContextMenu("Test use item")]
    public void TestUseItem()
    {
        Progress(TypeQuest.UseItem);
    }

    [ContextMenu("save avatar")]
    public void SaveAvatar()
    {
        PlayerPrefs.SetString(_unlockAvatarProgress, JsonHelper.ToJson(AllAvatarProgress));
    }

    /// <summary>
    /// An empty saved string means no avatar progress exists yet, so it is built from the avatar
    /// data. Otherwise the saved list is extended with any avatars added since it was saved.
    /// </summary>
    private void LoadAvatar()
    {
        var file = PlayerPrefs.GetString(_unlockAvatarProgress);
        if (file != string.Empty)
        {
            AllAvatarProgress =
                JsonHelper.FromJson<AvatarProgress>(PlayerPrefs.GetString(_unlockAvatarProgress));
            CheckAddMoreProgress();
        }
        else
        {
            CreateAvatarProgress();
            SaveAvatar();
        }
    }

    /// <summary>
    /// The list has just been created, so the count check always passes. DefeatBoss starts from the
    /// player's current level and DefeatHalloweenBoss from the best Halloween wave, while other
    /// types start at 0.
    /// </summary>
    private void CreateAvatarProgress()
    {
        AllAvatarProgress = new List<AvatarProgress>();

        if (AllAvatarProgress.Count == 0)
        {
            List<AvatarInfor> lstAvatar = MonoService<GameData>.Instance.AvatarData.AvatarInfor;
            for (int i = 0; i < lstAvatar.Count; i++)
            {
                var avatar = new AvatarProgress();
                avatar.Type = lstAvatar[i].Type;
                if (avatar.Type == AvatarMissionType.DefeatBoss)
                {
                    avatar.Number = MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
                }
                else if (avatar.Type == AvatarMissionType.DefeatHalloweenBoss)
                {
                    avatar.Number = MonoService<GameData>.Instance.PlayerInfo.halloweenBestWave;
                }

                AllAvatarProgress.Add(avatar);
            }
        }

        SaveAvatar();
    }

    /// <summary>
    /// Assumes new avatars are appended at the end of AvatarInfor, so each missing entry takes its
    /// type from the tail. For example, 8 avatars and 6 saved entries give countMore 2, which adds
    /// the types at positions 6 and 7. It saves only when something was added.
    /// </summary>
    private void CheckAddMoreProgress()
    {
        var lstAvatar = MonoService<GameData>.Instance.AvatarData.AvatarInfor;
        var playerInfo = MonoService<GameData>.Instance.PlayerInfo;
        if (lstAvatar.Count > AllAvatarProgress.Count)
        {
            var countMore = lstAvatar.Count - AllAvatarProgress.Count;
            for (int i = 0; i < countMore; i++)
            {
                var avatar = new AvatarProgress();
                avatar.Type = lstAvatar[lstAvatar.Count - countMore + i].Type;
                switch (avatar.Type)
                {
                    // Seeds new entries from state the player already has, so an avatar added
                    // later does not start from 0 for achievements already earned.
                    case AvatarMissionType.DefeatBoss:
                        avatar.Number = playerInfo.CurrentLevel;
                        break;
                    case AvatarMissionType.BoughtVip:
                        avatar.Number = playerInfo.PlayerProfile.IsVip ? 1 : 0;
                        break;
                    default:
                        break;
                }

                AllAvatarProgress.Add(avatar);
            }

            SaveAvatar();
        }
    }

    /// <summary>
    /// With isAdd, number is added to every entry of the type. Otherwise every such entry is set to
    /// number, which can lower it. The list is saved on each call.
    /// </summary>
    public void AddAvatarProgress(AvatarMissionType type, int number = 1, bool isAdd = true)
    {
        if (isAdd)
        {
            AllAvatarProgress.FindAll(item => item.Type == type).ForEach(item => { item.Number += number; });
        }
        else
        {
            AllAvatarProgress.FindAll(item => item.Type == type).ForEach(item => { item.Number = number; });
        }

        SaveAvatar();
    }

    #region NEW ACHIEVEMENT QUESTION

    private void SaveAchievementProgress()
    {
        PlayerPrefs.SetString(_achievementProgressKey, JsonHelper.ToJson(AchievementProgress));
    }

    private void SaveMissionProgress()
    {
        PlayerPrefs.SetString(_missionProgressKey, JsonHelper.ToJson(NewMissionProgress));
    }

    /// <summary>
    /// A non-empty saved string is deserialized, with an empty list as the fallback. With nothing
    /// saved, progress is built from the data. Achievements are seeded from the player's current
    /// state, while missions are passed isUseCurData false and keep the default Num.
    /// </summary>
    private void LoadNewQuestProgress()
    {
        var file = PlayerPrefs.GetString(_achievementProgressKey);

        if (file != string.Empty)
        {
            AchievementProgress = JsonHelper.FromJson<QuestProgress>(file);
            if (AchievementProgress == null)
            {
                AchievementProgress = new List<QuestProgress>();
            }
        }
        else
            CheckCreateNewProgress(AchievementProgress, AchievementData.Achievement, SaveAchievementProgress);

        file = PlayerPrefs.GetString(_missionProgressKey);
        if (file != string.Empty)
        {
            NewMissionProgress = JsonHelper.FromJson<QuestProgress>(file);
            if (NewMissionProgress == null)
            {
                NewMissionProgress = new List<QuestProgress>();
            }
        }
        else
            CheckCreateNewProgress(NewMissionProgress, MissionData.Mission, SaveMissionProgress, false);
    }

    /// <summary>
    /// Appends one progress entry for each data entry beyond the current count, so progress entry i
    /// keeps matching data entry i. For example, 10 data entries and 7 progress entries give
    /// addCount 3, covering data positions 7, 8 and 9. save runs only when entries were added.
    /// </summary>
    private void CheckCreateNewProgress(List<QuestProgress> lsProgress, List<QuestData> lsData, Action save,
        bool isUseCurData = true)
    {
        if (lsProgress == null)
            lsProgress = new List<QuestProgress>();
        if (lsData.Count > lsProgress.Count)
        {
            var curAircraft = MonoService<GameData>.Instance.CurrentAircraftData;
            var inventory = MonoService<GameData>.Instance.Inventory;
            var playerInfor = MonoService<GameData>.Instance.PlayerInfo;
            var cardData = MonoService<GameData>.Instance.CardData;
            var addCount = lsData.Count - lsProgress.Count;
            for (int i = 0; i < addCount; i++)
            {
                var lsLvl = new List<int>();
                QuestProgress newProgress = new QuestProgress();
                newProgress.Type = lsData[lsData.Count - addCount + i].Type;
                newProgress.ExtendId = lsData[lsData.Count - addCount + i].ExtendId;
                newProgress.IsAddByLvl = lsData[lsData.Count - addCount + i].IsAddByLvl;
                if (isUseCurData)
                {
                    switch (newProgress.Type)
                    {
                        case QuestType.CountShip:
                            // Only ships with a level of 0 or more are counted. Drones below are
                            // filtered the same way.
                            newProgress.Num = curAircraft.Ships.FindAll(a => a.Level >= 0).Count;
                            break;
                        case QuestType.CountDrone:
                            newProgress.Num = curAircraft.Drones.FindAll(a => a.Level >= 0).Count;
                            break;
                        case QuestType.UpgradeShip:
                            curAircraft.Ships.FindAll(a => a.Level >= 0).ForEach(a => lsLvl.Add(a.Level));
                            newProgress.Num = FindMax(lsLvl);
                            break;
                        case QuestType.UpgradeDrone:
                            curAircraft.Drones.FindAll(a => a.Level >= 0).ForEach(a => lsLvl.Add(a.Level));
                            newProgress.Num = FindMax(lsLvl);
                            break;
                        // An ExtendId below 0 counts every card. Otherwise it counts cards whose
                        // star value equals ExtendId + 1, so ExtendId 0 means star 1. The equipped
                        // card, held outside the inventory, adds 1 when it matches; an Index of -1
                        // or lower means none is equipped.
                        case QuestType.CountCard:
                            if (newProgress.ExtendId < 0)
                            {
                                newProgress.Num = inventory.Cards.Count + (playerInfor.Card.Index != -1 ? 1 : 0);
                            }
                            else
                            {
                                var cardCount = inventory.Cards.FindAll(card =>
                                        (int) cardData.GetInfo(card.Index, 0).Star == (newProgress.ExtendId + 1))
                                    .Count;
                                var curAircraftCard =
                                    playerInfor.Card.Index < 0 ? 0
                                    : (int) cardData.GetInfo(playerInfor.Card.Index, 0).Star ==
                                      (newProgress.ExtendId + 1)
                                        ? 1
                                        : 0;
                                newProgress.Num = cardCount + curAircraftCard;
                            }

                            break;
                        // Same split as CountCard, but only cards at level 9 count, including the
                        // equipped one.
                        case QuestType.CountCardLvl:
                            if (newProgress.ExtendId < 0)
                            {
                                newProgress.Num = inventory.Cards.FindAll(card => card.Level == 9).Count +
                                                  (playerInfor.Card.Index != -1 && playerInfor.Card.Level == 9 ? 1 : 0);
                            }
                            else
                            {
                                var cardCount = inventory.Cards.FindAll(card =>
                                        (int) cardData.GetInfo(card.Index, 0).Star == newProgress.ExtendId + 1)
                                    .FindAll(card => card.Level == 9)
                                    .Count;
                                var curAircraftCard = playerInfor.Card.Index >= 0
                                    ? (int) cardData.GetInfo(playerInfor.Card.Index, 0).Star ==
                                      (newProgress.ExtendId + 1) && playerInfor.Card.Level == 9
                                        ? 1
                                        : 0
                                    : 0;
                                newProgress.Num = cardCount + curAircraftCard;
                            }

                            break;
                        // Num becomes the highest card level plus one across the chosen cards. For
                        // example, levels 2 and 4 give 5, and no cards give 0 through FindMax.
                        case QuestType.UpgradeCard:
                            if (newProgress.ExtendId < 0)
                            {
                                inventory.Cards.ForEach(card => lsLvl.Add(card.Level + 1));
                            }
                            else
                            {
                                inventory.Cards.FindAll(card =>
                                        (int) cardData.GetInfo(card.Index, 0).Star ==
                                        (newProgress.ExtendId + 1)).ForEach(card => lsLvl.Add(card.Level + 1));
                            }

                            newProgress.Num = FindMax(lsLvl);
                            break;
                        case QuestType.EndlessRound:
                            newProgress.Num = playerInfor.PLayerEndlessInfor.BestWave;
                            break;
                        // Rank is a yes/no condition here: 1 when any rank above 0 is held,
                        // otherwise 0. Types without a case keep Num at its default.
                        case QuestType.EndlessRank:
                            newProgress.Num = playerInfor.PLayerEndlessInfor.CurRank > 0 ? 1 : 0;
                            break;
                    }
                }

                lsProgress.Add(newProgress);
            }

            save();
        }
    }

    /// <summary>
    /// Returns the largest value, or 0 for an empty list. For example, [2, 5, 3] gives 5.
    /// </summary>
    private int FindMax(List<int> ls)
    {
        if (ls.Count > 0)
        {
            var valMax = ls[0];
            for (int i = 1; i < ls.Count; i++)
            {
                if (ls[i] > valMax)
                    valMax = ls[i];
            }

            return valMax;
        }

        return 0;
    }

    /// <summary>
    /// Finished entries are never changed. With extendId below 0, every unfinished entry of the
    /// type is updated whatever its own ExtendId. Otherwise only the first unfinished entry with
    /// that type and extendId is updated. isAdd false keeps the larger of Num and addNum: Num 3
    /// with addNum 5 becomes 5, while Num 7 stays 7.
    /// </summary>
    private void AddQuestProgress(List<QuestProgress> lsProgress, QuestType type, int extendId = -1, int addNum = 1,
        bool isAdd = true)
    {
        if (extendId < 0)
        {
            var lsAdd = lsProgress.FindAll(a => a.Type == type).FindAll(a => !a.IsDone);
            if (isAdd)
            {
                lsAdd.ForEach(a => a.Num += addNum);
            }
            else
            {
                lsAdd.ForEach(a =>
                {
                    if (a.Num < addNum)
                        a.Num = addNum;
                });
            }
        }
        else
        {
            var add = lsProgress.Find(item => !item.IsDone && item.Type == type && item.ExtendId == extendId);
            if (add != null)
            {
                if (isAdd)
                {
                    add.Num += addNum;
                }
                else
                {
                    if (add.Num < addNum)
                        add.Num = addNum;
                }
            }
        }
    }

    /// <summary>
    /// Every report is written to PlayerPrefs at once. The mission variant below does the same.
    /// </summary>
    public void AddAchievementProgress(QuestType type, int extendId = -1, int addNum = 1, bool isAdd = true)
    {
        AddQuestProgress(AchievementProgress, type, extendId, addNum, isAdd);
        SaveAchievementProgress();
    }

    public void AddMissionProgress(QuestType type, int extendId = -1, int addNum = 1, bool isAdd = true)
    {
        AddQuestProgress(NewMissionProgress, type, extendId, addNum, isAdd);
        SaveMissionProgress();
    }

    /// <summary>
    /// id indexes both lists, so the progress and data orders must match. Each claim raises Lvl by
    /// one, and the entry is marked done once Lvl reaches the data's Lvl; with a data Lvl of 3, the
    /// third claim sets IsDone.
    /// </summary>
    private void QuestClaim(List<QuestProgress> lsProgress, List<QuestData> lsData, int id)
    {
        lsProgress[id].Lvl++;
        if (lsProgress[id].Lvl >= lsData[id].Lvl)
        {
            lsProgress[id].IsDone = true;
        }

        // Entries counted per level restart at 0 after each claim. For EndlessRank the target is
        // the current rank minus 1, so with rank 3 a claim that leaves Lvl at 2 sets Num to 1. For
        // other types the target stays 0, so Num is raised only when Lvl is 0 after the increment.
        if (lsProgress[id].IsAddByLvl)
        {
            lsProgress[id].Num = 0;
            var lvl = 0;
            if (lsProgress[id].Type == QuestType.EndlessRank)
            {
                lvl = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank - 1;
            }

            if (lsProgress[id].Lvl == lvl)
            {
                lsProgress[id].Num++;
            }
        }
    }

    public void AchievementClaim(int id)
    {
        QuestClaim(AchievementProgress, AchievementData.Achievement, id);
        SaveAchievementProgress();
    }

    public void MissionClaim(int id)
    {
        QuestClaim(NewMissionProgress, MissionData.Mission, id);
        SaveMissionProgress();
    }

    /// <summary>
    /// Clears every newer mission back to level 0, not done and no progress, then saves even when
    /// the list is null.
    /// </summary>
    public void ResetMission()
    {
        if (NewMissionProgress != null)
        {
            NewMissionProgress.ForEach((mission) =>
            {
                mission.Num = 0;
                mission.IsDone = false;
                mission.Lvl = 0;
            });
        }

        SaveMissionProgress();
    }

    /// <summary>
    /// Removes a key only when it holds a non-empty string.
    /// </summary>
    private void DeleteOldData(string deletedKey)
    {
        if (PlayerPrefs.GetString(deletedKey) != String.Empty)
        {
            PlayerPrefs.DeleteKey(deletedKey);
        }
    }

    /// <summary>
    /// Removes the three keys of the older achievement and mission format.
    /// </summary>
    private void DeleteOldData()
    {
        DeleteOldData(_achievementFile);
        DeleteOldData(_missionFileProgress);
        DeleteOldData(_missionFile);
    }

    /// <summary>
    /// Runs once per calendar day change. After ResetMission has cleared IsDone and Num, the
    /// raise-to-1 check-in reaches every check-in mission, and the new date is stored so a later
    /// start on the same day skips the reset.
    /// </summary>
    private void CheckNewDay()
    {
        var date = PlayerPrefs.GetString(_currentDateMission);
        var curDate = DateTime.Today.ToShortDateString();
        if (date != curDate)
        {
            ResetMission();
            AddMissionProgress(QuestType.Checkin, -1, 1, false);
            PlayerPrefs.SetString(_currentDateMission, curDate);
        }
        // The date the key now holds, which SaveMission stamps again until LoadMission reads it.
        _currentDate = curDate;
    }

    #endregion
}

/// <summary>
/// Saved as a list by SaveAvatar through JsonHelper. Number is either a running count or a value
/// set directly, such as the boss level or a VIP flag of 1 or 0.
/// </summary>
[Serializable]
public class AvatarProgress
{
    public AvatarMissionType Type;
    public int Number = 0;
}
