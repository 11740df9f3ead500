/*
 * Records an owned piece of equipment by item name, category, source and dimension. getItem looks
 * the name up through ResourcesManager on every call. The static helpers scale health, magic,
 * repair coins, price and level requirement by dimension.
 */
using UnityEngine;

public class EquipmentItemData
{
	public enum EquipmentGenerateType
	{
		crafted,
		found,
		gifted
	}

	public const int levelsPerDimension = 10;

	public string itemName;
	public int dimension = 1;
	public EquipmentGenerateType source;
	public EquipmentInventory.CATEGORIES Category;

	public EquipmentItemData()
	{
	}

	public EquipmentItemData(InventoryItemEquipment item, EquipmentGenerateType source, int dimension)
	{
		itemName = item.name;
		Category = item.Category;
		this.source = source;
		this.dimension = dimension;
	}

	public InventoryItemEquipment getItem()
	{
		return ResourcesManager.Instance.getEquipmentByName(itemName);
	}

	// Dimension 1 keeps the base value; each dimension above adds half of it.
	static float scale(float value, int dimension)
	{
		// For example, dimension 3 gives 100 × (1 + 2 × 0.5) = 200, and dimension 1 returns the
		// value unchanged.
		return value * (1f + (dimension - 1) * 0.5f);
	}

	public static int recomputeHealt(int health, int dimension, int category)
	{
		// Only health and dimension are used, and the scaled value is rounded to the nearest int.
		return Mathf.RoundToInt(scale(health, dimension));
	}

	public static int recomputeMagic(int magic, int dimension, int category)
	{
		return Mathf.RoundToInt(scale(magic, dimension));
	}

	public static int recomputedRepairCoins(int repairCoins, int repairCrystals, int dimension)
	{
		return Mathf.RoundToInt(scale(repairCoins, dimension));
	}

	public static float recomputeCost(float price, int dimension)
	{
		return scale(price, dimension);
	}

	// Each dimension above 1 asks levelsPerDimension levels more.
	public static int recomputeLevelRequirement(int level, int dimension)
	{
		// For example, level 5 at dimension 3 needs 5 + 2 × 10 = 25.
		return level + (dimension - 1) * levelsPerDimension;
	}
}
