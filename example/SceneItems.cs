/*
 * Seeds a new game's ingredients and recipes, then gets the crafting screen and shows it.
 * CraftingScreen builds the screen's prefab only on the first call and keeps one pooled instance
 * in the main screen's subscreen container. Every later call returns that same instance. The
 * prefab builder wires tables, a pager, slots, views and tabs into the ExperimentScreen and its
 * switching container, using small helpers that make items, slots and hidden children.
 */
using System.Collections.Generic;
using UnityEngine;

// Items and crafting: what a saved game holds and the crafting screen.
public static partial class Scene
{
	public static void BuildItems(bool newGame = true)
	{
		// A loaded game keeps the inventories from its save; only a new game gets the seeded set.
		if (newGame) SavedItems();
		// Show runs after seeding, so the screen sees the seeded inventories the first time it
		// fills.
		CraftingScreen().Show();
	}

	// A saved game's inventories: owned ingredients (two of the second dimension) and known recipes.
	public static void SavedItems()
	{
		InventoryOfItems items = InventoryOfItems.Instance;
		items.Add("Cloth", 3, true);
		items.Add("Leather", 1, true);
		items.Add("Iron ore", 1, true);
		items.Add("Coal", 2, true);
		items.Add("Wood", 1, true);
		items.Add("D2-Iron ore", 1, true);
		items.Add("D2-Leather", 1, true);
		foreach (string recipe in new[] { "Basic helmet", "Wooden helmet", "D2-Basic helmet" })
		{
			InventoryOfRecipes.Instance.Add(recipe, 1, true);
		}
	}

	// The crafting screen, got as the game gets it: a pooled instance of its inactive prefab, made
	// a subscreen of the main screen.
	public static ExperimentScreen CraftingScreen()
	{
		MainScreenSwitchableContainer main = Screens().MainScreenInstance.MainScreenSwitchableContainer;
		// The cached subscreen stops repeated calls from building and pooling a second prefab.
		if (main.GuiSubscreen_Crafting == null)
		{
			// The prefab's root is made inactive and is never activated here; only the pooled
			// copy, placed at the container's local origin, is used.
			main.GuiSubscreen_Crafting = (ExperimentScreen)CraftingScreenPrefab().InstantiateAsChildAtLocal(Vector3.zero, Quaternion.identity, main.transform);
		}
		return main.GuiSubscreen_Crafting;
	}

	/// <summary>
	/// Fills the fields that every GuiElementItemWithButton subtype needs. The collider sits on the
	/// item's own object, so Scene.Tap on that object is not refused.
	/// </summary>
	static T Item<T>(string name, Transform parent) where T : GuiElementItemWithButton
	{
		T item = Make<T>(name, parent);
		item.UIItemSprite = Make<UISprite>("Sprite", item.transform);
		item.UILabelName = Make<UILabel>("Name", item.transform);
		item.UILabelCounter = Make<UILabel>("Count", item.transform);
		item.ButtonCollider = item.gameObject.AddComponent<BoxCollider>();
		item.ButtonScale = item.gameObject.AddComponent<UIButtonScale>();
		return item;
	}

	/// <summary>
	/// An ingredient slot is an item plus a child x button, sprite "x", named so each slot's remove
	/// button can be found apart.
	/// </summary>
	static ExperimentIngredientItem Slot(string name, string xName, Transform parent)
	{
		ExperimentIngredientItem slot = Item<ExperimentIngredientItem>(name, parent);
		slot.xButton = Make<UISprite>(xName, slot.transform).gameObject;
		slot.xButton.GetComponent<UISprite>().spriteName = "x";
		return slot;
	}

	/// <summary>
	/// A child made under a parent follows that parent's active state. Deactivating the child
	/// itself keeps it hidden even after the root is activated.
	/// </summary>
	static T Hidden<T>(string name, Transform parent) where T : Component
	{
		T c = Make<T>(name, parent);
		c.gameObject.SetActive(false);
		return c;
	}

	// Two paged tables of four owned ingredients, two ingredient slots and the result, three
	// experiment slots, the views of recipes and of a slot's detail, and their tabs.
	static ExperimentScreen CraftingScreenPrefab()
	{
		ExperimentScreen screen = Make<ExperimentScreen>("CraftingScreen");
		Transform t = screen.transform;
		screen.TryItButtonCollider = Make<BoxCollider>("TryItButton", t);
		screen.TryItLabel = Make<UILabel>("TryItLabel", screen.TryItButtonCollider.transform);
		screen.TryItButtonBG = Make<UISprite>("TryItBG", t).gameObject;
		screen.ingredient1 = Slot("IngredientSlot1", "RemoveIngredient1", t);
		screen.ingredient2 = Slot("IngredientSlot2", "RemoveIngredient2", t);
		screen.result = Item<ExperimentIngredientItem>("ResultSlot", t);
		// The result slot shows no count, unlike the ingredient slots.
		screen.result.canShowCount = false;
		GuiContainerExperiment_Tables tables = Make<GuiContainerExperiment_Tables>("Tables", t);
		tables.Tables = new List<GameObject>();
		tables.pager = Make<GuiPager>("Pager", t);
		// One page sprite per table; the loop below fills both arrays together, so they stay the
		// same length.
		tables.pager.pages = new UISprite[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject table = Child("Table" + i, tables.transform);
			// Table i sits 400 * i to the right: table 0 at x 0, table 1 at x 400.
			table.transform.localPosition = new Vector3(400 * i, 0, 0);
			tables.Tables.Add(table);
			// Names run across tables (table 1 holds TableItem4 to TableItem7), so each item name
			// is unique for GameObject.Find.
			for (int j = 0; j < 4; j++) Item<ExperimentInvetoryItem>("TableItem" + (4 * i + j), table.transform);
			tables.pager.pages[i] = Make<UISprite>("Page" + i, tables.pager.transform);
			// Only page 0 starts marked on, matching table 0 as the first page.
			tables.pager.pages[i].spriteName = i == 0 ? "page-on" : "page-off";
		}
		screen.GuiContainer_ExperimentTablesInstance = tables;
		screen.DraggablePanel = Make<UIDraggablePanel>("TablesPanel", t);
		screen.DraggablePanel.gameObject.AddComponent<UIPanel>();
		screen.Table = Make<UISprite>("Table", t);
		CraftingSlots slots = Make<CraftingSlots>("CraftingSlots", t);
		slots.Slots = new CraftingSlot[3];
		for (int i = 0; i < 3; i++)
		{
			CraftingSlot slot = Make<CraftingSlot>("CraftingSlot" + i, slots.transform);
			slot.icon = Make<UISprite>("Icon", slot.transform);
			slot.timeLabel = Make<UILabel>("Time", slot.transform);
			slot.selectedMark = Hidden<UISprite>("Selected", slot.transform).gameObject;
			slot.selectedMark.GetComponent<UISprite>().spriteName = "slot-selected";
			slots.Slots[i] = slot;
		}
		screen.CraftingSlotsGui = slots;
		screen.LeftButton = Child("TablesLeft", t);
		screen.RightButton = Child("TablesRight", t);
		ExperimentSwitchingContainer sw = Make<ExperimentSwitchingContainer>("CraftingViews", t);
		GuiScreenExperimentResult detail = Hidden<GuiScreenExperimentResult>("ExperimentDetail", sw.transform);
		detail.nameLabel = Make<UILabel>("Name", detail.transform);
		detail.timeLabel = Make<UILabel>("Time", detail.transform);
		detail.resultSprite = Make<UISprite>("Sprite", detail.transform);
		sw.ExperimentDetail = detail;
		sw.GeneralScreen = Hidden<Gui>("General", sw.transform);
		sw.Recipes = Hidden<GuiContainerCraftingRecipesExp>("KnownRecipes", sw.transform);
		sw.Recipes.RecipeLabels = new UILabel[4];
		for (int i = 0; i < 4; i++) sw.Recipes.RecipeLabels[i] = Make<UILabel>("Recipe" + i, sw.Recipes.transform);
		// The order of Guis is general, recipes, then slot detail.
		sw.Guis = new Gui[] { sw.GeneralScreen, sw.Recipes, detail };
		sw.slots = slots;
		sw.BottomAnchorGui = Make<DownPannel>("BottomPanel", t);
		sw.BottomAnchorGui.button = Child("BottomHandle", sw.BottomAnchorGui.transform);
		sw.BottomTable = Child("BottomTable", t);
		sw.tabs = Make<TabContainer>("Tabs", t);
		// Two view tabs, then one tab per crafting slot (three, as in slots.Slots). selectedMarks
		// keeps this order by index.
		string[] tabs = { "GeneralTab", "RecipesTab", "Slot0Tab", "Slot1Tab", "Slot2Tab" };
		sw.tabs.selectedMarks = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			UISprite mark = Make<UISprite>(tabs[i], sw.tabs.transform);
			mark.spriteName = "tab-selected";
			sw.tabs.selectedMarks[i] = mark.gameObject;
		}
		// The slots and the screen share the one switching container.
		slots.SwitchingContainer = sw;
		screen.SwitchingContainer = sw;
		screen.cheatContent = Child("Cheat", t);
		return screen;
	}
}
