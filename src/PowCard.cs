using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The POW card's sign over the ship: shown when the kills have charged it, and kept while the POW
/// runs. The POW is the ship's super for the card's first value in seconds.
/// </summary>
public class PowCard : MonoBehaviour
{
    [SerializeField]
    private float _timePow = 5;

    public void SetData(List<float> cardNumeral)
    {
        if (cardNumeral != null && cardNumeral.Count > 0)
            _timePow = cardNumeral[0];
    }

    public void ActivePow()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Pow());
    }

    IEnumerator Pow()
    {
        var player = PlayerController.Instance;
        player.IsCustomSuper = true;
        player.SetSuper();
        player.ShowPowerEffect();
        yield return new WaitForSeconds(_timePow);
        if (player)
        {
            player.IsCustomSuper = false;
            player.IsSuper = false;
            player.CurPlayer.EndNewSuper();
        }
        gameObject.SetActive(false);
    }
}
