/*
 * Tests the item, recipe, crafting and equipment code with xUnit. Most tests reset the engine,
 * clear saves with Scene.FreshSaves and load the test catalogue with Scene.Catalogue before
 * acting. Several tests call Engine.Reset a second time to show that saved state is read back into
 * new singleton instances. ItemsJobTests follow whole flows, from inventory sessions to the
 * crafting screen driven by taps and Scene.Run. ItemsRuleTests pin down single rules such as
 * dimensioned names, recipe validity, sort order and equipment effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemsJobTests
{
	[Fact]
	public void InventoryKeepsSessionAndFreeSlotRuleAndLoadsAgain()
	{
		Engine.Reset();
		Scene.FreshSaves();
		Scene.Catalogue();
		// Only two item types may be held, which decides which session items survive the save
		// below.
		InGameSerializedSingleton<InventoryControler>.Instance.maxItemTypes = 2;
		InventoryOfItems inv = InventoryOfItems.Instance;
		List<string> changes = new List<string>();
		inv.OnItemAmountChanged += (item, amount, change) => changes.Add(item + ":" + amount + ":" + change);
		// Each change is logged as item:new amount:change, so Add Coal 2 logs Coal:2:2.
		inv.Add("Coal", 2, true);
		// Wood is only registered: later anyContained finds it, yet it is not listed as owned and
		// is not counted among the two types.
		inv.registerItem("Wood");
		inv.AddSession("Coal", 3);
		inv.AddSession("Iron ore", 1);
		inv.AddSession("Stone", 4);
		// Coal and Iron ore fill both slots, so Stone ends with 0. Cloth -1 leaves no logged
		// change.
		inv.AddSession("Cloth", -1);
		// Before saving, the cumulative amount adds the session's 3 to the stored 2.
		Assert.Equal(5, inv.getCumulativeAmount("Coal"));
		inv.SaveSession();
		Assert.Equal(new[] { "Coal:2:2", "Coal:5:3", "Iron ore:1:1" }, changes);
		Assert.Equal(0, inv.GetAmount("Stone"));
		Assert.Empty(inv.GetSessionTakenItems());
		Assert.Equal(2, inv.itemsTypeCount);
		Assert.False(InGameSerializedSingleton<InventoryControler>.Instance.haveFreeSlot());
		// The second reset drops the singleton, and the new instance reads the saved amounts back.
		Engine.Reset();
		InventoryOfItems again = InventoryOfItems.Instance;
		Assert.NotSame(inv, again);
		Assert.Equal(5, again.GetAmount("Coal"));
		Assert.Equal(1, again.GetAmount("Iron ore"));
		Assert.True(again.anyContained("Wood"));
		Assert.Equal(new List<string> { "Coal", "Iron ore" }, again.GetAllOwnedItems());
	}

	[Fact]
	public void CatalogueItemsGiveSpritesCostsOrderAndRecipeMatches()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		InventoryItemIngredient ruby = rm.getIngredientByName("Ruby"), iron = rm.getIngredientByName("Iron ore"), coal = rm.getIngredientByName("Coal");
		// Ruby costs 6 in diamonds, and Iron ore costs 40 in coins.
		Assert.Equal(6, ruby.getCost);
		Assert.Equal(SpecialInvetory.Instance.DiamondItem, ruby.costSprite);
		Assert.Equal(40, iron.getCost);
		Assert.Equal(SpecialInvetory.Instance.CoinItem, iron.costSprite);
		Assert.Equal("ruby", ruby.SpriteName);
		Assert.Equal("Iron ore", iron.SpriteName);
		// Ruby has its own sprite and Iron ore uses its name. Coal gets the generic ingredient
		// sprite and an empty description.
		Assert.Equal("ingredient", coal.SpriteName);
		Assert.Equal(string.Empty, coal.Description);
		Assert.True(coal.CompareTo(iron) < 0);
		// The null item sorts before any real item, whichever side of the comparison it is on.
		Assert.Equal(1, iron.CompareTo((object)InventoryItem.nullInventoryItem));
		Assert.Equal(-1, InventoryItem.nullInventoryItem.CompareTo((object)iron));
		Assert.Equal("Item Ruby (InventoryItemIngredient)", ruby.ToString());
		Assert.True(rm.getRecipeByName("Basic Clothes").isFromIngredient("Leather", "Cloth"));
		Assert.False(rm.getRecipeByName("Golden crown").isFromIngredient("Gold nugget", "Iron ore"));
		// Special recipes print with a SPECIAL prefix and all three ingredients. Plain ones print
		// as Recipe: name = a + b=>result.
		Assert.Equal("SPECIAL recipe Crystal pickaxe: Gold nugget + Silver ore + Crystals => Crystal pickaxe ", rm.getRecipeByName("Crystal pickaxe").ToString());
		Assert.Equal("Recipe: Old lantern = Iron ore + Coal=>Old lantern", rm.getRecipeByName("Old lantern").ToString());
	}

	[Fact]
	public void CatalogueFindsRecipesByIngredientsAndFallsBackToAPlainHelmet()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		// Lookup by ingredient pair finds Basic Clothes, and a pair with no recipe gives null.
		Assert.Equal("Basic Clothes", rm.getRecipeForIngredients("Leather", "Cloth").name);
		Assert.Null(rm.getRecipeForIngredients("Gold nugget", "Silver ore"));
		// Giver 3 gets the basic-helmet sprite, and giver 8 gets the plain helmet sprite.
		Assert.Equal("basic-helmet", rm.getHelmetSpriteForGiver(3));
		Assert.Equal("helmet", rm.getHelmetSpriteForGiver(8));
		Assert.Equal(3, rm.maxNeededForIngredient("Gold nugget"));
	}

	[Fact]
	public void RandomIngredientEquipmentAndSpecialRecipeComeFromWhatIsReachable()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		rm.greatThenLevelCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, -1));
		rm.lessThenLevelCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, -1));
		InventoryOfItems.Instance.registerItem("Gold nugget");
		// Gold nugget is the only registered item, so five draws at level 1 all give it.
		for (int i = 0; i < 5; i++) Assert.Equal("Gold nugget", rm.getRandomIngredient(1).inventoryItem.name);
		InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel = 0;
		List<string> blacklisted = new List<string> { "Basic Clothes", "Basic helmet", "Wooden helmet", "Child´s ring" };
		// At level 0, with the other starter items blacklisted, five draws all give Basic pickaxe.
		for (int i = 0; i < 5; i++) Assert.Equal("Basic pickaxe", rm.getRandomAvailableEquipment(blacklisted).inventoryItem.name);
		Assert.False(rm.haveAnySpecialRecipe(0));
		// Knowing the Golden crown recipe is enough for a special recipe to be available at 8, and
		// Crystal pickaxe is the one drawn.
		InventoryOfRecipes.Instance.Add("Golden crown", 1, true);
		Assert.True(rm.haveAnySpecialRecipe(8));
		Assert.Equal("Crystal pickaxe", rm.getRandomSpecialRecipe(8));

		// Dimension 2: both helmets ask level 11, so the first one found stays unless a draw replaces it.
		InGameSerializedSingleton<MineManager>.Instance.SerializedObject = new MineManager.MineData { lastUnlockedDimension = 2 };
		InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel = 14;
		// Seed 3 fixes the ten draws, and they must include both helmets.
		UnityEngine.Random.InitState(3);
		List<string> helmets = new List<string>();
		for (int i = 0; i < 10; i++) helmets.Add(rm.getEquipmentInCategory((int)EquipmentInventory.CATEGORIES.HELMET).inventoryItem.name);
		Assert.Contains("Basic helmet", helmets);
		Assert.Contains("Wooden helmet", helmets);
	}

	[Fact]
	public void DimensionedRecipeCraftsFromItsDimensionIntoAFreeSlot()
	{
		Engine.Reset();
		Scene.FreshSaves();
		Scene.Catalogue();
		// The D3- prefix gives dimension 3 and the stats expected for it: health 8, level limit 20
		// and repair 20. The result shows as Basic helmet D3.
		DimensionedRecipe recipe = DimensionedRecipe.getTmpForName("D3-Basic helmet");
		Assert.Equal(3, recipe.myDimension);
		Assert.Equal("D3-Basic helmet", recipe.inventoryName);
		Assert.Equal(8, recipe.HealthModifier);
		Assert.Equal(20, recipe.LevelLimit);
		Assert.Equal(20, recipe.repairCoins);
		Assert.Equal("Basic helmet D3", recipe.resultIngameName);
		InventoryOfItems.Instance.Add("Iron ore", 5, true);
		InventoryOfItems.Instance.Add("D3-Leather", 1, true);
		// Plain Iron ore does not count for a D3 recipe, which needs D3-Leather and D3-Iron ore.
		Assert.False(recipe.CanBeCrafted());
		InventoryOfItems.Instance.Add("D3-Iron ore", 1, true);
		Assert.True(recipe.CanBeCrafted());
		// Slot 0 holds an experiment ending in 60 s, so Craft has to use slot 1.
		ExperimentProgressManager.Instance.slots[0] = new ExperimentProgressManager.ExperimentData { recipeName = "Wood", endTime = DateTime.Now.AddSeconds(60) };
		InventoryOfRecipes.Instance.Add("D3-Basic helmet", 1, true);
		recipe.Craft();
		ExperimentProgressManager.ExperimentData crafted = ExperimentProgressManager.Instance.getExperimentData(1);
		Assert.Equal("D3-Basic helmet", crafted.recipeName);
		Assert.Equal(3, crafted.equipmentResult.dimension);
		// Crafting spends the D3 ingredient and leaves plain Iron ore alone.
		Assert.Equal(0, InventoryOfItems.Instance.GetAmount("D3-Iron ore"));
		Assert.Equal(5, InventoryOfItems.Instance.GetAmount("Iron ore"));
		Assert.Equal(0, ExperimentProgressManager.Instance.getFirstId());
	}

	[Fact]
	public void CraftingScreenTriesANewPairCraftsAKnownOneAndReportsMissingIngredients()
	{
		Engine.Reset();
		Scene.FreshSaves();
		Scene.Catalogue();
		Scene.BuildItems();
		ExperimentScreen screen = Scene.CraftingScreen();
		ExperimentInvetoryItem[] items = screen.GuiContainer_ExperimentTablesInstance.GetComponentsInChildren<ExperimentInvetoryItem>(true);
		// D2 items come first, then the rest in name order. The eighth cell has no item and is
		// inactive.
		Assert.Equal(new[] { "D2-Iron ore", "D2-Leather", "Cloth", "Coal", "Iron ore", "Leather", "Wood", null }, Array.ConvertAll(items, i => i.gameObject.activeSelf ? i.TypedContent.inventoryName : null));
		Assert.Equal(new[] { "Basic helmet D2", "Basic helmet", "Wooden helmet", "" }, Array.ConvertAll(screen.SwitchingContainer.Recipes.RecipeLabels, l => l.text));

		// Cloth and Leather make a pair whose recipe is not yet known. The button therefore reads
		// TRY, and tapping it starts an experiment in slot 0 with no equipment result.
		Scene.Tap(items[2]);
		Scene.Tap(items[5]);
		Scene.Run(1);
		Assert.Equal("TRY", screen.TryItLabel.text);
		Assert.True(screen.TryItButtonCollider.enabled);
		Scene.Tap(screen.TryItButtonCollider);
		Assert.Equal("Basic Clothes", ExperimentProgressManager.Instance.getExperimentData(0).recipeName);
		Assert.Null(ExperimentProgressManager.Instance.getExperimentData(0).equipmentResult);
		Assert.Same(screen.SwitchingContainer.ExperimentDetail, screen.SwitchingContainer.CurrentGui);
		Assert.True(screen.CraftingSlotsGui.Slots[0].selectedMark.activeSelf);
		// Starting the experiment clears the chosen ingredients and enables Cloth's button again.
		Assert.Null(screen.ingredient1.TypedContent);
		Assert.True(items[2].ButtonCollider.enabled);
		Assert.Equal(0, screen.itemsInPosition);

		// Leather and Wood make Wooden helmet, which is listed among the known recipes, so the
		// button reads CRAFT. Only one of two Wood is owned, shown as 1 / 2 in red, so crafting
		// refuses with a dialog.
		Scene.Tap(items[5]);
		Scene.Tap(items[6]);
		Scene.Run(1);
		Assert.Equal("CRAFT", screen.TryItLabel.text);
		Assert.Equal("1 / 1", screen.ingredient1.UILabelCounter.text);
		Assert.Equal("1 / 2", screen.ingredient2.UILabelCounter.text);
		Assert.Equal(DialogGui.red, screen.ingredient2.UILabelCounter.color);
		Scene.Tap(screen.TryItButtonCollider);
		Assert.Equal("You need more ingredients to craft Wooden helmet.", DialogGui.Instance.textLabel.text);
		Assert.False(ExperimentProgressManager.Instance.inUse(1));
		Scene.Tap(screen.ingredient1.xButton);
		Scene.Tap(screen.ingredient2.xButton);

		// D2-Leather and D2-Iron ore craft Basic helmet at dimension 2 into slot 1 and use up the
		// D2-Leather. Afterwards the first cell shows Cloth instead of D2-Iron ore.
		Scene.Tap(items[1]);
		Scene.Tap(items[0]);
		Scene.Run(1);
		Assert.Equal("CRAFT", screen.TryItLabel.text);
		Scene.Tap(screen.TryItButtonCollider);
		EquipmentItemData crafted = ExperimentProgressManager.Instance.getExperimentData(1).equipmentResult;
		Assert.Equal("Basic helmet", crafted.itemName);
		Assert.Equal(2, crafted.dimension);
		Assert.Equal(0, InventoryOfItems.Instance.GetAmount("D2-Leather"));
		Assert.Equal("Cloth", items[0].TypedContent.inventoryName);

		// Both experiments are set to have ended a second ago, so one frame later slot 0 reads
		// Done.
		ExperimentProgressManager.Instance.slots[0].endTime = DateTime.Now.AddSeconds(-1);
		ExperimentProgressManager.Instance.slots[1].endTime = DateTime.Now.AddSeconds(-1);
		Scene.Run(1);
		Assert.Equal("Done", screen.CraftingSlotsGui.Slots[0].timeLabel.text);
		// Collecting slot 0 adds the Basic Clothes recipe, frees the slot and opens its detail.
		// Tapping slot 1 then puts the helmet, still at dimension 2, into the helmet list and
		// frees that slot.
		screen.LoadParameters(EndScreen.NotificationType.experimentInSlotEnded0);
		Assert.Equal(1, InventoryOfRecipes.Instance.GetAmount("Basic Clothes"));
		Assert.False(ExperimentProgressManager.Instance.inUse(0));
		Assert.Equal("Basic Clothes", screen.SwitchingContainer.ExperimentDetail.nameLabel.text);
		Scene.Tap(screen.CraftingSlotsGui.Slots[1]);
		Assert.Equal(2, EquipmentInventory.Instance.data.Inventories[(int)EquipmentInventory.CATEGORIES.HELMET][0].dimension);
		Assert.False(ExperimentProgressManager.Instance.inUse(1));

		// RightButton turns the table to page 1 and lights that page's pager mark.
		Scene.Tap(screen.RightButton);
		Assert.Equal(1, screen.GuiContainer_ExperimentTablesInstance.CurrentTableIndex);
		Assert.Equal("page-on", screen.GuiContainer_ExperimentTablesInstance.pager.pages[1].spriteName);
	}

	[Fact]
	public void EquipmentSaveDataKeepsSixCategoryListsAndLoadsAgain()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		SerializableEquipmentDataObject data = EquipmentInventory.Instance.data;
		// There is one list per equipment category, six in all.
		Assert.Equal(6, data.Inventories.Count);
		EquipmentItemData ring = data.Add(rm.getEquipmentByName("Cheap ring"), EquipmentItemData.EquipmentGenerateType.found, 2);
		EquipmentItemData helmet = data.Add(rm.getEquipmentByName("Basic helmet"), EquipmentItemData.EquipmentGenerateType.crafted, 1);
		Assert.Same(ring, data.Inventories[(int)EquipmentInventory.CATEGORIES.RING][0]);
		// Removing with the wrong category leaves the ring list as it was. Without a category, the
		// helmet is removed from its own list.
		data.Remove(helmet, EquipmentInventory.CATEGORIES.RING);
		Assert.Single(data.Inventories[(int)EquipmentInventory.CATEGORIES.RING]);
		data.Remove(helmet);
		Assert.Empty(data.Inventories[(int)EquipmentInventory.CATEGORIES.HELMET]);
		data.EquippedItems[(int)EquipmentInventory.CATEGORIES.RING] = 0;
		data.sellItems = 3;
		// Saved state survives the reset: the ring keeps its name, dimension and source, and
		// sellItems stays 3. Slot 0 was never equipped and loads as -1.
		EquipmentInventory.Instance.SaveImmediately();
		Engine.Reset();
		Scene.Catalogue();
		SerializableEquipmentDataObject loaded = EquipmentInventory.Instance.data;
		Assert.NotSame(data, loaded);
		EquipmentItemData ringAgain = loaded.Inventories[(int)EquipmentInventory.CATEGORIES.RING][0];
		Assert.Equal("Cheap ring", ringAgain.itemName);
		Assert.Equal(2, ringAgain.dimension);
		Assert.Equal(EquipmentItemData.EquipmentGenerateType.found, ringAgain.source);
		Assert.Equal(3, (int)loaded.sellItems);
		Assert.Equal(-1, loaded.EquippedItems[0]);
	}
}

public class ItemsRuleTests
{
	[Fact]
	public void DimensionedIdsRoundTripAndValuesGrowWithDimension()
	{
		// Dimension 1 keeps the plain name, and higher dimensions add a D<n>- prefix.
		Assert.Equal("Sword", InventoryControler.getDimensionedID("Sword", 1));
		Assert.Equal("D3-Sword", InventoryControler.getDimensionedID("Sword", 3));
		Assert.Equal("Sword", InventoryControler.getBaseNameForFull("D3-Sword"));
		// Only a D followed by digits and a hyphen is stripped, so D- and D3 without the hyphen
		// stay.
		Assert.Equal("D-Sword", InventoryControler.getBaseNameForFull("D-Sword"));
		Assert.Equal("D3Sword", InventoryControler.getBaseNameForFull("D3Sword"));
		Assert.Equal("Sword", InventoryControler.getNameByDimension("Sword", 1));
		// Worked values: health 4 at dimension 1 stays 4, and magic 4 at dimension 2 becomes 6.
		// Cost 900 at dimension 3 becomes 1800, and level 5 becomes 15 at dimension 2.
		Assert.Equal(4, EquipmentItemData.recomputeHealt(4, 1, 0));
		Assert.Equal(6, EquipmentItemData.recomputeMagic(4, 2, 0));
		Assert.Equal(1800f, EquipmentItemData.recomputeCost(900, 3));
		Assert.Equal(5, EquipmentItemData.recomputeLevelRequirement(5, 1));
		Assert.Equal(15, EquipmentItemData.recomputeLevelRequirement(5, 2));
	}

	[Fact]
	public void RecipesOfMixedDimensionsAreInvalidAndSortByDimensionThenStrength()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		DimensionedRecipe mixed = new DimensionedRecipe();
		mixed.loadFromIngredients(DimensionedInventoryItem.createFromItem(rm.getIngredientByName("Cloth"), 1), DimensionedInventoryItem.createFromItem(rm.getIngredientByName("Leather"), 2));
		// Ingredients from dimensions 1 and 2 cannot form a valid recipe.
		Assert.False(mixed.isValid);
		// The same item and dimension give back the same instance.
		Assert.Same(DimensionedInventoryItem.createFromItem(rm.getIngredientByName("Cloth"), 2), DimensionedInventoryItem.createFromItem(rm.getIngredientByName("Cloth"), 2));
		List<DimensionedRecipe> recipes = new List<DimensionedRecipe>();
		foreach (string name in new[] { "Basic helmet", "Nothing", "D2-Child´s ring", "Worker´s clothes" })
		{
			DimensionedRecipe r = new DimensionedRecipe();
			r.loadFromName(name);
			recipes.Add(r);
		}
		// Sorting puts the D2 recipe first, then Worker´s clothes ahead of Basic helmet, and the
		// invalid Nothing last.
		recipes.Sort();
		Assert.Equal(new[] { "D2-Child´s ring", "Worker´s clothes", "Basic helmet" }, recipes.GetRange(0, 3).ConvertAll(r => r.inventoryName));
		Assert.False(recipes[3].isValid);
	}

	[Fact]
	public void ARecipeInAnExperimentIsNotTriedAgainAndAKnownOneNeedsItsIngredients()
	{
		Engine.Reset();
		Scene.FreshSaves();
		Scene.Catalogue();
		ExperimentProgressManager exp = ExperimentProgressManager.Instance;
		DimensionedRecipe recipe = DimensionedRecipe.getTmpForName("Old lantern");
		// The recipe can start once. While it is in slot 0, it cannot start again in slot 1.
		Assert.True(exp.startExperiment(recipe, 0));
		Assert.False(exp.startExperiment(recipe, 1));
		Assert.False(InventoryOfRecipes.Instance.canGenerate("Old lantern"));
		InventoryOfRecipes.Instance.Add("Old lantern", 1, true);
		// Knowing the recipe is not enough without its ingredients, and none were given.
		Assert.False(exp.startExperiment(recipe, 1));
	}

	[Fact]
	public void EquippedItemsGiveEffectsForARun()
	{
		Engine.Reset();
		Scene.FreshSaves();
		ResourcesManager rm = Scene.Catalogue();
		SerializableEquipmentDataObject data = EquipmentInventory.Instance.data;
		// Three dimension-3 items are equipped, each at index 0 of its category.
		foreach (string name in new[] { "Cheap necklace", "Golden crown", "Cheap ring" })
		{
			EquipmentItemData item = data.Add(rm.getEquipmentByName(name), EquipmentItemData.EquipmentGenerateType.found, 3);
			data.EquippedItems[(int)item.Category] = 0;
		}
		// Effects are computed when a run starts: poison immunity is doubled, a bomb shield is on
		// and damage from Enemy is halved.
		AttributeManager.Instance.setMinerAttributesForStartGame();
		EquipmentInventory.ItemsEffects effects = EquipmentInventory.Instance.getCachedItemsEffects();
		Assert.True(effects.doubledPoisonImunity);
		Assert.True(effects.bombShiels);
		Assert.Equal(0.5f, EquipmentInventory.Instance.getDamageMult(false, "Enemy"));
		// Removing the shield lasts only until the next run start, which brings it back.
		EquipmentInventory.Instance.removeBombShield();
		Assert.False(EquipmentInventory.Instance.getCachedItemsEffects().bombShiels);
		AttributeManager.Instance.setMinerAttributesForStartGame();
		Assert.True(EquipmentInventory.Instance.getCachedItemsEffects().bombShiels);
	}
}
