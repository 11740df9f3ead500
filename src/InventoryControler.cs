/*
 * Converts between dimensioned ids, base names and display names, and checks the limit on item
 * types.
 */
using UnityEngine;

public class InventoryControler : InGameSerializedSingleton<InventoryControler>
{
	public int maxItemTypes = 120;

	public static string getDimensionedID(string baseName, int dimension)
	{
		if (dimension <= 1)
		{
			return baseName;
		}
		// For example, ("Ruby", 3) gives "D3-Ruby"; dimension 1 or lower keeps the base name.
		return "D" + dimension + "-" + baseName;
	}

	// The shape DimensionedRecipe.loadFromName parses: "D<digits>-<base>", anything else is dimension 1.
	public static int getDimensionForFull(string fullName, out string baseName)
	{
		baseName = fullName;
		int i = 1;
		// Leaves i just past the run of digits that follows the first character.
		while (i < fullName.Length && fullName[i] >= '0' && fullName[i] <= '9')
		{
			i++;
		}
		int dimension;
		// For example, "D12-Axe" has digits "12" and a dash at index 3, so it returns 12 with base
		// "Axe"; "D-Axe" and "D3-" return 1 with the full name as base.
		if (fullName.Length > 0 && fullName[0] == 'D' && i > 1 && i + 1 < fullName.Length && fullName[i] == '-' && int.TryParse(fullName.Substring(1, i - 1), out dimension))
		{
			baseName = fullName.Substring(i + 1);
			return dimension;
		}
		return 1;
	}

	public static string getBaseNameForFull(string fullName)
	{
		string baseName;
		getDimensionForFull(fullName, out baseName);
		return baseName;
	}

	public static string getNameByDimension(string name, int dimension)
	{
		if (dimension <= 1)
		{
			return name;
		}
		// For example, ("Ruby", 3) gives "Ruby D3".
		return string.Format("{0} D{1}", name, dimension);
	}

	public bool haveFreeSlot()
	{
		return InventoryOfItems.Instance.itemsTypeCount < maxItemTypes;
	}
}
