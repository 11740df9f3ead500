/*
 * Saves an array of experiment slots, where a null entry is a free slot. startExperiment fills a
 * slot in one of two ways: for a recipe already in InventoryOfRecipes it takes the ingredients and
 * stores the crafted item, otherwise it starts an experiment. Both set an end time counted from
 * now. finish empties the slot and then either adds the recipe to InventoryOfRecipes or hands the
 * item to EquipmentInventory, saving that store and this one. Ids passed to inUse,
 * getExperimentData and finish must lie within the array.
 */
using System;
using UnityEngine;

// The experiment slots: an unknown recipe is experimented on until it becomes known; a known one is crafted.
public class ExperimentProgressManager : InGameSerializedSingleton<ExperimentProgressManager>
{
	public class ExperimentData
	{
		public string recipeName;
		// The crafted item; null while experimenting.
		public EquipmentItemData equipmentResult;
		public DateTime endTime;
	}

	public int slotsCount = 3;
	public ExperimentData[] slots;

	public override Type SerializeType
	{
		get { return typeof(ExperimentData[]); }
	}

	public override object SerializedObject
	{
		get { return slots; }
		set { slots = value as ExperimentData[]; }
	}

	public override void Init()
	{
		if (slots == null)
		{
			// slotsCount only sizes a new array; a loaded save keeps its own length.
			slots = new ExperimentData[slotsCount];
		}
	}

	public bool inUse(int id)
	{
		return slots[id] != null;
	}

	public ExperimentData getExperimentData(int id)
	{
		return slots[id];
	}

	public int getFreeSlot()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] == null)
			{
				return i;
			}
		}
		// Returns -1 when every slot is taken.
		return -1;
	}

	// The slot that ends first.
	public int getFirstId()
	{
		// Starts at 0 and moves to the first used slot while the candidate is empty, then to any
		// used slot that ends earlier; with all slots free it returns 0.
		int first = 0;
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != null && (slots[first] == null || slots[i].endTime < slots[first].endTime))
			{
				first = i;
			}
		}
		return first;
	}

	public bool experimenting(string recipeName)
	{
		foreach (ExperimentData exData in slots)
		{
			// Only slots that are still experimenting count; crafting the same recipe does not.
			if (exData != null && exData.equipmentResult == null && exData.recipeName == recipeName)
			{
				return true;
			}
		}
		return false;
	}

	public bool startExperiment(DimensionedRecipe recipe, int id)
	{
		// Rejects an out-of-range id, a taken slot or an invalid recipe before anything is spent.
		if (id < 0 || id >= slots.Length || slots[id] != null || !recipe.isValid)
		{
			return false;
		}
		ExperimentData exData = new ExperimentData();
		exData.recipeName = recipe.inventoryName;
		// A recipe that is already known is crafted instead of experimented on.
		if (InventoryOfRecipes.Instance.GetAmount(exData.recipeName) > 0)
		{
			if (!recipe.CanBeCrafted())
			{
				return false;
			}
			// Ingredients are removed only after CanBeCrafted passes, and the item inventory is
			// saved once after all removals.
			InventoryOfItems.Instance.Remove(recipe.item1.inventoryName, recipe.item1Count, false);
			InventoryOfItems.Instance.Remove(recipe.item2.inventoryName, recipe.item2Count, false);
			if (recipe.item3 != null)
			{
				InventoryOfItems.Instance.Remove(recipe.item3.inventoryName, recipe.item3Count, false);
			}
			else if (recipe.isSpecial)
			{
				SpecialInvetory.Instance.Remove(SpecialInvetory.Instance.DiamondItem, recipe.item3Count, true);
				SpecialInvetory.Instance.logSpendCrystals("craft", recipe.item3Count);
			}
			InventoryOfItems.Instance.SaveImmediately();
			exData.equipmentResult = new EquipmentItemData((InventoryItemEquipment)recipe.result.inventoryItem, EquipmentItemData.EquipmentGenerateType.crafted, recipe.myDimension);
			exData.endTime = DateTime.Now.AddSeconds(recipe.CraftingTimeSeconds);
		}
		else
		{
			// Only one experiment per unknown recipe may run at a time.
			if (experimenting(exData.recipeName))
			{
				return false;
			}
			exData.endTime = DateTime.Now.AddSeconds(recipe.ExperimentTime);
		}
		slots[id] = exData;
		Save();
		return true;
	}

	// An ended slot stays in use until its detail is opened: an experiment makes its recipe known,
	// crafting puts the item into the equipment.
	public void finish(int id)
	{
		ExperimentData exData = slots[id];
		// The slot is freed before the reward is handed out, and the whole array is saved at the
		// end.
		slots[id] = null;
		if (exData.equipmentResult == null)
		{
			InventoryOfRecipes.Instance.Add(exData.recipeName, 1, true);
		}
		else
		{
			EquipmentInventory.Instance.data.Add(exData.equipmentResult);
			EquipmentInventory.Instance.SaveImmediately();
		}
		Save();
	}
}
