/*
 * Awake supplies any missing part and wires the three buttons once. Each show method passes its
 * texts and callbacks through load into fields, sets the cost and close parts, then calls Show.
 * The button handlers read those fields at click time, so a later show replaces the earlier
 * callbacks. Showing places the background shade just behind the dialog and registers it with the
 * dialog manager, and hiding removes both.
 */
using UnityEngine;
using System;

// The common message dialog: a title, a text, one or two buttons and an optional cost. A tap on a
// button closes the dialog, then calls that button's callback with its parameter; the x only closes it.
// Parts the scene does not give are made as children.
public class DialogGui : GuiRoot, IDialog
{
	public static Color red = new Color(1f, 0.25f, 0.25f);
	public const string bigButtonSpriteNameNoColor = "menu-button-big-white";
	public const string smallButtonWhiteSpriteName = "menu-button-small-white";

	public UILabel titleLabel;
	public UILabel textLabel;
	public UISprite button1;
	public UILabel button1Label;
	public UISprite button2;
	public UILabel button2Label;
	public GameObject closeButton;
	public UILabel costLabel;
	public UISprite costSprite;

	/// <summary>
	/// Set by load and kept until the next show.
	/// </summary>
	private Action<object> onButton1, onButton2;
	private object param1, param2;
	/// <summary>
	/// When true, a button runs its callback without hiding the dialog.
	/// </summary>
	private bool keepOpenOnButton;

	public static DialogGui Instance
	{
		get { return FindOrCreate<DialogGui>(); }
	}

	protected override void Awake()
	{
		base.Awake();
		titleLabel = Part(titleLabel, "Title", transform);
		textLabel = Part(textLabel, "Text", transform);
		button1 = Part(button1, "Button1", transform);
		// Each button label is made under its button, so the button must be resolved first.
		button1Label = Part(button1Label, "Label", button1.transform);
		button2 = Part(button2, "Button2", transform);
		button2Label = Part(button2Label, "Label", button2.transform);
		if (closeButton == null)
		{
			// The close button is made as a UISprite so that it has a drawn component.
			closeButton = Part<UISprite>(null, "Close", transform).gameObject;
		}
		costLabel = Part(costLabel, "Cost", transform);
		costSprite = Part(costSprite, "CostSprite", transform);
		// The delegates read the fields when clicked, so they use the callbacks of the latest
		// show.
		UIEventListener.Get(button1.gameObject).onClick += delegate { clicked(onButton1, param1); };
		UIEventListener.Get(button2.gameObject).onClick += delegate { clicked(onButton2, param2); };
		UIEventListener.Get(closeButton).onClick += delegate { Hide(); };
	}

	/// <summary>
	/// Returns the part the scene gave; otherwise makes a new object named name under parent,
	/// carrying a new T.
	/// </summary>
	private T Part<T>(T given, string name, Transform parent) where T : Component
	{
		if (given != null)
		{
			return given;
		}
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	private void clicked(Action<object> callback, object param)
	{
		// The dialog hides before the callback runs, so a callback that shows this single dialog
		// again is not closed at once.
		if (!keepOpenOnButton)
		{
			Hide();
		}
		if (callback != null)
		{
			callback(param);
		}
	}

	public void showTextAndOneButtons(string title, bool redTitle, string text, string buttonText, bool bigButton, Action<object> onButton, object param, bool showCost = false, int cost = 0, bool hideClose = false, bool keepOpen = false)
	{
		load(title, text, buttonText, null, onButton, param, null, null);
		titleLabel.color = redTitle ? red : Color.white;
		button1.spriteName = bigButton ? bigButtonSpriteNameNoColor : smallButtonWhiteSpriteName;
		costLabel.gameObject.SetActive(showCost);
		// The one-button form never shows the cost sprite, even when it shows the cost.
		costSprite.gameObject.SetActive(false);
		costLabel.text = cost.ToString();
		closeButton.SetActive(!hideClose);
		keepOpenOnButton = keepOpen;
		Show();
	}

	public void showWithTitleAndCost(string title, string text, string button1Text, string button2Text, Action<object> onButton1, object param1, Action<object> onButton2, object param2, int cost, string costSpriteName)
	{
		load(title, text, button1Text, button2Text, onButton1, param1, onButton2, param2);
		titleLabel.color = Color.white;
		costLabel.gameObject.SetActive(true);
		costSprite.gameObject.SetActive(true);
		costLabel.text = cost.ToString();
		costSprite.spriteName = costSpriteName;
		closeButton.SetActive(true);
		keepOpenOnButton = false;
		Show();
	}

	// No free slot for an experiment (or a crafting); firstId is the slot that frees first.
	public void showNoSlotsAwailable(bool experiment, DimensionedRecipe recipe, int firstId)
	{
		// The slot index is shown counting from one: firstId 0 appears as slot 1.
		showTextAndOneButtons(Language.Get("no_slots_title"), false, string.Format(Language.Get(experiment ? "no_slots_experiment" : "no_slots_craft"), recipe.resultIngameName, firstId + 1), Language.Get("OK"), false, null, null);
	}

	// No free inventory slot for a new item.
	public void showNoSlotsAwailable()
	{
		showTextAndOneButtons(Language.Get("no_slots_title"), false, Language.Get("no_inventory_slot"), Language.Get("OK"), false, null, null);
	}

	public void showMissingIngredients(DimensionedRecipe recipe)
	{
		showTextAndOneButtons(Language.Get("missing_ingredients_title"), false, string.Format(Language.Get("missing_ingredients"), recipe.resultIngameName), Language.Get("OK"), false, null, null);
	}

	private void load(string title, string text, string button1Text, string button2Text, Action<object> cb1, object p1, Action<object> cb2, object p2)
	{
		titleLabel.text = title;
		textLabel.text = text;
		button1Label.text = button1Text;
		// A null second text hides the second button and leaves its label empty.
		button2.gameObject.SetActive(button2Text != null);
		button2Label.text = button2Text ?? "";
		onButton1 = cb1;
		param1 = p1;
		onButton2 = cb2;
		param2 = p2;
	}

	public override void ShowStarted()
	{
		// The shade goes to this dialog's z plus one.
		DialogBG.instance.showForZ(transform.localPosition.z);
		FunSingleton<GuiManager>.Instance.dialogManager.RegisterOpen(this);
		base.ShowStarted();
	}

	public override void HideStarted()
	{
		// Hiding takes the steps in reverse order: unregister, then hide the shade.
		base.HideStarted();
		FunSingleton<GuiManager>.Instance.dialogManager.RegisterHide(this);
		DialogBG.instance.hide();
	}
}
