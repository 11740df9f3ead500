/*
 * Keeps coin and diamond counts as amounts under string keys, reached through one instance that is
 * found or created on first use. canPayCrystals only compares the diamond count with a cost and
 * never deducts it. logSpendCrystals reports a spend as an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialInvetory : Inventory<string>
{
	public string DiamondItem = "diamond";
	public string CoinItem = "coin";

	static SpecialInvetory instance;

	public static SpecialInvetory Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindOrCreate<SpecialInvetory>();
			}
			return instance;
		}
	}

	public long DiamondsCount
	{
		get { return GetAmount(DiamondItem); }
	}

	public bool canPayCrystals(int amount, bool showDialog)
	{
		if (DiamondsCount >= amount)
		{
			return true;
		}
		if (showDialog)
		{
			DialogGui.Instance.showTextAndOneButtons(Language.Get("not_enough_crystals"), false, string.Format(Language.Get("not_enough_crystals_content"), amount), Language.Get("OK"), false, null, null);
		}
		return false;
	}

	public void logSpendCrystals(string reason, int amount)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		// The reason and the amount form the event's only key-value pair.
		data.Add(reason, amount.ToString());
		FuseSDK.RegisterEvent("crystals_spent", data);
	}
}
