/*
 * In-game HUD page. It shows the score on GamePlayState's change event, shows a round banner on
 * each start-wave event and hides it on stop-game, and routes the pause button and app pause to
 * the pause popup. Start derives the bomb cooldown and, when a player exists, sets up the skill
 * buttons. Update then passes the frame delta to each UpdateData added to ActionPerFrame. Slot 0
 * holds the bomb or missile skill and slot 1 holds the power-card skill, whose cooldown runs
 * either by time or by kills through EventInGame.OnEnemiesDie.
 */
using Sydelio;
using Sydelio.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GamePage : PageBase
{
    public Text TxtWave;
    public Text TxtScore;
    public Text NumberBomb;
    public Animator WaveViewAnim;
    public PlayerBulletLevelView BulletLevelView;
    public BossHpBar BossHpBar;

    public ButtonSkill[] AllSkillGroup;

    [SerializeField]
    private Sprite _bombSpt;

    [SerializeField]
    private ButtonAnimation _btnPause;

    [SerializeField]
    private float _timeBaseBombAvaliable = 30;

    [SerializeField]
    private float _timeBombAvaliable = 20;

    /// <summary>
    /// Multicast delegate; each added UpdateData receives Time.deltaTime once per frame. It stays
    /// null until SetFunction fills it.
    /// </summary>
    private Action<float> ActionPerFrame;

    private void Awake()
    {
        base.Awake();
        // Kept hidden until the first ViewWave.
        WaveViewAnim.gameObject.SetActive(false);
        // Removed again in OnDestroy, so the long-lived service does not keep this page.
        Service<GamePlayState>.Instance.OnInGameScoreChanged += OnInGameScoreChanged;

        EventDispatcher.AddListener<GameEvent.OnStartWave>(OnStartWave);
        EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        _btnPause.onClick.AddListener(ButtonPauseClick);
    }

    private void OnStartWave(GameEvent.OnStartWave wave)
    {
        // With currentWave 2 and totalWave 10, Normal shows "ROUND 3/10", Boss mode shows "BOSS
        // 2/10" and Halloween shows "ROUND 2". Boss waves get no banner in Normal, Endless or
        // Halloween modes.
        switch (wave.modePlay)
        {
            case ModePlay.Normal:
                if (wave.waveType == WaveType.GiftBox)
                {
                    ViewWave("BONUS ROUND");
                }
                else if (wave.waveType != WaveType.Boss)
                {
                    ViewWave(string.Format("ROUND {0}/{1}", wave.currentWave + 1, wave.totalWave));
                }
                break;

            case ModePlay.Endless:
                if (wave.waveType == WaveType.GiftBox)
                {
                    ViewWave("BONUS ROUND");
                }
                else if (wave.waveType != WaveType.Boss)
                {
                    // The format has one placeholder, so the text is e.g. "ROUND 3".
                    ViewWave(string.Format("ROUND {0}", wave.currentWave + 1, wave.totalWave));
                }
                break;

            case ModePlay.Boss:

                ViewWave(string.Format("BOSS {0}/{1}", wave.currentWave, wave.totalWave));
                break;

            case ModePlay.Halloween:
                if (wave.waveType != WaveType.Boss)
                {
                    ViewWave(string.Format("ROUND {0}", wave.currentWave));
                }
                break;

            default:
                break;
        }
    }

    private void OnInGameScoreChanged()
    {
        // Pads to six digits, e.g. 1234 shows "001234"; larger scores print in full.
        TxtScore.text = Service<GamePlayState>.Instance.InGameScore.ToString("000000");
    }

    private void OnDestroy()
    {
        Service<GamePlayState>.Instance.OnInGameScoreChanged -= OnInGameScoreChanged;
        EventDispatcher.RemoveListener<GameEvent.OnStartWave>(OnStartWave);
        EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
    }

    private void Start()
    {
        // E.g. a base of 30 minus a card value of 5 gives a 25-second bomb cooldown.
        _timeBombAvaliable = _timeBaseBombAvaliable - MonoService<GameData>.Instance.GetNumeralCard(CardType.CooldownBomb, 0);
        // Without a player, the score text is not reset and ActionPerFrame stays null, so no
        // cooldown advances.
        if (PlayerController.Instance != null)
        {
            ResetInfor();
            SetFunction();
        }
    }

    private void Update()
    {
        if (ActionPerFrame != null)
        {
            ActionPerFrame(Time.deltaTime);
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        // Opens the pause popup unless the popup page is already active in the hierarchy.
        if (isPause)
        {
            if (!UIManager.Instance.PopupPage.gameObject.activeInHierarchy)
            {
                ButtonPauseClick();
            }
        }
        // The Endless backup is told about both pausing and resuming.
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
        {
            MonoService<GameData>.Instance.BackupData.OnEndlessPause(isPause);
        }
    }

    private void ResetInfor()
    {
        TxtScore.text = "000000";
    }

    public void ViewWave(string content)
    {
        WaveViewAnim.gameObject.SetActive(true);
        // Re-shows the text that OnStopGame hid.
        if (!TxtWave.gameObject.activeInHierarchy)
        {
            TxtWave.gameObject.SetActive(true);
        }

        TxtWave.text = content;

        // Layer -1 with time 0 restarts "Show" from its start, so a new banner replays even
        // mid-animation.
        if (WaveViewAnim.gameObject.activeInHierarchy)
        {
            WaveViewAnim.Play("Show", -1, 0);
        }

    }

    public void OnStopGame()
    {
        TxtWave.gameObject.SetActive(false);
    }

    public void ButtonPauseClick()
    {
        UIManager.Instance.PopupPage.ShowGamePausePopup();
    }

    /// <summary>
    /// Trial play hides every skill. Halloween hides them and clears life and in-game event state.
    /// Any other mode configures slot 0 and, for a power card, slot 1.
    /// </summary>
    private void SetFunction()
    {
        if (Service<GamePlayState>.Instance.IsTry)
        {
            for (int i = 0; i < AllSkillGroup.Length; i++)
            {
                AllSkillGroup[i].gameObject.SetActive(false);
            }
        }
        else if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Halloween)
        {
            for (int i = 0; i < AllSkillGroup.Length; i++)
            {
                AllSkillGroup[i].gameObject.SetActive(false);
            }
            LifeCard.ClearAllLife();
            EventInGame.ClearAllEvent();
        }
        else
        {
            for (int i = 0; i < AllSkillGroup.Length; i++)
            {
                AllSkillGroup[i].CanThrowBomb = true;
            }
            // Reset before adding, so only the handlers added below receive frame updates.
            ActionPerFrame = null;

            ActionPerFrame += AllSkillGroup[0].UpdateData;
            AllSkillGroup[0].SetupUI(_bombSpt);

            // Bomb is ready at start and is allowed while the player's bomb item can be used; its
            // count is shown on the button.
            AllSkillGroup[0].SetupFunction(Singleton<CardEffectController>.Instance.ThrowBomb, (o) =>
            {
                return MonoService<GameData>.Instance.PlayerInfo.CanUseItem(PlayerItemIndex.BOMB);
            }, () => MonoService<GameData>.Instance.PlayerInfo.GetNumberItem(PlayerItemIndex.BOMB),
            null, _timeBombAvaliable, false);

            Card powerCard = MonoService<GameData>.Instance.GetInformationCard();
            if (powerCard != null && Service<GamePlayState>.Instance.ModePlay != ModePlay.Halloween)
            {
                Debug.Log("load function for card!!! Card name: " + MonoService<GameData>.Instance.GetInformationCard().Name);

                // Missiles replace slot 0's icon and action but keep the bomb item check and
                // count, and start ready.
                if (powerCard.Name == CardType.Missiles)
                {
                    AllSkillGroup[0].SetupUI(powerCard.IconInGame);
                    AllSkillGroup[0].SetupFunction(Singleton<CardEffectController>.Instance.LaunchMissile, (o) =>
                    {
                        return MonoService<GameData>.Instance.PlayerInfo.CanUseItem(PlayerItemIndex.BOMB);
                    }, () => MonoService<GameData>.Instance.PlayerInfo.GetNumberItem(PlayerItemIndex.BOMB),
                    null, _timeBombAvaliable);
                    Singleton<CardEffectController>.Instance.SetDataMissile(MonoService<GameData>.Instance.PlayerInfo.Card.Numeral);
                }

                // Slot 1 stays hidden unless a branch below shows it. The kill handler is cleared
                // so no earlier handler keeps running.
                AllSkillGroup[1].gameObject.SetActive(false);

                EventInGame.OnEnemiesDie = null;

                    // Life counts kills, not time: slot 1 is not in ActionPerFrame, and each enemy
                    // death calls UpdateData(1). With a value of 10, the tenth kill reaches zero,
                    // a life is added, and the counter restarts at 10 while lives are below the
                    // maximum.
                    if (powerCard.Name == CardType.Life)
                    {
                        LifeCard.InitData();
                        AllSkillGroup[1].SetupUI(powerCard.IconInGame);
                        //how many enemy must kill to get 1 more life
                        float numberEnemyKill = MonoService<GameData>.Instance.GetNumeralCard(CardType.Life, 0);
                        AllSkillGroup[1].SetupFunction(null, (o) =>
                        {
                            return LifeCard.IsCanRevive();
                        }, () =>
                        {
                            return LifeCard.GetCurrentLife();
                        },
                        () =>
                        {
                            if (LifeCard.IncreaseLife())
                            {
                                if (LifeCard.GetCurrentLife() < LifeCard.GetMaxLife())
                                {
                                    AllSkillGroup[1].CurrentTime = numberEnemyKill;
                                }
                                AllSkillGroup[1].SetBombShow();
                            }
                        }, numberEnemyKill, true, false);
                        // A revive through LifeCard consumes the button, which restarts the kill
                        // counter at its full value.
                        LifeCard.UseItem = () =>
                        {
                            AllSkillGroup[1].UseItem();
                            AllSkillGroup[1].SetBombShow();
                        };
                        EventInGame.OnEnemiesDie = () =>
                        {
                            AllSkillGroup[1].UpdateData(1);
                        };

                        AllSkillGroup[1].gameObject.SetActive(true);
                    }
                    else if (powerCard.Name == CardType.Shield)
                    {
                        AllSkillGroup[1].gameObject.SetActive(true);
                        AllSkillGroup[1].SetupUI(powerCard.IconInGame);
                        // Time-based and not clickable. The load-done action is UseItem, so when
                        // the cooldown ends the shield activates by itself and the cooldown
                        // restarts.
                        AllSkillGroup[1].SetupFunction(Singleton<CardEffectController>.Instance.ActiveShield, (o) =>
                        {
                            return true;
                        }, () =>
                        {
                            return -1;
                        },
                        AllSkillGroup[1].UseItem, MonoService<GameData>.Instance.GetNumeralCard(CardType.Shield, 1), true, false);

                        ActionPerFrame += AllSkillGroup[1].UpdateData;
                    }
                    else if (powerCard.Name == CardType.POW)
                    {
                        AllSkillGroup[1].gameObject.SetActive(true);

                        AllSkillGroup[1].SetupUI(powerCard.IconInGame);
                        // Kill-counted and clickable. Reaching zero calls ShowCanUsePOW, and kills
                        // do not count while IsPowStill returns true.
                        AllSkillGroup[1].SetupFunction(Singleton<CardEffectController>.Instance.UsePow, (o) =>
                        {
                            return true;
                        }, () =>
                        {
                            return -1;
                        },
                        Singleton<CardEffectController>.Instance.ShowCanUsePOW, MonoService<GameData>.Instance.GetNumeralCard(CardType.POW, 1), true, true);
                        Singleton<CardEffectController>.Instance.SetDataPow(MonoService<GameData>.Instance.PlayerInfo.Card.Numeral);

                        EventInGame.OnEnemiesDie = () =>
                        {
                            if (!Singleton<CardEffectController>.Instance.IsPowStill())
                            {
                                AllSkillGroup[1].UpdateData(1);
                            }
                        };
                    }
            }
        }
    }
}
