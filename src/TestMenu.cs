/*
 * Drives a debug menu: keys and buttons change the player's bullet level, skip, rewind or replay
 * waves, switch control mode, ship, drone and game type, set the unlocked level and show ads.
 * Typing one code into the input field toggles a debug flag saved in PlayerPrefs, which gates
 * showing the test group; another code grants a ship. Start copies the saved flag into the player
 * info and fills the mode and game-type texts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sydelio;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Sydelio.Common;

public class TestMenu : MonoBehaviour
{
    public const string Code = "testxinhgai";
    public const string Mixcode = "testxinhgai";
    public const string GiftShip5 = "ThanksForCheckGoodLuck";
    public GameObject Popup;
    public InputField InputField;
    public GameObject TestGroup;
    public GameObject FpsView;
    public Text TxtControlMode;
    public Text CurrentTypePlay;
    [SerializeField]
    private bool _isDebug;
    /// <summary>
    /// Reads the saved flag under a key that joins Code and Mixcode; 1 means on, and a missing key
    /// means off.
    /// </summary>
    public bool IsDebug
    {
        get
        {
            return PlayerPrefs.GetInt(Code + Mixcode, 0) == 1;
        }
        set
        {
            _isDebug = value;
            // Both the field and the saved flag are updated.
            PlayerPrefs.SetInt(Code + Mixcode, value ? 1 : 0);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        TestFireBase();
        CurrentTypePlay.text = ConfigByFireBase.Instance.SwitchMode;
        GameData.Instance.PlayerInfo.DebugTest = IsDebug;
        TxtControlMode.text = GameConfig.MoveMode == 0 ? "Center" : "Offset";
        TestGroup.GetComponent<Mask>().enabled = true;
    }

    #region
    private void Update()
    {
        // Checked in else-if order, so at most one action runs per frame; "[+]" and "[-]" are the
        // keypad plus and minus keys.
        if (Input.GetKeyDown("=") || Input.GetKeyDown("[+]"))
        {
            IncreasePlayerBulletLevel();
        }
        else if (Input.GetKeyDown("-") || Input.GetKeyDown("[-]"))
        {
            DecreasePlayerBulletLevel();
        }
        else if (Input.GetKeyDown("]"))
        {
            ButtonNextWaveClick();
        }
        else if (Input.GetKeyDown("["))
        {
            ButtonPreviousWaveClick();
        }
        else if (Input.GetKeyDown("\\"))
        {
            ButtonReplayCurrentWaveClick();
        }
    }

    public void ButtonBulletLevelUpClick()
    {
        IncreasePlayerBulletLevel();
    }

    public void ButtonBulletLevelDown()
    {
        DecreasePlayerBulletLevel();
    }

    public void IncreasePlayerBulletLevel()
    {
        // Caps the level at 10; a press at 10 changes nothing.
        if (PlayerController.Instance.PlayerBulletLevel < 10)
        {
            PlayerController.Instance.PlayerBulletLevel++;
        }
    }

    public void DecreasePlayerBulletLevel()
    {
        // Keeps the level at 1 or above.
        if (PlayerController.Instance.PlayerBulletLevel > 1)
        {
            PlayerController.Instance.PlayerBulletLevel--;
            Debug.Log("Bullet Level " + PlayerController.Instance.PlayerBulletLevel);
        }
    }

    public void ButtonFpsClick()
    {
        // Toggles from the hierarchy state, so an object hidden only by an inactive parent is set
        // active on the next click.
        FpsView.SetActive(!FpsView.activeInHierarchy);
    }

    public void ButtonChangeModeClick()
    {
        // Flips between 0 (Center) and 1 (Offset); any other value becomes 0.
        GameConfig.MoveMode = GameConfig.MoveMode == 0 ? 1 : 0;
        TxtControlMode.text = GameConfig.MoveMode == 0 ? "Center" : "Offset";
    }
    #endregion

    #region Level Navigate
    public void ButtonNextWaveClick()
    {
        LevelManager.Instance.KillAllEnemies();
    }

    public void ButtonPreviousWaveClick()
    {
        LevelManager.Instance.PlayerPreviousWave();
    }

    public void ButtonReplayCurrentWaveClick()
    {
        LevelManager.Instance.ReplayCurentWave();
    }
    #endregion

    public void ButtonReloadSceneClick()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void ShowHideMenuTest()
    {
        // Uses the saved flag, so test mode left on in an earlier run still shows the group.
        if (IsDebug)
        {
            TestGroup.SetActive(!TestGroup.activeInHierarchy);
        }
    }

    public void ChangeShip(int index)
    {
        // Keeps the gameplay state, the live player and the saved player info on the same ship
        // index.
        Sydelio.Common.Service<GamePlayState>.Instance.CurPlayerIndex = index;
        PlayerController.Instance.ChangePlayer(index);
        GameData.Instance.PlayerInfo.IndexShip = index;
    }

    public void ChangeDrone(int index)
    {
        GameEvent.ChangeDrone(index);
    }

    public void ButtonUnlockAllMap()
    {
        // Sets the current level to the game's level count; ButtonStartAt1 puts it back to 0.
        GameData.Instance.PlayerInfo.CurrentLevel = GameConfig.Instance.NumLevelOfGame;
    }

    public void ButtonStartAt1()
    {
        GameData.Instance.PlayerInfo.CurrentLevel = 0;
    }

    public void CheckCode()
    {
        // Text matching neither code falls through the switch and stays in the field.
        switch (InputField.text)
        {
            case Code:
                {
                    // Toggles the saved flag and mirrors the new value into the player info.
                    IsDebug = !IsDebug;
                    InputField.text = string.Empty;
                    GameData.Instance.PlayerInfo.DebugTest = IsDebug;
                    break;
                }
            case GiftShip5:
                {
                    // Index 4 is the fifth ship; a negative level is raised to 0, a level of 0 or
                    // more is left as it is, and player info is saved either way.
                    if (GameData.Instance.CurrentAircraftData.Ships[4].Level < 0)
                    {
                        GameData.Instance.CurrentAircraftData.Ships[4].Level = 0;
                    }
                    GameData.Instance.SavePlayerInfo();
                    break;
                }
        }

    }

    public void ChangeType()
    {
        GameController.ChangeTypeGame();
        // Replaces the remote-config mode shown at Start with the game type after switching.
        CurrentTypePlay.text = Service<GamePlayState>.Instance.TypeGame.ToString();
    }

    public void OpenCode()
    {
        Popup.SetActive(true);
    }

    public void TestFireBase()
    {

    }

    public void TestUSA()
    {
        // Saves the region to PlayerPrefs for later runs and sets the in-memory value for this
        // one.
        PlayerPrefs.SetString("Region" , "USA");
        GameData.Region = "USA";
        
    }

    public void TestIAP()
    {
        Sydelio.Common.Ads.ShowRewardVideo("test");

    }
    public void ShowBanner()
    {
        // Shows an interstitial ad, with an empty close callback, only when ads have not been
        // removed.
        if (!GameData.IsRemoveAds)
        {
            Sydelio.Common.Ads.ShowInterstitial("test", () => { });
        }
        else
        {
            Debug.Log(" dont Show banner");
        }


    }
}
