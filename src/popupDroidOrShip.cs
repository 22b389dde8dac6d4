/*
 * Lists ships or drones for selection and applies the pick. FillDataShip pairs upgrade data with
 * the current aircraft's owned levels and fills a pool of DroidShipUI rows, growing it when
 * needed. It frames the current choice and hides spare rows. Clicking a row calls SetShipDrone
 * with that row's index, and SetShipDrone reads the _isLoadShip set by the last FillDataShip to
 * tell a ship pick from a drone pick.
 */
using Sydelio;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupDroidOrShip : MonoBehaviour
{
    [SerializeField] private GameObject ButtonBack;
    [SerializeField] private DroidShipUI _droidShip;
    [SerializeField] private Transform _content;
    [SerializeField] List<DroidShipUI> _listObject;
    [SerializeField] private Text _mainText;
    [SerializeField] private Transform _boundSelect;
    bool _isLoadShip;
    bool _isLoaded = false;


    void Start()
    {
        for (int i = 0; i < _listObject.Count; i++)
        {
            // A copy of i is captured so each row's handler keeps its own index, not the loop's
            // final value.
            int index = i;
            _listObject[i].GetComponent<Button>().onClick.AddListener(() => SetShipDrone(index));
        }
    }

    public void FillDataShip(bool isLoadShip)
    {
        _mainText.text = isLoadShip ? "SELECT SHIP" : "SELECT DRONE";
        _isLoadShip = isLoadShip;
        List<ObjectSelected> list = new List<ObjectSelected>();

        var acftData = MonoService<GameData>.Instance.CurrentAircraftData;
        ObjectSelected objectSelected = new ObjectSelected();
        if (isLoadShip)
        {
            var ships = MonoService<GameData>.Instance.ShipsUpgradeData.Ships;
            int level = -1;
            // Stops at the shorter of the two lists, so entries without matching aircraft data are
            // not shown.
            for (int i = 0; i < ships.Count && i < acftData.Ships.Count; i++)
            {
                level = acftData.Ships[i].Level;
                objectSelected = new ObjectSelected();
                objectSelected.Icon = ships[i].Icon;
                objectSelected.Star = ships[i].Star;
                // A level of -1 or less marks a locked entry; the label is level over level count,
                // so level 2 of 5 levels shows "2/5".
                objectSelected.IsLock = level <= -1;
                objectSelected.CurrentLevel = $"{level}/{ships[i].Levels.Count}";
                list.Add(objectSelected);
            }
        }
        else
        {
            
            var drones = MonoService<GameData>.Instance.DronesUpgradeData.Drones;
            int level = -1;
            for (int i = 0; i < drones.Count && i < acftData.Drones.Count; i++)
            {
                level = acftData.Drones[i].Level;
                objectSelected = new ObjectSelected();
                objectSelected.Icon = drones[i].Icon;
                objectSelected.Star = drones[i].NumberStar;
                objectSelected.IsLock = level <= -1;
                objectSelected.CurrentLevel = $"{level}/{drones[i].Levels.Count}";
                list.Add(objectSelected);
            }
        }


        // The stored selection decides which row gets the frame; when it matches no listed row,
        // the frame stays hidden from the line below.
        int index = isLoadShip ? Service<GamePlayState>.Instance.CurPlayerIndex : Service<GamePlayState>.Instance.CurDroneIndex;
        _boundSelect.gameObject.SetActive(false);
        for (int i = 0; i < list.Count; i++)
        {
            // Rows are added one at a time, only when the index reaches the pool size, each with a
            // handler capturing its own index.
            if (i == _listObject.Count)
            {
                int rowIndex = i;
                _listObject.Add(Instantiate(_droidShip, _content));
                _listObject[i].GetComponent<Button>().onClick.AddListener(() => SetShipDrone(rowIndex));
            }
            _listObject[i].SetData(list[i]);
            if(i == index)
            {
                // The frame becomes the selected row's first child, so it draws beneath the row's
                // other children, raised 7 units.
                _boundSelect.SetParent(_listObject[i].transform);
                _boundSelect.SetSiblingIndex(0);
                _boundSelect.localPosition = new Vector2(0, 7);
                _boundSelect.gameObject.SetActive(true);
            }
            _listObject[i].gameObject.SetActive(true);
        }

        // Spare rows left from an earlier, longer list are hidden.
        for (int i = list.Count; i < _listObject.Count; i++)
        {
            _listObject[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Locked entries only log; an owned pick is stored in both GamePlayState and PlayerInfo, then
    /// the popup closes, the item page reloads and the back button is shown again.
    /// </summary>
    public void SetShipDrone(int index)
    {
        if (_isLoadShip)
        {
            if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[index].Level <= -1)
            {
                Debug.Log("Popup buy ship");
            }
            else
            {
                Service<GamePlayState>.Instance.CurPlayerIndex = index;
                MonoService<GameData>.Instance.PlayerInfo.IndexShip = index;
                this.gameObject.SetActive(false);
                UIManager.Instance.StartPage.ItemPage.LoadData();
                ButtonBack.SetActive(true);

            }
        }

        else
        {
            if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[index].Level <= -1)
            {
                Debug.Log("Popup buy drone");
            }
            else
            {
                Service<GamePlayState>.Instance.CurDroneIndex = index;
                MonoService<GameData>.Instance.PlayerInfo.IndexDrone = index;
                this.gameObject.SetActive(false);
                UIManager.Instance.StartPage.ItemPage.LoadData();
                ButtonBack.SetActive(true);
            }
        }

    }
}
