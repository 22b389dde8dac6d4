/*
 * Fills five bonus rows from one RankInfo. Purchase and discount get text built from fractions, so
 * 0.15 reads as 15 %; the spin, double-quest and double-income rows only fade by their flags.
 */
using UnityEngine;

public class ControllerBonus : MonoBehaviour
{
	[SerializeField]
	private BonusRankColor _purchase;

	[SerializeField]
	private BonusRankColor _discount;

	[SerializeField]
	private BonusRankColor _spin;

	[SerializeField]
	private BonusRankColor _coinReward;

	[SerializeField]
	private BonusRankColor _coinIncome;

	public void UpdateData(RankInfo info)
	{
		if (info != null)
		{
			_purchase.SetContent("Purchase bonus " + info.PerchaseBonus * 100f + " %");
			_discount.SetContent("Discount " + (info.Discount * 100f).ToString("G7") + " %");
			_spin.SetState(info.IsSpinReward);
			_coinReward.SetState(info.IsDoubleQuest);
			_coinIncome.SetState(info.IsDoubleCoinInCome);
		}
		else
		{
			// With no rank, every row falls back to SetState's default and stays fully opaque.
			_purchase.SetState();
			_discount.SetState();
			_spin.SetState();
			_coinReward.SetState();
			_coinIncome.SetState();
		}
	}
}
