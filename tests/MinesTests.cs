using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public abstract class MinesKit
{
	public static string Fresh()
	{
		Engine.Reset();
		string d = Path.Combine(Path.GetTempPath(), "mines-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(d);
		Application.persistentDataPath = d;
		return d;
	}

	public static T Make<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	public static GameObject Child(string name, Transform parent)
	{
		return Make<Transform>(name, parent).gameObject;
	}

	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static MineManager Mines(int active, int last, int lastMine, int showed)
	{
		MineManager mm = InGameSerializedSingleton<MineManager>.Instance;
		MineManager.MineData d = (MineManager.MineData)mm.SerializedObject;
		d.activeDimension = active;
		d.lastUnlockedDimension = last;
		d.lastUnlockedMine = lastMine;
		d.showedDimensionDialog = showed;
		return mm;
	}

	public static void Tap(GameObject go)
	{
		go.SendMessage("OnClick");
	}

	public static void StepUntil(Func<bool> done)
	{
		for (int i = 0; i < 400 && !done(); i++)
		{
			Engine.Step(0.1f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	public static spinnMachine Spinner()
	{
		GameObject go = Root("spinn");
		spinnMachine s = go.AddComponent<spinnMachine>();
		s.hideObject = Child("hide", go.transform);
		s.startSpinButton = Child("start", go.transform);
		s.startSpinHelper = Child("helper", go.transform);
		s.winClick = Child("winClick", go.transform);
		s.freeLabel = Child("free", go.transform);
		s.winTransform = Child("win", go.transform).transform;
		s.spinners = new SpriteSpinner[0];
		s.leverParticles = new ParticleSystem[0];
		s.jackpot = Make<GlowBlicker>("jackpot", go.transform);
		s.jackpot.glow = Make<UISprite>("glow", go.transform);
		s.freeText = Make<UILabel>("freeText", go.transform);
		go.SetActive(true);
		return s;
	}

	public static MineMap Map(DimensionSwitchDialog dialog)
	{
		GameObject go = Root("map");
		MineMap map = go.AddComponent<MineMap>();
		map.dimensionDialog = dialog;
		map.dimensionButton = Child("dimButton", go.transform);
		map.setter = Make<MinemapSetter>("setter", go.transform);
		map.setter.scrollRoot = Child("scroll", go.transform).transform;
		map.setter.mineIcos = new EventMineIco[0];
		go.SetActive(true);
		return map;
	}

	public static DimensionSwitchDialog Dialog()
	{
		GameObject go = Root("dimDialog");
		DimensionSwitchDialog d = go.AddComponent<DimensionSwitchDialog>();
		d.xButtons = new GameObject[] { Child("x", go.transform) };
		d.title = Make<UILabel>("title", go.transform);
		d.desc = Make<UILabel>("desc", go.transform);
		d.line = Child("line", go.transform).transform;
		d.panel = Make<UIPanel>("panel", go.transform);
		d.panel.clipRange = new Vector4(0, 0, 400, 1000);
		d.table = Make<UITableWithPooledContent>("table", d.panel.transform);
		d.table.panel = d.panel;
		d.table.contentHandler = d.table.gameObject.AddComponent<DimensionSwitchContentHandler>();
		DimensionSwitchInstantire inst = d.table.gameObject.AddComponent<DimensionSwitchInstantire>();
		d.table.instantier = inst;
		inst.parentDialog = d;
		GameObject b = Root("dimButton");
		DimensionSwitchButton button = b.AddComponent<DimensionSwitchButton>();
		button.Area.Size = new Vector2(300, 100);
		button.selectButton = Child("select", b.transform);
		button.activeBorder = Child("border", b.transform);
		button.noButtonText = Make<UILabel>("noButton", b.transform);
		button.title = Make<UILabel>("title", b.transform);
		button.desc = Make<UILabel>("desc", b.transform);
		inst.switchButton = button;
		go.SetActive(true);
		go.SetActive(false);
		return d;
	}

	public static EventMineIco Ico(string name)
	{
		GameObject go = Root(name);
		EventMineIco ico = go.AddComponent<EventMineIco>();
		ico.bg = Make<UISprite>("bg", go.transform);
		ico.padlock = Child("padlock", go.transform);
		ico.eventLabel = Child("eventLabel", go.transform);
		ico.counter = Make<UISprite>("counter", go.transform);
		ico.labeltext = Make<UILabel>("label", go.transform);
		ico.bgBack = Make<UISprite>("bgBack", go.transform);
		ico.bgFront = Make<UISprite>("bgFront", go.transform);
		ico.particles = ico.gameObject.AddComponent<ParticleSystem>();
		go.SetActive(true);
		return ico;
	}
}

public class MinesDimensionTests : MinesKit
{
	[Fact]
	public void DialogListsUnlockedDimensionsAndTapSwitchesTheMap()
	{
		Fresh();
		MineManager mm = Mines(1, 3, 10, 1);
		DimensionSwitchDialog dialog = Dialog();
		MineMap map = Map(dialog);
		Tap(map.dimensionButton);
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("Choose the dimension to play in.", dialog.desc.text);
		DimensionSwitchButton[] buttons = dialog.table.GetComponentsInChildren<DimensionSwitchButton>();
		Array.Sort(buttons, (a, b) => ((int)a.GetContent()).CompareTo((int)b.GetContent()));
		Assert.Equal(new[] { "Mines 1 - 250", "Mines 251 - 495", "Mines 496 - 740" }, Array.ConvertAll(buttons, b => b.desc.text));
		Assert.True(buttons[0].activeBorder.activeSelf && !buttons[0].selectButton.activeSelf);
		Tap(buttons[1].selectButton);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(2, mm.getActiveDimension);
		Assert.Equal(3, mm.showedDimensionDialog);
	}

	[Fact]
	public void NewDimensionIsAnnouncedOnceWhenTheMapShows()
	{
		Fresh();
		MineManager mm = Mines(1, 2, 0, 1);
		DimensionSwitchDialog dialog = Dialog();
		MineMap map = Map(dialog);
		map.Show();
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("You reached mine 250, a new dimension is open!", dialog.desc.text);
		Tap(dialog.xButtons[0]);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(2, mm.showedDimensionDialog);
		map.Hide();
		map.Show();
		Assert.False(dialog.gameObject.activeSelf);
	}
}

public class MinesRulesTests : MinesKit
{
	[Fact]
	public void UnlocksFollowDimensionsAndTimeLocksAreSaved()
	{
		Fresh();
		MineManager mm = Mines(2, 3, 10, 3);
		Assert.True(mm.isMineUnlocked(new DataForMine { mineIndex = 10 }, 3));
		Assert.False(mm.isMineUnlocked(new DataForMine { mineIndex = 11 }, 3));
		Assert.False(mm.isMineUnlocked(new DataForMine { mineIndex = -99995 }, 4));
		Assert.Equal(11, mm.getBaseMineMultiplier(mm.totalyLastUnlockedMine));
		DataForMine gold = new DataForMine { mineIndex = 4, mineLimitedType = DataForMine.MineLimitType.PerTime };
		Assert.True(mm.tryPlayMine(gold, true));
		Assert.Equal(254, mm.lastStartedMine);
		Engine.Reset();
		mm = InGameSerializedSingleton<MineManager>.Instance;
		Assert.Equal(254, mm.lastStartedMine);
		Assert.False(mm.isNotTemporaryLocked(gold, false, -1));
		Assert.True(mm.isNotTemporaryLocked(gold, false, 3));
		Assert.InRange(mm.getLockTime(gold, 2).TotalHours, 3.99, 4.0);
		Assert.False(mm.tryPlayMine(gold, false));
		Assert.Equal("Mine locked", DialogGui.Instance.titleLabel.text);
	}

	[Fact]
	public void CountdownFillsWithTheLockAndEndsWithIt()
	{
		Fresh();
		MineManager mm = Mines(1, 1, 2, 1);
		DataForMine gold = new DataForMine { mineIndex = 2, mineBGType = DataForMine.MineBG.ice, mineLimitedType = DataForMine.MineLimitType.PerTime };
		mm.isNotTemporaryLocked(gold, true, -1);
		EventMineIco ico = Ico("ico");
		ico.loadFromData(gold, null);
		MineManager.MineData d = (MineManager.MineData)mm.SerializedObject;
		d.lockStarts["1:2"] = DateTime.Now - TimeSpan.FromHours(3);
		Engine.Step(0.1f);
		Assert.InRange(ico.counter.fillAmount, 0.24f, 0.26f);
		d.lockStarts["1:2"] = DateTime.Now - TimeSpan.FromHours(5);
		Engine.Step(0.1f);
		Assert.False(ico.counter.gameObject.activeSelf);
		Assert.False(ico.padlock.activeSelf);
	}
}

public class MinesEventIcoTests : MinesKit
{
	[Fact]
	public void IconsShowTheirMineAndTapsOpenSwitchOrPlay()
	{
		Fresh();
		MineManager mm = Mines(1, 2, 20, 2);
		((SpecialOfferManager.OfferData)InGameSerializedSingleton<SpecialOfferManager>.Instance.SerializedObject).activeDimension = 2;
		spinnMachine spinn = Spinner();
		MineMap map = Map(Dialog());
		MainScreen main = Root("main").AddComponent<MainScreen>();
		main.MainScreenSwitchableContainer = main.gameObject.AddComponent<MainScreenSwitchableContainer>();
		main.MainScreenSwitchableContainer.GuiSubscreen_MineMap = map;
		ScreenGuiContainer.Instance.MainScreenInstance = main;
		EventMineIco ico = Ico("ico");
		ico.transform.parent = map.setter.scrollRoot;
		ico.transform.localPosition = new Vector3(0, 300, 0);
		map.setter.mineIcos = new[] { ico };

		ico.loadFromData(null, map.setter);
		Assert.Equal("menu-eventmine-slotmachine", ico.bg.spriteName);
		Tap(ico.gameObject);
		Assert.True(spinn.gameObject.activeSelf);

		DataForMine ev = new DataForMine { mineIndex = -99995 };
		ico.loadFromData(ev, map.setter);
		Assert.Equal("menu-eventmine-event", ico.bg.spriteName);
		Assert.True(ico.eventLabel.activeSelf && !ico.padlock.activeSelf);
		Tap(ico.gameObject);
		Assert.Equal(2, mm.getActiveDimension);
		Assert.Null(mm.selectedMineData);
		StepUntil(() => map.setter.scrollRoot.localPosition.y == -300);
		Tap(ico.gameObject);
		Assert.Same(ev, mm.selectedMineData);

		DataForMine free = new DataForMine { mineIndex = 5 };
		ico.loadFromData(free, map.setter);
		ico.checkParticles();
		Assert.Equal("menu-eventmine-last", ico.bg.spriteName);
		Assert.True(ico.particles.isPlaying);
		Tap(ico.gameObject);
		Assert.Same(free, mm.selectedMineData);
		ico.checkParticles();
		Assert.False(ico.particles.isPlaying);

		DataForMine gold = new DataForMine { mineIndex = 3, mineBGType = DataForMine.MineBG.forest, mineLimitedType = DataForMine.MineLimitType.PerTime };
		mm.isNotTemporaryLocked(gold, true, -1);
		ico.loadFromData(gold, map.setter);
		Assert.Equal("menu-eventmine-green", ico.bg.spriteName);
		Assert.True(ico.padlock.activeSelf && ico.counter.gameObject.activeSelf);
		Tap(ico.gameObject);
		Assert.Same(free, mm.selectedMineData);
		Assert.Equal("Mine locked", DialogGui.Instance.titleLabel.text);
	}
}

public class MinesSlotIcoTests : MinesKit
{
	[Fact]
	public void SlotIconOpensTheMachineOnlyOnceTheTutorialAllows()
	{
		Fresh();
		spinnMachine spinn = Spinner();
		GameObject icon = Root("slotIco");
		icon.AddComponent<SlotMachineIco>();
		icon.SetActive(true);
		Tap(icon);
		Assert.False(spinn.gameObject.activeSelf);
		Assert.Equal("Locked", DialogGui.Instance.titleLabel.text);
		InGameSerializedSingleton<TutorialProgressManager>.Instance.craftTutorialState = TutorialProgressManager.CraftingTutorialState.finished;
		Tap(icon);
		Assert.True(spinn.gameObject.activeSelf);
	}
}

public class MinesDownloadTests : MinesKit
{
	static readonly DataForMine.MineBG forest = DataForMine.MineBG.forest;

	static ResourcesManager Manager(string dir, params string[] files)
	{
		string storage = Path.Combine(dir, "storage");
		Directory.CreateDirectory(Path.Combine(storage, "android"));
		foreach (string f in files)
		{
			File.WriteAllText(Path.Combine(storage, f), Path.GetFileName(f) + "\n");
		}
		ResourcesManager.baseStoragePath = "file://" + storage + "/";
		GameObject go = Root("resources");
		ResourcesManager rm = go.AddComponent<ResourcesManager>();
		rm.loaded = true;
		rm.menuBundle = new ResourcesManager.BundlesToLoad[0];
		rm.allBundles = new List<ResourcesManager.BundlesToLoad> { new ResourcesManager.BundlesToLoad { androidName = "forest-bg", versionBundle = 1, forWorld = forest } };
		rm.preparer = go.AddComponent<ResourcesPreparer>();
		go.SetActive(true);
		DownloadProgressDisplayerd shown = Root("progress").AddComponent<DownloadProgressDisplayerd>();
		shown.manager = rm;
		shown.label = Make<UILabel>("label", shown.transform);
		shown.bar = Make<UISprite>("bar", shown.transform);
		shown.gameObject.SetActive(true);
		return rm;
	}

	static float Music(ResourcesManager rm)
	{
		float last = 0;
		bool done = false;
		rm.musicDownloading += (d, p) => { last = p; done |= d; };
		rm.downloadMusic(true);
		StepUntil(() => done);
		return last;
	}

	[Fact]
	public void MusicAndBundleAreFetchedIntoTheCache()
	{
		ResourcesManager rm = Manager(Fresh(), "TM-MenuMusic.mp3", "TM-GameMusic.mp3", "android/forest-bg");
		Assert.Equal(1.03f, Music(rm), 3);
		Assert.True(rm.haveMusicDownloaded);
		Assert.Equal("TM-GameMusic.mp3\n", File.ReadAllText(ResourcesPreparer.cachedMusicPath + "TM-GameMusic.mp3"));
		Assert.Equal("Download complete", UnityEngine.Object.FindObjectOfType<DownloadProgressDisplayerd>().label.text);
		ResourcesManager.BundlesToLoad bundle = rm.allBundles[0];
		bool changed = false;
		bundle.somethingChanged = () => changed = true;
		rm.loadTextureForWorld(forest, true);
		StepUntil(() => changed);
		Assert.True(bundle.isCached);
		Assert.Equal(200f, bundle.downloadingStatus);
		Assert.Equal(0, rm.loadTextureForWorld(forest, false));
		StepUntil(() => bundle.bundle != null);
		Assert.Equal("forest-bg", rm.getTextureForWorld(forest, "forest-bg").name);
	}

	[Fact]
	public void MissingFilesReportFailure()
	{
		ResourcesManager rm = Manager(Fresh(), "TM-GameMusic.mp3");
		Assert.Equal(-9.63f, Music(rm), 3);
		Assert.False(rm.haveMusicDownloaded);
		Assert.Equal("Download failed", UnityEngine.Object.FindObjectOfType<DownloadProgressDisplayerd>().label.text);
		bool changed = false;
		rm.allBundles[0].somethingChanged = () => changed = true;
		rm.loadTextureForWorld(forest, true);
		StepUntil(() => changed);
		Assert.Equal(-200f, rm.allBundles[0].downloadingStatus);
		Assert.False(rm.allBundles[0].isCached);
	}

	[Fact]
	public void HdTexturesThenSpritesAreFetchedInTurnAndSwapped()
	{
		ResourcesManager rm = Manager(Fresh(), "run-hd.png", "menu-hd.png", "sprite-a.png");
		rm.texturesToLoad = new[] { new TextureLoadData { fullTextureName = "run-hd.png", smallTextureName = "run" }, new TextureLoadData { fullTextureName = "menu-hd.png", smallTextureName = "menu" } };
		rm.materials = new[] { new Material { mainTexture = new Texture2D(2, 2) { name = "run" } }, new Material { mainTexture = new Texture2D(2, 2) { name = "menu" } } };
		rm.preparer.tk2dTextures = rm.texturesToLoad;
		rm.preparer.tk2dMaterials = rm.materials;
		rm.preparer.allSprites.Add("sprite-a.png");
		List<string> files = new List<string>();
		rm.downloadFileProgress += (f, p) => { if (p == 200) files.Add(f); };
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		rm.tryDownload(false);
		StepUntil(() => rm.allDownloaded() && !rm.downloadingInProgress());
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Equal(new[] { "run-hd.png", "menu-hd.png" }, files);
		Assert.True(File.Exists(ResourcesPreparer.cachedFolderPath + "sprite-a.png"));
		rm.preparer.setTk2dTexture(0, true);
		rm.preparer.setTk2dTexture(1, true);
		Assert.True(rm.isHDInUse());
		rm.preparer.setTk2dTexture(0, false);
		Assert.Equal("run", rm.materials[0].mainTexture.name);
	}
}
