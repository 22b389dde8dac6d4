using Nakama.TinyJson;
using SaveServer;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Cloud save: ButtonSave sends the player's currencies, level and aircraft to the save server,
/// ButtonLoad takes them back. ServerAddress points at the server; here it runs on this machine.
/// </summary>
public class ServerController : MonoService<ServerController>
{
    public string ServerAddress = "localhost";

    /// <summary>
    /// The id the player's save is kept under: the device's, so a new install on it finds the save.
    /// </summary>
    public string PlayerId
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public void ButtonSave()
    {
        var playerInfo = GameData.Instance.PlayerInfo;
        var info = new PlayerServerInfo
        {
            Gold = playerInfo.Gold,
            Gem = playerInfo.Gem,
            IndexShip = playerInfo.IndexShip,
            IndexDrone = playerInfo.IndexDrone,
            NumberItem = playerInfo.NumberItem,
            EndlessHighestScore = playerInfo.EndlessHighestScore,
            EndlessHighestWave = playerInfo.EndlessHighestWave,
            CurrentLp = playerInfo.CurrentLp,
            CurrentLevel = playerInfo.CurrentLevel
        };
        GameData.Instance.CurrentAircraftData.BackupDataOnline(ref info);

        bool saved = SaveServerClient.Put(ServerAddress, PlayerId, info.ToString());
        Debug.Log(saved ? "ServerController: data saved" : "ServerController: the save server cannot be reached");
    }

    public void ButtonLoad()
    {
        string json = SaveServerClient.Get(ServerAddress, PlayerId);
        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("ServerController: no saved data");
            return;
        }

        var info = JsonParser.FromJson<PlayerServerInfo>(json);
        var playerInfo = GameData.Instance.PlayerInfo;
        playerInfo.Gold = info.Gold;
        playerInfo.Gem = info.Gem;
        playerInfo.IndexShip = info.IndexShip;
        playerInfo.IndexDrone = info.IndexDrone;
        if (info.NumberItem != null)
        {
            playerInfo.NumberItem = info.NumberItem;
        }
        playerInfo.EndlessHighestScore = info.EndlessHighestScore;
        playerInfo.EndlessHighestWave = info.EndlessHighestWave;
        playerInfo.CurrentLp = info.CurrentLp;
        playerInfo.CurrentLevel = info.CurrentLevel;
        GameData.Instance.SavePlayerInfo();
        GameData.Instance.CurrentAircraftData.RestoreOnline(info.Ships, info.Drones);
        PlayerPrefs.Save();
        Debug.Log("ServerController: data loaded");
    }
}
