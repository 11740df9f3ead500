/*
 * Drives the mine map and the resource downloads through shared scene helpers, then checks their
 * visible state and saved rules. StepUntil advances the engine in 0.1 s steps until a condition
 * holds. Downloads builds a fresh save folder with a local file storage that ResourcesManager
 * reads through a file URL. Fetch taps the download button and records the last music progress
 * value. MinesRulesTests reuses both helpers for unlock rules, time locks, countdowns and HD
 * texture swaps. Several facts reset the engine partway through to prove their state survives a
 * reload from the saves.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MinesJobTests
{
	public static void StepUntil(Func<bool> done)
	{
		// At most 400 steps, or 40 s of game time, are taken before the final assertion fails on a
		// condition that never came true.
		for (int i = 0; i < 400 && !done(); i++)
		{
			Engine.Step(0.1f);
		}
		Assert.True(done());
	}

	[Fact]
	public void DialogListsUnlockedDimensionsAndTapSwitchesTheMap()
	{
		Engine.Reset();
		Scene.FreshSaves();
		MineManager mm = Scene.Mines(1, 3, 10, 3);
		MineMap map = Scene.MineMap();
		map.Show();
		DimensionSwitchDialog dialog = map.dimensionDialog;
		// Tapping the dimension button opens the dialog, with one button per unlocked dimension.
		Scene.Tap(map.dimensionButton);
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("Choose the dimension to play in.", dialog.desc.text);
		DimensionSwitchButton[] buttons = dialog.table.GetComponentsInChildren<DimensionSwitchButton>();
		// The buttons are sorted by their content value, because GetComponentsInChildren does not
		// promise the order the labels are compared in.
		Array.Sort(buttons, (a, b) => ((int)a.GetContent()).CompareTo((int)b.GetContent()));
		Assert.Equal(new[] { "Mines 1 - 250", "Mines 251 - 495", "Mines 496 - 740" }, Array.ConvertAll(buttons, b => b.desc.text));
		// The current dimension shows its border and hides its select button. Picking the second
		// one closes the dialog, switches to dimension 2 and relabels the map.
		Assert.True(buttons[0].activeBorder.activeSelf && !buttons[0].selectButton.activeSelf);
		Scene.Tap(buttons[1].selectButton);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(2, mm.getActiveDimension);
		Assert.Equal("Dimension 2", map.dimensionLabel.text);
	}

	[Fact]
	public void IconsShowTheirMineAndTapsOpenSwitchOrPlay()
	{
		Engine.Reset();
		Scene.FreshSaves();
		MineManager mm = Scene.Mines(1, 2, 20, 2);
		Scene.EventOffer(2);
		spinnMachine spinn = Scene.SlotState(1, DateTime.Now);
		MineMap map = Scene.MineMap();
		map.Show();
		Engine.Step(0.1f);
		// The free-spin icon is separate from the mine icons. Index 0 is expected to be the event
		// mine, 1 the last free mine and 2 a gold mine.
		EventMineIco spin = map.setter.freeSpinIco, ev = map.setter.mineIcos[0], free = map.setter.mineIcos[1], gold = map.setter.mineIcos[2];
		Assert.Equal("menu-eventmine-slotmachine", spin.bg.spriteName);
		Scene.Tap(spin);
		Assert.True(spinn.gameObject.activeSelf);

		Assert.Equal("menu-eventmine-event", ev.bg.spriteName);
		Assert.True(ev.eventLabel.activeSelf && !ev.padlock.activeSelf);
		Scene.Tap(ev);
		// The first tap on the event mine only switches to its dimension, and nothing is selected
		// yet.
		Assert.Equal(2, mm.getActiveDimension);
		Assert.Null(mm.selectedMineData);
		// Only after the map has scrolled to -300 does a second tap select the event mine.
		StepUntil(() => map.setter.scrollRoot.localPosition.y == -300);
		Scene.Tap(ev);
		Assert.Same(ev.myMine, mm.selectedMineData);

		Assert.Equal("menu-eventmine-last", free.bg.spriteName);
		Assert.True(free.particles.isPlaying);
		Scene.Tap(free);
		Assert.Same(free.myMine, mm.selectedMineData);
		Engine.Step(0.1f);
		// Selecting the last free mine stops its particles by the next step.
		Assert.False(free.particles.isPlaying);

		Assert.Equal("menu-eventmine-green", gold.bg.spriteName);
		Assert.False(gold.padlock.activeSelf);
		Scene.Tap(gold);
		Engine.Step(0.1f);
		// Selecting the gold mine starts its lock, so its padlock and countdown appear. A second
		// tap then opens the "Mine locked" dialog instead.
		Assert.True(gold.padlock.activeSelf && gold.counter.gameObject.activeSelf);
		Scene.Tap(gold);
		Assert.Equal("Mine locked", DialogGui.Instance.titleLabel.text);
	}

	[Fact]
	public void SlotIconOpensTheMachineOnlyOnceTheTutorialAllows()
	{
		Engine.Reset();
		Scene.FreshSaves();
		spinnMachine spinn = Scene.SlotMachine();
		SlotMachineIco icon = Scene.SlotMachineIcon();
		Scene.Tap(icon);
		// Before the crafting tutorial has finished, the icon opens a "Locked" dialog rather than
		// the slot machine.
		Assert.False(spinn.gameObject.activeSelf);
		Assert.Equal("Locked", DialogGui.Instance.titleLabel.text);
		InGameSerializedSingleton<TutorialProgressManager>.Instance.craftTutorialState = TutorialProgressManager.CraftingTutorialState.finished;
		Scene.Tap(icon);
		Assert.True(spinn.gameObject.activeSelf);
	}

	public static DownloadProgressDisplayerd Downloads(params string[] files)
	{
		Engine.Reset();
		string storage = Path.Combine(Scene.FreshSaves(), "storage");
		Directory.CreateDirectory(Path.Combine(storage, "android"));
		foreach (string f in files)
		{
			// Each stored file holds its own name and a newline, so a cached copy can be matched
			// to the file it came from.
			File.WriteAllText(Path.Combine(storage, f), Path.GetFileName(f) + "\n");
		}
		// Files are served through a file URL into the fresh save folder. The one forest bundle is
		// added after the displayer is built.
		ResourcesManager.baseStoragePath = "file://" + storage + "/";
		DownloadProgressDisplayerd shown = Scene.Downloads();
		shown.manager.allBundles.Add(new ResourcesManager.BundlesToLoad { androidName = "forest-bg", versionBundle = 1, forWorld = DataForMine.MineBG.forest });
		return shown;
	}

	// Taps the download button; the music's last reported progress.
	static float Fetch(DownloadProgressDisplayerd shown)
	{
		ResourcesManager rm = shown.manager;
		float last = 0;
		// Only the last progress value is kept, because each report overwrites it.
		rm.musicDownloading += (d, p) => last = p;
		Scene.Tap(shown.button);
		// The wait lasts until both the music and every other download have finished.
		StepUntil(() => !rm.downloadMusicInProgress && !rm.downloadingInProgress());
		return last;
	}

	[Fact]
	public void MusicHdTexturesAndBundleAreFetchedIntoTheCache()
	{
		Engine.Reset();
		// After a reset, no ResourcesManager instance exists until Downloads builds one.
		Assert.Null(ResourcesManager.Instance);
		DownloadProgressDisplayerd shown = Downloads("TM-MenuMusic.mp3", "TM-GameMusic.mp3", "run-hd.png", "menu-hd.png", "android/forest-bg");
		ResourcesManager rm = shown.manager;
		// With every file present, the final music report is 1.03, the music is marked as
		// downloaded, and the cached game music holds the stored content.
		Assert.Equal(1.03f, Fetch(shown), 3);
		Assert.True(rm.haveMusicDownloaded && rm.allDownloaded());
		Assert.Equal("TM-GameMusic.mp3\n", File.ReadAllText(ResourcesPreparer.cachedMusicPath + "TM-GameMusic.mp3"));
		Assert.Equal("Download complete", shown.label.text);
		ResourcesManager.BundlesToLoad bundle = rm.allBundles[0];
		bool changed = false;
		bundle.somethingChanged = () => changed = true;
		// Loading the bundle with true caches it first. somethingChanged fires once, and the
		// bundle reports status 200.
		rm.loadTextureForWorld(DataForMine.MineBG.forest, true);
		StepUntil(() => changed);
		Assert.True(bundle.isCached);
		Assert.Equal(200f, bundle.downloadingStatus);
		// Once cached, a load with false returns 0 and then fills the bundle, so the forest
		// texture can be fetched by name.
		Assert.Equal(0, rm.loadTextureForWorld(DataForMine.MineBG.forest, false));
		StepUntil(() => bundle.bundle != null);
		Assert.Equal("forest-bg", rm.getTextureForWorld(DataForMine.MineBG.forest, "forest-bg").name);
	}

	[Fact]
	public void MissingFilesReportFailure()
	{
		// Only the menu music is missing: the textures' later successes keep the failure shown.
		DownloadProgressDisplayerd shown = Downloads("TM-GameMusic.mp3", "run-hd.png", "menu-hd.png");
		ResourcesManager rm = shown.manager;
		// The menu music's failure leaves the last report at -9.63. The label shows the failure
		// even though allDownloaded is true.
		Assert.Equal(-9.63f, Fetch(shown), 3);
		Assert.False(rm.haveMusicDownloaded);
		Assert.True(rm.allDownloaded());
		Assert.Equal("Download failed", shown.label.text);
		bool changed = false;
		rm.allBundles[0].somethingChanged = () => changed = true;
		rm.loadTextureForWorld(DataForMine.MineBG.forest, true);
		StepUntil(() => changed);
		// With the bundle file missing, the bundle reports -200 and stays uncached.
		Assert.Equal(-200f, rm.allBundles[0].downloadingStatus);
		Assert.False(rm.allBundles[0].isCached);
	}
}

public class MinesRulesTests
{
	[Fact]
	public void UnlocksFollowDimensionsAndTimeLocksAreSaved()
	{
		Engine.Reset();
		Scene.FreshSaves();
		MineManager mm = Scene.Mines(2, 3, 10, 3);
		// In the third dimension, mine 10 is unlocked but 11 is not, and index -99995 counts as
		// locked in dimension 4.
		Assert.True(mm.isMineUnlocked(new DataForMine { mineIndex = 10 }, 3));
		Assert.False(mm.isMineUnlocked(new DataForMine { mineIndex = 11 }, 3));
		Assert.False(mm.isMineUnlocked(new DataForMine { mineIndex = -99995 }, 4));
		Assert.Equal(11, mm.getBaseMineMultiplier(mm.totalyLastUnlockedMine));
		DataForMine gold = new DataForMine { mineIndex = 4, mineLimitedType = DataForMine.MineLimitType.PerTime };
		// Starting a per-time mine succeeds, and lastStartedMine is 249 both before and after the
		// engine reset, so it is read back from the saves.
		Assert.True(mm.tryPlayMine(gold, true));
		Assert.Equal(249, mm.lastStartedMine);
		Engine.Reset();
		mm = InGameSerializedSingleton<MineManager>.Instance;
		Assert.Equal(249, mm.lastStartedMine);
		// The restored lock reads as locked for -1 and unlocked for 3. Its remaining time for 2
		// lies within a minute of four hours.
		Assert.False(mm.isNotTemporaryLocked(gold, false, -1));
		Assert.True(mm.isNotTemporaryLocked(gold, false, 3));
		Assert.InRange(mm.getLockTime(gold, 2).TotalHours, 3.99, 4.0);
	}

	[Fact]
	public void NewDimensionIsAnnouncedOnceWhenTheMapShows()
	{
		Engine.Reset();
		Scene.FreshSaves();
		MineManager mm = Scene.Mines(1, 2, 0, 1);
		MineMap map = Scene.MineMap();
		map.Show();
		DimensionSwitchDialog dialog = map.dimensionDialog;
		Assert.True(dialog.gameObject.activeSelf);
		// Showing the map with a newly opened dimension pops the announcement once. Closing it
		// records 2, so showing the map again keeps the dialog shut.
		Assert.Equal("You reached mine 250, a new dimension is open!", dialog.desc.text);
		Scene.Tap(dialog.xButtons[0]);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(2, mm.showedDimensionDialog);
		map.Hide();
		map.Show();
		Assert.False(dialog.gameObject.activeSelf);
	}

	[Fact]
	public void CountdownFillsWithTheLockAndEndsWithIt()
	{
		Engine.Reset();
		Scene.FreshSaves();
		MineManager mm = Scene.Mines(1, 1, 2, 1);
		DataForMine gold = new DataForMine { mineIndex = 2, mineBGType = DataForMine.MineBG.ice, mineLimitedType = DataForMine.MineLimitType.PerTime };
		// Passing true for this per-time mine records a lock start, which the icon below reads.
		mm.isNotTemporaryLocked(gold, true, -1);
		EventMineIco ico = Scene.MineIcon("GoldMine", gold, 0);
		ico.loadFromData(gold, null);
		MineManager.MineData d = (MineManager.MineData)mm.SerializedObject;
		// The saved lock start is moved back directly under the key the lock is stored by. Three
		// hours in, the counter fills about a quarter.
		d.lockStarts["1:2"] = DateTime.Now - TimeSpan.FromHours(3);
		Engine.Step(0.1f);
		Assert.InRange(ico.counter.fillAmount, 0.24f, 0.26f);
		d.lockStarts["1:2"] = DateTime.Now - TimeSpan.FromHours(5);
		Engine.Step(0.1f);
		// Five hours back the lock has ended, so the counter and padlock both hide.
		Assert.False(ico.counter.gameObject.activeSelf);
		Assert.False(ico.padlock.activeSelf);
	}

	[Fact]
	public void HdTexturesThenSpritesAreFetchedInTurnAndSwapped()
	{
		ResourcesManager rm = MinesJobTests.Downloads("run-hd.png", "menu-hd.png", "sprite-a.png").manager;
		rm.preparer.allSprites.Add("sprite-a.png");
		System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
		rm.downloadFileProgress += (f, p) => { if (p == 200) files.Add(f); };
		// Reachability is switched on only for this download, and the finally block puts it back
		// so later facts see no network.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		try
		{
			rm.tryDownload(false);
			MinesJobTests.StepUntil(() => rm.allDownloaded() && !rm.downloadingInProgress());
		}
		finally { Application.internetReachability = NetworkReachability.NotReachable; }
		// Only the two HD textures report 200 on this event, in this order. The sprite still
		// reaches the cache folder without reporting there.
		Assert.Equal(new[] { "run-hd.png", "menu-hd.png" }, files);
		Assert.True(File.Exists(ResourcesPreparer.cachedFolderPath + "sprite-a.png"));
		rm.preparer.setTk2dTexture(0, true);
		rm.preparer.setTk2dTexture(1, true);
		// Swapping both texture slots to HD turns HD use on. Swapping slot 0 back restores the
		// plain "run" texture.
		Assert.True(rm.isHDInUse());
		rm.preparer.setTk2dTexture(0, false);
		Assert.Equal("run", rm.materials[0].mainTexture.name);
	}
}
