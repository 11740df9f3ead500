/*
 * Gives one shared string-keyed item inventory, found or created on first use.
 */
using UnityEngine;

public class InventoryOfItems : Inventory<string>
{
	static InventoryOfItems instance;

	public static InventoryOfItems Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindOrCreate<InventoryOfItems>();
			}
			return instance;
		}
	}
}
