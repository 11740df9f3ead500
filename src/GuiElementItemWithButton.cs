/*
 * Shows a DimensionedInventoryItem's sprite and name, plus its owned amount from InventoryOfItems
 * when canShowCount is set. LoadEmptyItem clears the content and shows the empty sprite and blank
 * labels.
 */
using UnityEngine;

// An item shown with its sprite, name and owned count, tapped through its button.
public class GuiElementItemWithButton : GuiElementWithContent
{
	public UISprite UIItemSprite;
	public UILabel UILabelName;
	public UILabel UILabelCounter;
	public Collider ButtonCollider;
	public UIButtonScale ButtonScale;
	public bool canShowCount = true;
	// Format of the owned amount on the counter.
	public string formateString = "0";
	public string emptySpriteName = "empty";

	public DimensionedInventoryItem TypedContent
	{
		// Null when the element is empty or its content is not a DimensionedInventoryItem.
		get { return ElementContent as DimensionedInventoryItem; }
	}

	public override void LoadFromContent(object loadContent)
	{
		base.LoadFromContent(loadContent);
		// The content must be a DimensionedInventoryItem; otherwise TypedContent is null and this
		// line throws.
		UIItemSprite.spriteName = TypedContent.inventoryItem.SpriteName;
		UILabelName.text = TypedContent.ingameName;
		if (canShowCount)
		{
			UpdateAmountByInventory();
		}
	}

	public void LoadEmptyItem()
	{
		base.LoadFromContent(null);
		UIItemSprite.spriteName = emptySpriteName;
		UILabelName.text = string.Empty;
		UILabelCounter.text = string.Empty;
	}

	public long RepresentedItemAmount()
	{
		return InventoryOfItems.Instance.GetAmount(TypedContent.inventoryName);
	}

	public void UpdateAmountByInventory()
	{
		// For example, an amount of 1234 with the format "0" shows "1234".
		UILabelCounter.text = RepresentedItemAmount().ToString(formateString);
	}
}
