/*
 * Shows one slot UI for each entry in GameData's black-market slot list, cloning a template slot.
 * Each time the page is enabled it refreshes the slots and hides the black-market notification
 * badge.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackMarketPage : PageBase
{
    [SerializeField] List<BlackMarketSlotUI> _lsSlot;

    [SerializeField] BlackMarketSlotUI _slot;

    bool _isCreated;

    public Sprite LockSprite;

    void Start()
    {
        CreateSlot();
    }

    void OnEnable()
    {
        UpdateSlot();
        IngameNotifiController.Instance.SetActiveNotifi(NotifiKey.BlackMarket, false);
    }

    /// <summary>
    /// The serialized template itself becomes slot 0, and each further slot is a copy under the
    /// same parent.
    /// </summary>
    void CreateSlot()
    {
        for (int i = 0; i < Sydelio.Common.MonoService<GameData>.Instance.BlackMarketData.Slot.Count; i++)
        {
            if (i == 0)
            {
                _slot.SetSlot(i);
                _lsSlot.Add(_slot);
            }
            else
            {
                var slot = Instantiate(_slot, _slot.transform.parent);
                slot.SetSlot(i);
                _lsSlot.Add(slot);
            }
        }
        _isCreated = true;
    }

    public void UpdateSlot()
    {
        // OnEnable runs before Start on first activation, so this flag keeps the refresh from
        // running before the slots exist.
        if (_isCreated)
        {
            for (int i = 0; i < _lsSlot.Count; i++)
            {
                _lsSlot[i].SetSlot(i);
            }
        }
    }
}
