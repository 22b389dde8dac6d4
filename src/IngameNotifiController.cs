/*
 * Shows and hides notification badge objects looked up by name, and records which storage rewards
 * should be flagged. OnEnable moves reward notices queued in GamePlayState into that record and
 * clears the queue. Start turns the black-market badge on now, or when the market reset countdown
 * ends. Other screens call the public methods to set badges and to ask whether an item is flagged.
 */
using System.Collections.Generic;
using UnityEngine;

public class IngameNotifiController : MonoBehaviour
{
    List<NotifiStorageInfor> _lsStorageInfor = new List<NotifiStorageInfor>();

    private static IngameNotifiController instance;
    /// <summary>
    /// Returns the cached instance, or searches the scene when none is cached, and Awake also
    /// caches this object. The setter does nothing.
    /// </summary>
    public static IngameNotifiController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<IngameNotifiController>();
                return instance;
            }
            else
            {
                return instance;
            }
        }

        private set
        {
        }
    }

    [SerializeField] GameObject[] _allNotifi;

    Dictionary<string, GameObject> _dicNotifi;

    void Awake()
    {
        instance = this;
        SetDic();
    }

    void OnEnable()
    {
        if (gameObject.activeInHierarchy)
        {
            Sydelio.GamePlayState gameState = Sydelio.Common.Service<Sydelio.GamePlayState>.Instance;
            if (gameState.CheckNotifiReward())
            {
                for (int i = 0; i < gameState.notifiItemDatas.Count; i++)
                {
                    var infor = gameState.notifiItemDatas[i];
                    SetActiveNotifiStorage(infor.typeReward, infor.id);
                }
                gameState.ClearNotifiItemData();
            }
        }

    }

    void Start()
    {
        CheckNotifiBlackMarket();
    }

    /// <summary>
    /// Objects are keyed by their GameObject name, so the names in _allNotifi must be unique or Add
    /// throws.
    /// </summary>
    void SetDic()
    {
        _dicNotifi = new Dictionary<string, GameObject>();
        for (int i = 0; i < _allNotifi.Length; i++)
        {
            _dicNotifi.Add(_allNotifi[i].name, _allNotifi[i]);
        }
    }

    public void SetActiveNotifi(NotifiKey key, bool isActive)
    {
        // The object named Notifi plus the enum name is looked up, so NotifiKey.Storage finds
        // NotifiStorage. A name with no match throws KeyNotFoundException.
        _dicNotifi[string.Format("Notifi{0}", key)].SetActive(isActive);
    }

    void CheckNotifiBlackMarket()
    {
        var countDown = Sydelio.Common.MonoService<CountDownController>.Instance.CountDownResetMarket;
        if (countDown.Done)
        {
            SetActiveNotifi(NotifiKey.BlackMarket, true);
        }
        countDown.OnComplete += () =>
        {
            SetActiveNotifi(NotifiKey.BlackMarket, true);
        };
    }

    public void SetActiveNotifiStorage(AllRewardType changedType, int id)
    {
        SetActiveNotifi(NotifiKey.Storage, true);
        // The badge turns on for every call, but each type and id pair is stored only once.
        if (!_lsStorageInfor.Exists(infor => infor.ChangedType == changedType && infor.Id == id))
        {
            _lsStorageInfor.Add(new NotifiStorageInfor(changedType, id));
        }
    }

    public void DeactiveNotifiStorage(bool isClear)
    {
        // Hiding the badge keeps the flagged items unless isClear is true.
        SetActiveNotifi(NotifiKey.Storage, false);
        if (isClear)
            _lsStorageInfor.Clear();
    }
    public bool CheckShowNotifi(AllRewardType changedType, int id)
    {
        return _lsStorageInfor.Exists(infor => infor.ChangedType == changedType && infor.Id == id);
    }
    public bool CheckHasDic()
    {
        return _dicNotifi != null;
    }
}

public class NotifiStorageInfor {
    public AllRewardType ChangedType;
    public int Id;

    public NotifiStorageInfor(AllRewardType changedType, int id) {

        ChangedType = changedType;
        Id = id;
    }
}
