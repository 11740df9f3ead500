/*
 * Equipment asset holding category, durability, repair and enhancement prices, stat modifiers,
 * level limit and default effect. The numbers use anti-cheat obscured ints, so they are not kept
 * plainly in memory.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InventoryItemEquipment : InventoryItem
{
    public EquipmentInventory.CATEGORIES Category;
    public ObscuredInt MaxDurability;
    public ObscuredInt repairCost = 2;
    public ObscuredInt repairCoins = 10;
    public ObscuredInt MagicModifier;
    public ObscuredInt HealthModifier;
    public ObscuredInt commonMagicDust = 1;
    public ObscuredInt enhanceCoins = 150;
    public ObscuredInt LevelLimit;
    public ObscuredInt defaultEffect = -1;
    public bool canInTreasure;

    /// <summary>
    /// Base sum of the two modifiers; DimensionedRecipe sorts by the same sum after its dimension
    /// rescaling.
    /// </summary>
    public int skillSum
    {
        get
        {
            return MagicModifier + HealthModifier;
        }
    }

    public override bool IsEquipment
    {
        get
        {
            return true;
        }
    }

    public override bool IsCraftable
    {
        get
        {
            return true;
        }
    }

	public string PrefabName
	{
		get;set;
	}
}
