/*
 * Builds the pig grid at Start, with the scene pig as slot 0 and one clone under _pigSet for each
 * further gift. SmashPig shows the smashed-pig view, prepares that pig's reward and hooks Spine
 * animation callbacks. The "Attack" event shows the open effect. Completion moves the shared claim
 * button to _claimPos and shows the reward. A claim hides the page, then EarnReward hides these
 * parts and adds currency to the backup data.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GiveAwayNYPopup : MonoBehaviour
{
    [SerializeField]
    private Transform _pigSet;

    [SerializeField]
    private GiveAwayNYPig _pig;

    [SerializeField]
    private GameObject _smashedPig;

    [SerializeField]
    private SkeletonAnimation _pigIcon;

    [SerializeField]
    private GameObject _openEffect;

    [SerializeField]
    private GiveAwayNYReward _reward;

    [SerializeField]
    private Transform _claimPos;

    [SerializeField]
    private const string _openEvent = "Attack";

    public Sprite PigIcon;

    [ContextMenu("Init")]
    private void Init()
    {
        _pigSet = transform.Find("PigSet").transform;
        _pig = _pigSet.transform.Find("Pig").GetComponent<GiveAwayNYPig>();
        _smashedPig = transform.Find("SmashedPig").gameObject;
        _pigIcon = _smashedPig.transform.Find("Icon").GetComponent<SkeletonAnimation>();
        _openEffect = _smashedPig.transform.Find("Boom").gameObject;
        _reward = _smashedPig.transform.Find("Reward").GetComponent<GiveAwayNYReward>();
        _claimPos = _smashedPig.transform.Find("claimPos").transform;
    }

    private void Start()
    {
        CreatePig();
    }

    private void CreatePig()
    {
        // With no gifts, the scene pig keeps its prefab look.
        for (int i = 0; i < Sydelio.Common.MonoService<GameData>.Instance.NewYearData.Gifts.Count; i++)
        {
            if (i == 0)
            {
                _pig.SetPig(i);
            }
            else
            {
                GiveAwayNYPig pig = Instantiate(_pig, _pigSet);
                // Forces unit scale on each clone after parenting.
                pig.transform.localScale = Vector3.one;
                pig.SetPig(i);
            }
        }
    }

    private void EarnReward()
    {
        gameObject.SetActive(false);
        _smashedPig.SetActive(false);
        // Hidden again, so the next smash shows its reward only when its animation ends.
        _openEffect.SetActive(false);
        _reward.gameObject.SetActive(false);
        Sydelio.Common.MonoService<GameData>.Instance.BackupData.AddCurrency();
    }

    public void SmashPig(int pigId)
    {
        _smashedPig.SetActive(true);
        // Each handler is taken off first, so repeated smashes call these callbacks once.
        _pigIcon.AnimationState.Event -= AnimationState_Event;
        _pigIcon.AnimationState.Event += AnimationState_Event;
        _pigIcon.AnimationState.Complete -= AnimationState_Complete;
        _pigIcon.AnimationState.Complete += AnimationState_Complete;
        _reward.SetReward(pigId);
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        // GiveAwayPopup's Claim hides the page first and then runs EarnReward.
        UIManager.Instance.GiveAwayPopup.SetBtn(_smashedPig, _claimPos, true, EarnReward);
        _reward.ActiveReward();
    }

    private void AnimationState_Event(TrackEntry trackEntry, Spine.Event e)
    {
        // Ordinal, case-sensitive comparison of the event name.
        if (string.Equals(e.Data.Name, _openEvent))
        {
            _openEffect.SetActive(true);
        }
    }
}
