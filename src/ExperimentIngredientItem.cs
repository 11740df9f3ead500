using System;
using UnityEngine;

// A slot of the crafting screen: an ingredient placed from the tables (x takes it back), or the result.
public class ExperimentIngredientItem : GuiElementItemWithButton
{
	public GameObject xButton;
	public TweenPosition posTween;
	public TweenScale scaleTween;
	public string unknownSpriteName = "unknown";

	// The slot and whether its item had arrived.
	public event Action<ExperimentIngredientItem, bool> OnCancelSelectedItem;
	// From, to: the item of one slot dropped on the other.
	public event Action<ExperimentIngredientItem, ExperimentIngredientItem> OnItemPosChanged;

	Vector3 spriteScale;

	protected override void Awake()
	{
		base.Awake();
		spriteScale = UIItemSprite.cachedTransform.localScale;
		if (xButton != null)
		{
			xButton.SetActive(false);
			UIEventListener.Get(xButton).onClick += delegate { CancelSelection(); };
		}
	}

	public void CancelSelection()
	{
		if (TypedContent == null)
		{
			return;
		}
		bool arrived = scaleTween != null && !scaleTween.enabled;
		if (posTween != null)
		{
			posTween.enabled = false;
		}
		if (scaleTween != null)
		{
			scaleTween.enabled = false;
		}
		xButton.SetActive(false);
		UIItemSprite.cachedTransform.localPosition = ExperimentScreen.targetItemPos;
		UIItemSprite.cachedTransform.localScale = spriteScale;
		LoadEmptyItem();
		if (OnCancelSelectedItem != null)
		{
			OnCancelSelectedItem(this, arrived);
		}
	}

	public void DisplayUnknown(bool recipeValid)
	{
		UIItemSprite.spriteName = unknownSpriteName;
		UILabelName.text = Language.Get(recipeValid ? "new_recipe" : "no_recipe");
	}

	void OnDrop(GameObject dropped)
	{
		ExperimentIngredientItem from = dropped.GetComponentInParent<ExperimentIngredientItem>();
		if (from != null && from != this && from.TypedContent != null && OnItemPosChanged != null)
		{
			OnItemPosChanged(from, this);
		}
	}
}
