using System;
using UnityEngine;

// The framework's part: ads, the screens' frame (main screen, front panel, targets), the dialog,
// the mine map's scroll panel with its coins, the clouds behind it; a mover with a trail (tests).
public static partial class Scene
{
	public static void BuildFramework()
	{
		Ads();
		Screens();
		Dialog();
		for (int i = 0; i < 3; i++)
		{
			Coin(i, new Vector3(-100 + 100 * i, -150, 0));
		}
		UIPanel clouds = Panel("CloudPanel", 800, Screens().MainScreenInstance.transform);
		Parallax(MapScroll(), CloudStrip(clouds));
	}

	// The one already in the scene, inactive ones too.
	public static T Found<T>() where T : UnityEngine.Object
	{
		T[] all = Resources.FindObjectsOfTypeAll<T>();
		return all.Length > 0 ? all[0] : null;
	}

	public static ChartboostManager Ads()
	{
		ChartboostManager ads = Found<ChartboostManager>();
		if (ads != null) return ads;
		ads = Make<ChartboostManager>("Ads");
		ads.androidAppId = "android-id";
		ads.androidAppSignature = "android-signature";
		ads.gameObject.SetActive(true);
		Make<GameController>("Game").gameObject.SetActive(true);
		return ads;
	}

	// The screens' holder: MainScreen (its Subscreens for the other areas to fill), the front panel
	// with one target per MoverSpriteTarget, the gained-item sprite and the explanation marks.
	public static ScreenGuiContainer Screens()
	{
		ScreenGuiContainer screens = Found<ScreenGuiContainer>();
		if (screens != null) return screens;
		screens = Make<ScreenGuiContainer>("Screens");
		MainScreen main = Make<MainScreen>("MainScreen", screens.transform);
		main.MainScreenSwitchableContainer = Make<MainScreenSwitchableContainer>("Subscreens", main.transform);
		screens.MainScreenInstance = main;
		screens.frontPanel = Make<UIPanel>("Front", screens.transform).transform;
		string[] names = Enum.GetNames(typeof(ScreenGuiContainer.MoverSpriteTarget));
		screens.targets = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			screens.targets[i] = Child(names[i] + "Target", screens.frontPanel).transform;
			screens.targets[i].localPosition = new Vector3(-180 + 60 * i, 360, 0);
		}
		screens.moverPrefab = Make<GainedItemSpriteMover>("GainedItem");
		screens.moverPrefab.sprite = screens.moverPrefab.gameObject.AddComponent<UISprite>();
		ExplanantionMarks marks = Make<ExplanantionMarks>("Marks", main.transform);
		marks.craftingMark = Mark("CraftingMark", marks.transform);
		marks.mineMapMark = Mark("MineMapMark", marks.transform);
		screens.gameObject.SetActive(true);
		return screens;
	}

	static GameObject Mark(string name, Transform parent)
	{
		UISprite mark = Make<UISprite>(name, parent);
		mark.spriteName = "explanation-mark";
		mark.gameObject.SetActive(false);
		return mark.gameObject;
	}

	// The message dialog and its shade, both hidden, and the GuiManager that lists open dialogs.
	public static DialogGui Dialog()
	{
		DialogGui dialog = Found<DialogGui>();
		if (dialog != null) return dialog;
		if (Found<GuiManager>() == null) Make<GuiManager>("GuiManager").gameObject.SetActive(true);
		UISprite shade = Make<UISprite>("DialogBG");
		shade.spriteName = "dialog-bg";
		shade.gameObject.AddComponent<DialogBG>();
		dialog = Make<DialogGui>("Dialog");
		dialog.titleLabel = Make<UILabel>("DialogTitle", dialog.transform);
		dialog.textLabel = Make<UILabel>("DialogText", dialog.transform);
		dialog.button1 = Make<UISprite>("DialogButton1", dialog.transform);
		dialog.button1Label = Make<UILabel>("DialogButton1Label", dialog.button1.transform);
		dialog.button2 = Make<UISprite>("DialogButton2", dialog.transform);
		dialog.button2.spriteName = DialogGui.smallButtonWhiteSpriteName;
		dialog.button2Label = Make<UILabel>("DialogButton2Label", dialog.button2.transform);
		UISprite close = Make<UISprite>("DialogClose", dialog.transform);
		close.spriteName = "menu-button-x";
		dialog.closeButton = close.gameObject;
		dialog.costLabel = Make<UILabel>("DialogCost", dialog.transform);
		dialog.costSprite = Make<UISprite>("DialogCostSprite", dialog.transform);
		return dialog;
	}

	public static UIPanel Panel(string name, float clipHeight, Transform parent = null)
	{
		UIPanel panel = Make<UIPanel>(name, parent);
		panel.clipRange = new Vector4(0, 0, 400, clipHeight);
		panel.gameObject.SetActive(true);
		return panel;
	}

	static UIPanel mapScroll;

	// The mine map's scroll panel (MinemapSetter.scrollRoot): the mine icons and coins sit in it.
	public static UIPanel MapScroll()
	{
		if (mapScroll == null) mapScroll = Panel("MapScroll", 800, Screens().MainScreenInstance.transform);
		return mapScroll;
	}

	static CoinInMineMap coinPrefab;

	// A pooled coin on the map, as the map places one for its index.
	public static CoinInMineMap Coin(int index, Vector3 at)
	{
		if (coinPrefab == null)
		{
			coinPrefab = Make<CoinInMineMap>("Coin");
			coinPrefab.mySpritre = coinPrefab.gameObject.AddComponent<UISprite>();
			coinPrefab.boxCollider = coinPrefab.gameObject.AddComponent<BoxCollider>();
		}
		CoinInMineMap coin = (CoinInMineMap)coinPrefab.PoolInstantiate();
		coin.transform.parent = MapScroll().transform;
		coin.transform.localPosition = at;
		coin.setFor(index);
		return coin;
	}

	// Ten clouds of 200 x 150 (100 high in the strip), the table's top 300 over the panel's centre.
	public static UITableWithPooledContent CloudStrip(UIPanel panel)
	{
		CloudLoader prefab = Make<CloudLoader>("Cloud");
		prefab.mySprite = Make<UISprite>("CloudSprite", prefab.transform);
		prefab.mySprite.transform.localScale = new Vector3(200, 150, 1);
		UITableWithPooledContent table = Make<UITableWithPooledContent>("Clouds", panel.transform);
		CloudContenthandler handler = table.gameObject.AddComponent<CloudContenthandler>();
		handler.spriteNameA = "cloud-a";
		handler.spriteNameB = "cloud-b-long-name";
		CloudInstantier instantier = table.gameObject.AddComponent<CloudInstantier>();
		instantier.contentToShow = prefab;
		table.contentHandler = handler;
		table.instantier = instantier;
		table.panel = panel;
		table.transform.localPosition = new Vector3(0, 300, 0);
		return table;
	}

	// The table's panel follows "followed" by half its scroll; the checker shows the table.
	public static MoveChecker Parallax(UIPanel followed, UITableWithPooledContent table)
	{
		MoveChecker checker = Make<MoveChecker>("Parallax");
		checker.checkedTransform = followed.transform;
		checker.checkedPanel = followed;
		checker.myTransform = table.panel.transform;
		checker.myPanel = table.panel;
		checker.pooledTable = new[] { table };
		checker.diffMult = 0.5f;
		checker.gameObject.SetActive(true);
		return checker;
	}

	// A worm that sets off after a second, 4 up a second, dropping pooled slime every 1.5.
	public static ObjectMoverWithTrail Mover(Transform parent)
	{
		PoolableObject slime = Make<PoolableObject>("Slime");
		slime.gameObject.AddComponent<UISprite>().spriteName = "slime-trail";
		ObjectMoverWithTrail mover = Make<ObjectMoverWithTrail>("Worm", parent);
		mover.gameObject.AddComponent<UISprite>().spriteName = "worm";
		mover.TransformToMove = mover.transform;
		mover.moveOnlyWithMiner = false;
		mover.speed = new Vector3(0, 4, 0);
		mover.Target = new Vector3(0, 5, 0);
		mover.generate = slime;
		return mover;
	}
}
