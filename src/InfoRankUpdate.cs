/*
 * On each enable, shows the bonuses of the player's current rank beside those of the next rank.
 */
using Sydelio.Common;
using UnityEngine;

public class InfoRankUpdate : MonoBehaviour
{
	[SerializeField]
	private ControllerBonus _current;

	[SerializeField]
	private ControllerBonus _next;

	private void OnEnable()
	{
		_current.UpdateData(MonoService<GameData>.Instance.GetRankInfo());
		_next.UpdateData(MonoService<GameData>.Instance.GetNextRank());
	}
}
