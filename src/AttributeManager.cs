using System;
using UnityEngine;

public class AttributeManager : InGameSerializedSingleton<AttributeManager>
{
	public bool LevelUpRewardToAdd;
	public int health;
	public int magic;

	public override Type SerializeType
	{
		get { return typeof(bool); }
	}

	public override object SerializedObject
	{
		get { return LevelUpRewardToAdd; }
		set { LevelUpRewardToAdd = value != null && (bool)value; }
	}

	public void saveImmediately()
	{
		Save();
	}

	// The miner's health and magic from the equipped items, and their effects for the run.
	public void setMinerAttributesForStartGame()
	{
		EquipmentInventory equipment = EquipmentInventory.Instance;
		equipment.cacheItemsEffects();
		health = 0;
		magic = 0;
		for (int c = 0; c < 6; c++)
		{
			EquipmentItemData equipped = equipment.getEquipped((EquipmentInventory.CATEGORIES)c);
			if (equipped != null)
			{
				InventoryItemEquipment item = equipped.getItem();
				health += EquipmentItemData.recomputeHealt(item.HealthModifier, equipped.dimension, c);
				magic += EquipmentItemData.recomputeMagic(item.MagicModifier, equipped.dimension, c);
			}
		}
	}
}
