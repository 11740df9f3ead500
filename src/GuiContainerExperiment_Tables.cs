/*
 * In Awake, gathers every ExperimentInvetoryItem under the tables once and wires each button to
 * OnItemSelected. The elements are refilled from InventoryOfItems on show and whenever an amount
 * changes. Owned ingredients are sorted by compare and handed to the elements in order, and the
 * unused elements are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The owned ingredients on paged tables, one per button; a tap hands the item to OnItemSelected.
public class GuiContainerExperiment_Tables : Gui
{
	public List<GameObject> Tables;
	public GuiPager pager;
	public int CurrentTableIndex;
	public Action<GuiElementItemWithButton, DimensionedInventoryItem> OnItemSelected;

	List<ExperimentInvetoryItem> items = new List<ExperimentInvetoryItem>();

	protected override void Awake()
	{
		base.Awake();
		foreach (GameObject table in Tables)
		{
			items.AddRange(table.GetComponentsInChildren<ExperimentInvetoryItem>(true));
		}
		foreach (ExperimentInvetoryItem item in items)
		{
			// A fresh local for each element, so each click handler keeps its own element.
			ExperimentInvetoryItem element = item;
			UIEventListener.Get(element.ButtonCollider.gameObject).onClick += delegate
			{
				// Taps on an element that holds no item are ignored.
				if (OnItemSelected != null && element.TypedContent != null)
				{
					OnItemSelected(element, element.TypedContent);
				}
			};
		}
		// Crafting takes ingredients: the tables show what is left.
		InventoryOfItems.Instance.OnItemAmountChanged += delegate { updateSelectedIngredients(); };
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		updateSelectedIngredients();
	}

	// Higher dimension first, then by name.
	static int compare(DimensionedInventoryItem a, DimensionedInventoryItem b)
	{
		// For example, with dimensions 3 and 1 the D3 item comes first; equal dimensions fall back
		// on the ingredients' own ordering.
		if (a.myDimension != b.myDimension)
		{
			return b.myDimension.CompareTo(a.myDimension);
		}
		return ((InventoryItemIngredient)a.inventoryItem).CompareTo((InventoryItemIngredient)b.inventoryItem);
	}

	public void updateSelectedIngredients(int index = -1)
	{
		List<DimensionedInventoryItem> owned = new List<DimensionedInventoryItem>();
		foreach (string id in InventoryOfItems.Instance.GetAllOwnedItems())
		{
			DimensionedInventoryItem item = DimensionedInventoryItem.createFromInventoryName(id);
			// Ids that don't resolve, or that aren't ingredients, are left out.
			if (item != null && item.inventoryItem is InventoryItemIngredient)
			{
				owned.Add(item);
			}
		}
		owned.Sort(compare);
		for (int i = 0; i < items.Count; i++)
		{
			// When there are more owned ingredients than elements, the extra ingredients are not
			// shown.
			items[i].gameObject.SetActive(i < owned.Count);
			if (i < owned.Count)
			{
				items[i].LoadFromContent(owned[i]);
			}
		}
	}
}
