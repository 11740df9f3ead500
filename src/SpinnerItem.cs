using System;
using System.Collections.Generic;
using UnityEngine;

// One cell of a slot machine reel, and the rewards the reels are made of.
public class SpinnerItem : MonoBehaviour
{
	[Serializable]
	public class ItemData
	{
		public string name;
		public bool isIngredient;
		public int itemRarity;
	}

	[Serializable]
	public class SpinnerItemData
	{
		public enum RewardType { coin, crystal, booster, item, WoodenKey, BronzeKey, SilverKey, GoldenKey };

		public RewardType rewardType;
		public int count = 1;
		public string SpriteName;
		public Color spriteColor = Color.white;
		public ItemData data;

		public SpinnerItemData()
		{
		}

		public SpinnerItemData(RewardType type, string sprite, string itemName)
		{
			rewardType = type;
			SpriteName = sprite;
			data = new ItemData();
			data.name = itemName;
		}

		public float getScale()
		{
			return rewardType == RewardType.item ? 1f : 0.8f;
		}

		public SpinnerItemData copy()
		{
			return (SpinnerItemData)MemberwiseClone();
		}

		// Items need a free slot unless some are owned already; otherwise nothing is added.
		public bool addToInventory(bool showDialog)
		{
			switch (rewardType)
			{
			case RewardType.coin:
				SpecialInvetory.Instance.Add(SpecialInvetory.Instance.CoinItem, count, true);
				break;
			case RewardType.crystal:
				SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, count, true);
				break;
			case RewardType.item:
				if (InventoryOfItems.Instance.GetAmount(data.name) <= 0 && !InGameSerializedSingleton<InventoryControler>.Instance.haveFreeSlot())
				{
					if (showDialog)
					{
						DialogGui.Instance.showNoSlotsAwailable();
					}
					return false;
				}
				InventoryOfItems.Instance.Add(data.name, count, true);
				break;
			default:
				SpecialInvetory.Instance.Add(data.name, count, true);
				break;
			}
			return true;
		}

		public string toTypeString()
		{
			if (rewardType == RewardType.item)
			{
				return "ITEM " + data.name;
			}
			return rewardType.ToString().ToUpper();
		}
	}

	public UISprite sprite;

	// The reels' rewards, the commonest first; ingredients are added after start.
	private static List<SpinnerItemData> items;
	private static int ingredientStart;

	private static void prepare()
	{
		if (items != null)
		{
			return;
		}
		items = new List<SpinnerItemData>();
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.coin, SpecialInvetory.Instance.CoinItem, null));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.crystal, SpecialInvetory.Instance.DiamondItem, null));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.booster, "game-boosters-box", "booster-box"));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.WoodenKey, "menu-key-wooden", "WoodenKey"));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.BronzeKey, "menu-key-bronze", "BronzeKey"));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.SilverKey, "menu-key-silver", "SilverKey"));
		items.Add(new SpinnerItemData(SpinnerItemData.RewardType.GoldenKey, "menu-key-golden", "GoldenKey"));
		ingredientStart = items.Count;
	}

	// Two ingredients of the player's dimension join the reels for the next spin: common ones on a
	// free spin, any rarity on a paid one.
	public static void presetIngredients(bool free)
	{
		prepare();
		items.RemoveRange(ingredientStart, items.Count - ingredientStart);
		for (int i = 0; i < 2; i++)
		{
			DimensionedInventoryItem ingr = ResourcesManager.Instance.getRandomIngredient(free ? 0 : -1);
			if (ingr != null)
			{
				InventoryItemIngredient item = (InventoryItemIngredient)ingr.inventoryItem;
				SpinnerItemData reward = new SpinnerItemData(SpinnerItemData.RewardType.item, item.SpriteName, ingr.inventoryName);
				reward.data.isIngredient = true;
				reward.data.itemRarity = item.itemRarity;
				items.Add(reward);
			}
		}
	}

	// Any reward but except; of several draws the one listed first is kept, so more draws give
	// commoner rewards.
	public static SpinnerItemData getRandomItem(SpinnerItemData except, int draws)
	{
		prepare();
		int best = items.Count;
		for (int d = 0; d < draws; d++)
		{
			int i = UnityEngine.Random.Range(0, items.Count);
			if (items[i] == except)
			{
				i = (i + 1) % items.Count;
			}
			best = Mathf.Min(best, i);
		}
		return items[best];
	}

	public void setItem(SpinnerItemData item)
	{
		FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(sprite, item.SpriteName, item.getScale());
		sprite.color = item.spriteColor;
	}
}
