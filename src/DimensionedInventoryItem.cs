using System.Collections.Generic;
using UnityEngine;

// An item of the catalogue in one dimension. One shared object per item id, so the same item compares equal.
public class DimensionedInventoryItem
{
	static Dictionary<string, DimensionedInventoryItem> created = new Dictionary<string, DimensionedInventoryItem>();

	public InventoryItem inventoryItem;
	public int myDimension;

	public static DimensionedInventoryItem createFromItem(InventoryItem item, int dimension)
	{
		if (item == null)
		{
			return null;
		}
		string id = InventoryControler.getDimensionedID(item.name, dimension);
		DimensionedInventoryItem ret;
		if (!created.TryGetValue(id, out ret) || !ReferenceEquals(ret.inventoryItem, item))
		{
			ret = new DimensionedInventoryItem();
			ret.inventoryItem = item;
			ret.myDimension = dimension;
			created[id] = ret;
		}
		return ret;
	}

	public static DimensionedInventoryItem createEquipmentFromName(string name, int dimension)
	{
		return createFromItem(ResourcesManager.Instance.getEquipmentByName(name), dimension);
	}

	// From an inventory id ("D3-Iron ore"): null when the base name is not in the catalogue.
	public static DimensionedInventoryItem createFromInventoryName(string id)
	{
		string baseName;
		int dimension = InventoryControler.getDimensionForFull(id, out baseName);
		return createFromItem(ResourcesManager.Instance.getItemByName(baseName), dimension);
	}

	public string inventoryName
	{
		get { return InventoryControler.getDimensionedID(inventoryItem.name, myDimension); }
	}

	public string ingameName
	{
		get { return InventoryControler.getNameByDimension(Language.Get(inventoryItem.IngameName), myDimension); }
	}

	public int levelLimit
	{
		get { return EquipmentItemData.recomputeLevelRequirement(((InventoryItemEquipment)inventoryItem).LevelLimit, myDimension); }
	}
}
