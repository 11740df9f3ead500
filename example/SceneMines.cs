using System;
using UnityEngine;

// Mines, map and downloads: a saved game with dimensions 1 to 3 open, the event in dimension 2,
// three free spins and a gold mine started; the mine map (shown) with its dimension button and
// dialog and its mine icons; the slot machine icon; the download panel.
public static partial class Scene
{
	public static void BuildMines(bool newGame = true)
	{
		if (newGame)
		{
			Mines(1, 3, 10, 3);
			EventOffer(2);
			SlotState(3, DateTime.Now);
		}
		MineMap map = MineMap();
		if (newGame) InGameSerializedSingleton<MineManager>.Instance.isNotTemporaryLocked(map.setter.mineIcos[3].myMine, true, -1);
		map.Show();
		SlotMachineIcon();
		Downloads();
	}

	// A saved game's mines: the active and last unlocked dimension, the last unlocked mine in it
	// and the last dimension the player was told of.
	public static MineManager Mines(int active, int last, int lastMine, int showed)
	{
		MineManager mm = InGameSerializedSingleton<MineManager>.Instance;
		mm.SerializedObject = new MineManager.MineData { activeDimension = active, lastUnlockedDimension = last, lastUnlockedMine = lastMine, showedDimensionDialog = showed };
		mm.Save();
		return mm;
	}

	// A saved game's event: the dimension its mines belong to.
	public static SpecialOfferManager EventOffer(int dimension)
	{
		SpecialOfferManager offer = InGameSerializedSingleton<SpecialOfferManager>.Instance;
		offer.SerializedObject = new SpecialOfferManager.OfferData { activeDimension = dimension };
		offer.Save();
		return offer;
	}

	// The mine map, a subscreen of the main screen, hidden until shown: the dimension button with
	// the active dimension, the dimension dialog, and in the map's scroll panel the icons of the
	// free spin, an event mine, a free mine and two gold mines (mineIcos in that order).
	public static MineMap MineMap()
	{
		MineMap map = Found<MineMap>();
		if (map != null) return map;
		SlotMachine();
		map = Make<MineMap>("MineMap");
		map.dimensionButton = SpriteNamed("DimensionButton", map.transform, "menu-button-dimension").gameObject;
		map.dimensionLabel = Make<UILabel>("DimensionLabel", map.dimensionButton.transform);
		map.dimensionDialog = DimensionDialog();
		map.setter = Make<MinemapSetter>("MapSetter", map.transform);
		map.setter.scrollRoot = MapScroll().transform;
		map.setter.freeSpinIco = MineIcon("FreeSpinMine", null, 400);
		map.setter.mineIcos = new[]
		{
			MineIcon("EventMine", new DataForMine { mineIndex = -99995 }, 300),
			MineIcon("FreeMine", new DataForMine { mineIndex = 5 }, 200),
			MineIcon("GoldMine", new DataForMine { mineIndex = 3, mineBGType = DataForMine.MineBG.forest, mineLimitedType = DataForMine.MineLimitType.PerTime }, 100),
			MineIcon("LockedGoldMine", new DataForMine { mineIndex = 7, mineBGType = DataForMine.MineBG.ice, mineLimitedType = DataForMine.MineLimitType.PerTime }, 0)
		};
		MainScreenSwitchableContainer screens = Screens().MainScreenInstance.MainScreenSwitchableContainer;
		map.transform.parent = screens.transform;
		screens.GuiSubscreen_MineMap = map;
		return map;
	}

	// Hidden; one row per unlocked dimension, a pooled copy of DimensionChoice.
	static DimensionSwitchDialog DimensionDialog()
	{
		DimensionSwitchDialog d = Make<DimensionSwitchDialog>("DimensionDialog");
		d.xButtons = new[] { SpriteNamed("DimensionClose", d.transform, "menu-button-x").gameObject };
		d.title = Label("DimensionTitle", d.transform, "Dimensions");
		d.desc = Make<UILabel>("DimensionText", d.transform);
		d.line = SpriteNamed("DimensionLine", d.transform, "menu-line").transform;
		d.panel = Panel("DimensionPanel", 1000, d.transform);
		d.table = Make<UITableWithPooledContent>("DimensionTable", d.panel.transform);
		d.table.panel = d.panel;
		d.table.contentHandler = d.table.gameObject.AddComponent<DimensionSwitchContentHandler>();
		DimensionSwitchInstantire rows = d.table.gameObject.AddComponent<DimensionSwitchInstantire>();
		d.table.instantier = rows;
		rows.parentDialog = d;
		DimensionSwitchButton b = Make<DimensionSwitchButton>("DimensionChoice");
		b.Area.Size = new Vector2(300, 100);
		b.selectButton = Label("DimensionSelect", b.transform, "PLAY").gameObject;
		b.activeBorder = SpriteNamed("DimensionActive", b.transform, "menu-border-active").gameObject;
		b.noButtonText = Label("DimensionPlaying", b.transform, "PLAYING");
		b.title = Make<UILabel>("DimensionName", b.transform);
		b.desc = Make<UILabel>("DimensionMines", b.transform);
		rows.switchButton = b;
		d.gameObject.SetActive(true);
		d.gameObject.SetActive(false);
		return d;
	}

	// A mine icon in the map's scroll panel at height y; no mine marks the free spin.
	public static EventMineIco MineIcon(string name, DataForMine mine, float y)
	{
		EventMineIco ico = Make<EventMineIco>(name);
		Transform t = ico.transform;
		ico.myMine = mine;
		ico.bg = Make<UISprite>("Bg", t);
		ico.padlock = SpriteNamed("Padlock", t, "menu-padlock").gameObject;
		ico.eventLabel = SpriteNamed("EventLabel", t, "menu-eventmine-label").gameObject;
		ico.counter = SpriteNamed("Counter", t, "menu-eventmine-counter");
		ico.labeltext = Make<UILabel>("Label", t);
		ico.bgBack = Make<UISprite>("BgBack", t);
		ico.bgFront = Make<UISprite>("BgFront", t);
		ico.particles = ico.gameObject.AddComponent<ParticleSystem>();
		t.parent = MapScroll().transform;
		t.localPosition = new Vector3(0, y, 0);
		ico.gameObject.SetActive(true);
		return ico;
	}

	public static SlotMachineIco SlotMachineIcon()
	{
		SlotMachineIco icon = Found<SlotMachineIco>();
		if (icon != null) return icon;
		SlotMachine();
		return SpriteNamed("SlotMachineIcon", Screens().MainScreenInstance.transform, "menu-slotmachine").gameObject.AddComponent<SlotMachineIco>();
	}

	// A button that fetches the music and the HD textures (run-hd.png, menu-hd.png) from
	// ResourcesManager.baseStoragePath, and their progress; the catalogue gets its preparer.
	public static DownloadProgressDisplayerd Downloads()
	{
		ResourcesManager rm = Catalogue();
		if (rm.tmpDownloadProgress != null) return rm.tmpDownloadProgress;
		rm.preparer = rm.gameObject.AddComponent<ResourcesPreparer>();
		rm.texturesToLoad = rm.preparer.tk2dTextures = new[] { new TextureLoadData { fullTextureName = "run-hd.png", smallTextureName = "run" }, new TextureLoadData { fullTextureName = "menu-hd.png", smallTextureName = "menu" } };
		rm.materials = rm.preparer.tk2dMaterials = new[] { new Material { mainTexture = new Texture2D(2, 2) { name = "run" } }, new Material { mainTexture = new Texture2D(2, 2) { name = "menu" } } };
		DownloadProgressDisplayerd shown = Make<DownloadProgressDisplayerd>("Downloads");
		shown.manager = rm;
		shown.button = Label("DownloadButton", shown.transform, "DOWNLOAD HD").gameObject;
		shown.label = Make<UILabel>("DownloadProgress", shown.transform);
		shown.bar = SpriteNamed("DownloadBar", shown.transform, "menu-progress-bar");
		rm.tmpDownloadProgress = shown;
		shown.gameObject.SetActive(true);
		return shown;
	}

	static UISprite SpriteNamed(string name, Transform parent, string sprite)
	{
		UISprite s = Make<UISprite>(name, parent);
		s.spriteName = sprite;
		return s;
	}
}
