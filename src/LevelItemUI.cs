using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level on a map: open up to the player's current level, locked above it. A tap on an open
/// level goes to the map page that holds it.
/// </summary>
public class LevelItemUI : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Zero-based: level 1 of the map is 0.
    /// </summary>
    public int Level;
    public Text TxtLevel;
    public GameObject Lock;
    /// <summary>
    /// The dots of the path from this level to the next one.
    /// </summary>
    public List<Image> Dots;

    public bool IsLock
    {
        get { return Level > MonoService<GameData>.Instance.PlayerInfo.CurrentLevel; }
    }

    private void OnEnable()
    {
        SetMyState();
    }

    public void SetMyState()
    {
        TxtLevel.text = (Level + 1).ToString();
        Lock.SetActive(IsLock);
        for (int i = 0; i < Dots.Count; i++)
            Dots[i].color = IsLock ? Color.gray : Color.white;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsLock) return;
        var levelPage = GetComponentInParent<SelectLevelPage>();
        if (levelPage != null)
        {
            levelPage.LevelItemClicked(this);
            return;
        }
        var bossPage = GetComponentInParent<SelectLevelBossPage>();
        if (bossPage != null)
            bossPage.LevelItemClicked(this);
    }
}
