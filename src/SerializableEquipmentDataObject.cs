/*
 * Holds a player's saved equipment state: six per-category inventory lists, one equipped index per
 * slot, gift lists, counters and flags. Add and Remove pick an inventory by casting a category to
 * int, so category values must stay within 0–5. They only touch lists and do no capacity checks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class SerializableEquipmentDataObject
{	
	public	SerializableList<SerializableList<EquipmentItemData>> Inventories;
	public SerializableList<EquipmentItemData> alreadyDestroyed;

	public	SerializableList<GiftedItem> giftedFromFriends;
	public	SerializableList<GiftedItem> unknownGiftedItems;
	public	bool haveUnshowedUnusedGift;
	public	bool haveSomeReturnedMarketItems;

	public	int[] EquippedItems;

	public	ObscuredInt	enhacedTimes;
	public	ObscuredInt	sellItems;
	public	ObscuredInt	repaired,notRepaired;
	public ObscuredInt sendedGifts;
	public	bool mine20OnlyPickaxe;
	public	bool nurseOufit;
	public	bool crazyMaxHelm;
	public	bool indestructibleItem;
	public	bool equippedElvenLantern;
    public  System.DateTime lastGiftDay;

	public SerializableEquipmentDataObject()
	{
		Inventories = new SerializableList<SerializableList<EquipmentItemData>>();
		// Creates one list per category index, matching the six equipped slots below.
		for ( int a=0;a<6;a++ )
		{
			Inventories.Add(new SerializableList<EquipmentItemData>());
		}		
		
		EquippedItems = new int[6];
		for (int c=0;c<EquippedItems.Length;c++)
		{
			// Every slot starts at -1, which is not a valid list index, so nothing counts as
			// equipped yet.
			EquippedItems[c] = -1;
		}

		alreadyDestroyed = new SerializableList<EquipmentItemData>(6);
		giftedFromFriends = new SerializableList<GiftedItem>();
		unknownGiftedItems = new SerializableList<GiftedItem>();
		haveUnshowedUnusedGift = false;	
		repaired = notRepaired = enhacedTimes = sellItems = sendedGifts = 0;	
		mine20OnlyPickaxe = nurseOufit = crazyMaxHelm = indestructibleItem = equippedElvenLantern = false;
		// MinValue makes any real gift date compare as later.
		lastGiftDay = DateTime.MinValue;
	}

    /// <summary>
    /// Only add item to item list. Will not check for inventory is full, DestroyItem, etc.
    /// </summary>
    public EquipmentItemData Add( EquipmentItemData item )
    {
        Inventories[(int)item.Category].Add(item);
        return item;
	}
	
	/// <summary>
	/// Only add item to item list. Will not check for inventory is full, DestroyItem, etc.
	/// </summary>
	public EquipmentItemData Add( InventoryItemEquipment item,EquipmentItemData.EquipmentGenerateType source,int dimension )
	{
		// Wraps the inventory item in a new data record and stores it under the source item's
		// category. The new record is returned so the caller can keep it.
		EquipmentItemData newItem = new EquipmentItemData(item,source,dimension);
		Inventories[(int)item.Category].Add(newItem);
		return newItem;
	}

    public void Remove( EquipmentItemData item )
    {
        Inventories[(int)item.Category].Remove(item);
    }
    public void Remove( EquipmentItemData item, EquipmentInventory.CATEGORIES category)
    {
        // Uses the given category instead of item.Category to choose the list.
        Inventories[(int)category].Remove(item);
    }
}
