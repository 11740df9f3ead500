/*
 * On each show, collects the known recipes whose category number equals category, sorts them, and
 * writes their result names into the fixed labels.
 */
using System.Collections.Generic;
using UnityEngine;

// The known recipes of one category (DimensionedRecipe.getCategoryNumber: 0-5 by result, 6 special), best first.
public class GuiContainerCraftingRecipesExp : Gui
{
	public UILabel[] RecipeLabels;
	public int category;

	public override void LoadParameters(params object[] Parameters)
	{
		base.LoadParameters(Parameters);
		// A missing or non-int first parameter keeps the previous category.
		if (Parameters.Length > 0 && Parameters[0] is int)
		{
			category = (int)Parameters[0];
		}
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		List<DimensionedRecipe> known = new List<DimensionedRecipe>();
		foreach (string name in InventoryOfRecipes.Instance.GetAllOwnedItems())
		{
			if (DimensionedRecipe.getCategoryNumber(name) == category)
			{
				DimensionedRecipe recipe = new DimensionedRecipe();
				recipe.loadFromName(name);
				known.Add(recipe);
			}
		}
		known.Sort();
		for (int i = 0; i < RecipeLabels.Length; i++)
		{
			// Labels beyond the number of known recipes are disabled and cleared.
			RecipeLabels[i].enabled = i < known.Count;
			RecipeLabels[i].text = i < known.Count ? known[i].resultIngameName : string.Empty;
		}
	}
}
