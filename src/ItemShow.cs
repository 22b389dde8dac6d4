/*
 * A grid cell that displays a card or aircraft entry and reports clicks on it. Setting Data shows
 * or hides the cell, then draws the icon, level, border and stars, and sets the selection frame,
 * dark overlay and tick. SetShowData installs a click handler that writes the selected index into
 * EquipmentPage's static state before passing the data to a callback. The icon is fitted to the
 * parent grid's cell on enable and on each redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ItemShow : MonoBehaviour
{
    #region Field
    private IItemShowable _data;
    private ButtonAnimation _myBta;
    [SerializeField] private bool _isStretchFull;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _textLevel;
    [SerializeField] private Image _border;
    [SerializeField] private GameObject _starGroup;
    [SerializeField] private GameObject _frameSelected, _blackPanel, _tick;
    #endregion

    private Action<IItemShowable> _showData;

    public IItemShowable Data
    {
        get => _data;
        set
        {
            _data = value;
            gameObject.SetActive(_data != null);
            if (_data == null) return;
            UpdateUI();
            UpdateSelectedOrNot();
        }
    }

    /// <summary>
    /// Fits the icon inside the cell with a 30 px margin, keeping its aspect. Example: cell 200x150
    /// and icon 100x100 give width 170, so height 170; the height scale is 120/170, about 0.71,
    /// giving 120x120. Without a parent grid it only recentres.
    /// </summary>
    private void SetSizeIcon()
    {
        RectTransform rect = _icon.GetComponent<RectTransform>();
        rect.anchoredPosition = Vector3.zero;
        GridLayoutGroup gridLayout = GetComponentInParent<GridLayoutGroup>();
        if (gridLayout == null) return;
        Vector2 cellSize = gridLayout.cellSize;
        float widthScale = (cellSize.x - 30) / rect.sizeDelta.x;
        rect.sizeDelta = new Vector2(cellSize.x - 30, rect.sizeDelta.y*widthScale);
        float heightScale = (cellSize.y - 30) / rect.sizeDelta.y;
        if(heightScale <= 1)
            rect.sizeDelta = new Vector2(rect.sizeDelta.x*heightScale, cellSize.y - 30);
    }

    private void Awake()
    {
        
    }

    private void OnEnable()
    {
        SetSizeIcon();
    }

    public void SetShowData(Action<IItemShowable> itemShow)
    {
        _showData = itemShow;
        _myBta = _myBta ?? GetComponent<ButtonAnimation>();
        // Clearing first keeps repeated calls from stacking handlers on the reused button.
        _myBta.onClick.RemoveAllListeners();
        _myBta.onClick.AddListener(() =>
        {
            // Clicks are ignored while the UI is locked. The static index is written before the
            // callback so the callback sees the new selection.
            if (UIManager.IsLockClick) return;
            EquipmentPage.OldIndexItemSelect = _data.OrderInList;
            EquipmentPage.IsChange = false;
            _showData(_data);
            UpdateSelectedOrNot();
        });
    }

    private void UpdateUI()
    {
        _myBta = _myBta ?? GetComponent<ButtonAnimation>();
        if (_data == null) return;
        _icon.sprite = _data.IconShow;
        _icon.SetNativeSize();
        RectTransform rect = _icon.GetComponent<RectTransform>();
        // Centred anchors keep the native size; stretch mode anchors to the full parent with zero
        // offsets before SetSizeIcon adjusts sizeDelta.
        if (!_isStretchFull)
        {
            rect.anchorMax = Vector2.one * 0.5f;
            rect.anchorMin = Vector2.one * 0.5f;
            rect.anchoredPosition = Vector3.zero;
        }
        else
        {
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.zero;
            rect.offsetMax = Vector3.zero;
            rect.offsetMin = Vector3.zero;
        }
        SetSizeIcon();

        _textLevel.text = _data.LevelShow;

        // Falls back to a child named "Frame", which must exist when the field is unassigned.
        if (!_border)
        {
            _border = gameObject.transform.Find("Frame").GetComponent<Image>();
        }
        if (_border)
        {
            // Aircraft pick the border by BorderShow and other items by NumberStarShow, both
            // 1-based: BorderShow 2 selects BoundIconCards[1].
            _border.sprite = DataConfig.Instance.BoundIconCards[_data is AircraftDataShow ? _data.BorderShow - 1 : _data.NumberStarShow - 1];
        }

        // Cards hide the star group. Only aircraft light stars, the first NumberStarShow children,
        // e.g. 3 of 5.
        _starGroup.SetActive(!(_data is CardInfo));
        int numberStarShow = 0;
        if (_data is AircraftDataShow)
        {
            numberStarShow = _data.NumberStarShow;
        }
        for (int i = 0; i < _starGroup.transform.childCount; i++)
        {
            _starGroup.transform.GetChild(i).gameObject.SetActive(i < numberStarShow);
        }
    }

    public void UpdateSelectedOrNot()
    {
        // Does nothing unless all three overlay objects are assigned. Otherwise it resets them so
        // a reused cell drops its old state.
        if (_frameSelected == null || _blackPanel == null || _tick == null) return;
        _tick.SetActive(false);
        _frameSelected.SetActive(false);
        _blackPanel.SetActive(false);
        switch (_data)
        {
            case CardInfo card:
            {
                // A card with Order -1 is dimmed whether selected or not. A selected card shows
                // the frame when TypeShop is None, else the overlay plus a tick.
                if (card.Order == -1)
                {
                    _blackPanel.SetActive(true);
                }
                if (!_data.IsSelected)
                    return;
                if(EquipmentPage.TypeShop == TypeCardPage.None)
                    _frameSelected.SetActive(true);
                else
                {
                    _blackPanel.SetActive(true);
                    _tick.SetActive(true);
                }

                break;
            }
            case AircraftDataShow aircraft:
            {
                // Aircraft below level 0 are dimmed. The tick follows the equipped state
                // regardless of selection, and the frame appears only when selected.
                if (aircraft.CurrentLevel < 0)
                {
                    _blackPanel.SetActive(true);
                }
                _tick.SetActive(aircraft.IsEquip);
                if (!_data.IsSelected)
                    return;
                _frameSelected.SetActive(true);
                break;
            }
        }
    }
}
