/*
 * Keeps the saved equipment, which is an owned list per category plus the index of the equipped
 * entry in each, and folds the equipped items' defaultEffect values into one ItemsEffects.
 * getCachedItemsEffects builds the effects on first use and keeps them until cacheItemsEffects
 * runs again, so removeBombShield changes only that cached copy. Init replaces a missing save with
 * a fresh data object, so later calls can read data directly.
 */
using System;
using UnityEngine;

public class EquipmentInventory : InGameSerializedSingleton<EquipmentInventory>
{
	public enum CATEGORIES
	{
		HELMET,
		CLOTHES,
		PICKAXE,
		LANTERN,
		MAGIC,
		RING
	}

	// The effects of the equipped items (InventoryItemEquipment.defaultEffect: 0, 1, 2), taken for a run.
	public class ItemsEffects
	{
		public bool doubledPoisonImunity;
		public bool bombShiels;
		public float damageMult = 1f;
	}

	public SerializableEquipmentDataObject data;
	ItemsEffects cachedEffects;

	public override Type SerializeType
	{
		get { return typeof(SerializableEquipmentDataObject); }
	}

	public override object SerializedObject
	{
		get { return data; }
		set { data = value as SerializableEquipmentDataObject; }
	}

	public override void Init()
	{
		if (data == null)
		{
			data = new SerializableEquipmentDataObject();
		}
	}

	public void SaveImmediately()
	{
		Save();
	}

	public EquipmentItemData getEquipped(CATEGORIES category)
	{
		// An equipped index outside the category's list, including a negative one, gives null
		// instead of throwing.
		int index = data.EquippedItems[(int)category];
		SerializableList<EquipmentItemData> list = data.Inventories[(int)category];
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public void cacheItemsEffects()
	{
		cachedEffects = new ItemsEffects();
		// Walks as many categories as EquippedItems has entries and casts each index to
		// CATEGORIES.
		for (int c = 0; c < data.EquippedItems.Length; c++)
		{
			EquipmentItemData equipped = getEquipped((CATEGORIES)c);
			if (equipped == null)
			{
				continue;
			}
			int effect = equipped.getItem().defaultEffect;
			if (effect == 0)
			{
				cachedEffects.doubledPoisonImunity = true;
			}
			else if (effect == 1)
			{
				cachedEffects.bombShiels = true;
			}
			else if (effect == 2)
			{
				// Each equipped item with effect 2 halves the multiplier again, so two such items
				// give 1 × 0.5 × 0.5 = 0.25; effects 0 and 1 are flags, so duplicates add nothing.
				cachedEffects.damageMult *= 0.5f;
			}
		}
	}

	public ItemsEffects getCachedItemsEffects()
	{
		if (cachedEffects == null)
		{
			cacheItemsEffects();
		}
		return cachedEffects;
	}

	public float getDamageMult(bool useBombShield, string tag)
	{
		// Both parameters are ignored; the result is only the cached multiplier.
		return getCachedItemsEffects().damageMult;
	}

	// The shield takes one hit per run.
	public void removeBombShield()
	{
		getCachedItemsEffects().bombShiels = false;
	}

	public string getSpriteNameForCategory(CATEGORIES category)
	{
		EquipmentItemData equipped = getEquipped(category);
		if (equipped == null)
		{
			return null;
		}
		return equipped.getItem().SpriteName;
	}
}
