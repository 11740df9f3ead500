using System;
using UnityEngine;

// Progress of a mission during a run, by mission id, from its target in formaterData[0].
public static class MissionProgresClass
{
	public static Func<int[], float>[] getMissionCompleteFractInGame = new Func<int[], float>[]
	{
		d => fract(SpecialInvetory.Instance.GetAmountInSessionBag(SpecialInvetory.Instance.CoinItem), d[0]),
		d => fract(SpecialInvetory.Instance.GetAmountInSessionBag(SpecialInvetory.Instance.DiamondItem), d[0]),
		d => {
			long ingredientsTaken = 0;
			foreach (string item in InventoryOfItems.Instance.GetSessionTakenItems())
			{
				ingredientsTaken += InventoryOfItems.Instance.GetAmountInSessionBag(item);
			}
			return fract(ingredientsTaken, d[0]);
		}
	};

	private static float fract(long have, int target)
	{
		return Mathf.Min(1f, (float)have / target);
	}
}
