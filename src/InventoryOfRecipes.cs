using UnityEngine;

public class InventoryOfRecipes : Inventory<string>
{
	static InventoryOfRecipes instance;

	public static InventoryOfRecipes Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindOrCreate<InventoryOfRecipes>();
			}
			return instance;
		}
	}

	// A recipe can be handed out only while it is neither known nor being experimented on.
	public bool canGenerate(string recipeId)
	{
		return GetAmount(recipeId) < 1 && !InGameSerializedSingleton<ExperimentProgressManager>.Instance.experimenting(recipeId);
	}
}
