using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The mark that lands on the chosen level of a map, a larger one on boss levels; the map goes on
/// (the callback) when its animation ends.
/// </summary>
public class LevelSelectMark : MonoBehaviour
{
    [SerializeField] private GameObject _normalMark;
    [SerializeField] private GameObject _bossMark;
    [SerializeField] private float _animTime = 0.3f;

    public void SetSelectNormalLevel(Action callBack)
    {
        Select(_normalMark, callBack);
    }

    public void SetSelectBossLevel(Action callBack)
    {
        Select(_bossMark, callBack);
    }

    private void Select(GameObject mark, Action callBack)
    {
        _normalMark.SetActive(mark == _normalMark);
        _bossMark.SetActive(mark == _bossMark);
        mark.transform.DOKill();
        mark.transform.localScale = Vector3.one * 1.5f;
        mark.transform.DOScale(Vector3.one, _animTime).OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }
}
