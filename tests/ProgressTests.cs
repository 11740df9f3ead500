using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

static class ProgressKit
{
	public static string Fresh()
	{
		Engine.Reset();
		// These lists are static and outlive Engine.Reset, so they are cleared here by hand.
		FacebookAndroid.loggedIn = false;
		FacebookAndroid.permissions.Clear();
		FacebookAndroid.calls.Clear();
		AppsFlyer.richEvents.Clear();
		return Scene.FreshSaves();
	}
}

public class ProgressTests
{
	[Fact]
	public void BeatenFriendBannerIsCentredSlidesAndShowsOnlyTheLatestNext()
	{
		string dir = ProgressKit.Fresh();
		BeatInGame beat = Scene.Banner();
		GameObject root = beat.gameObject;
		string photo = Path.Combine(dir, "anna.png");
		// Three bytes are enough for the photo loader to produce a texture from a local file URL.
		File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });

		beat.setBeated("Anna", "file://" + photo);
		// title 9 chars * 10 is wider than the name: f = 90 + 50 + 30 = 170
		Assert.Equal(-60f, beat.fotoLoader.transform.localPosition.x);
		Assert.Equal(-5f, beat.playerName.transform.localPosition.x);
		Assert.Equal(260f, beat.bg.transform.localScale.x);
		// The banner starts off-screen at x = 2000 and has slid to (0, -315) within 0.6 s.
		Assert.Equal(2000f, root.transform.localPosition.x);
		Scene.Run(0.6f);
		Assert.Equal(new Vector3(0, -315, 0), root.transform.localPosition);
		Assert.NotNull(beat.fotoLoader.photoMaterial.mainTexture);

		beat.setBeated("Bob", "");
		beat.setBeated("Carl", "");
		// Two banners queued back to back show only the last one, Carl. An empty photo URL leaves
		// the texture null, and the banner turns off within another 2.5 s.
		Scene.Run(1.8f);
		Assert.Equal("Carl", beat.playerName.text);
		Assert.Null(beat.fotoLoader.photoMaterial.mainTexture);
		Scene.Run(2.5f);
		Assert.False(root.activeSelf);
	}

	[Fact]
	public void LoginButtonLogsInAndLogoutButtonLogsOut()
	{
		ProgressKit.Fresh();
		FBLoginButton b = Scene.FacebookButtons();
		Engine.Step(0.05f);
		Assert.True(b.loginButton.activeSelf);
		Assert.False(b.logoutButton.activeSelf);

		Scene.Tap(b.loginButton);
		// A tap on login makes the session valid and swaps which button is shown. Logout is
		// recorded as a call and swaps them back.
		Assert.True(FacebookAndroid.isSessionValid());
		Assert.False(b.loginButton.activeSelf);
		Assert.True(b.logoutButton.activeSelf);

		Scene.Tap(b.logoutButton);
		Assert.Contains("logout", FacebookAndroid.calls);
		Assert.True(b.loginButton.activeSelf);
		Assert.False(b.logoutButton.activeSelf);
	}

	[Fact]
	public void ShareButtonConnectsThenSharesThenShowsShared()
	{
		ProgressKit.Fresh();
		FBshareButton s = Scene.ShareButton();
		// The label and background width change with the button's state: CONNECT at 67, SHARE at
		// 65, then SHARED at the stroke height.
		Assert.Equal("CONNECT", s.textLabel.text);
		Assert.Equal(67f, s.bg.transform.localScale.x);

		Scene.Tap(s.gameObject);
		Assert.Equal("SHARE", s.textLabel.text);
		Assert.Equal(65f, s.bg.transform.localScale.x);

		Scene.Tap(s.gameObject);
		Assert.Equal("SHARED", s.textLabel.text);
		Assert.Equal(s.strokeSize, s.bg.transform.localScale.y);
		// The second tap asks for publish permission and posts through a graph request, then hides
		// the waiting indicator.
		Assert.Contains("loginWithPublishPermissions publish_actions", FacebookAndroid.calls);
		Assert.Contains(FacebookAndroid.calls, c => c.StartsWith("graphRequest POST me/"));
		Assert.False(s.waitingObject.activeSelf);
	}

	[Fact]
	public void ShareOfAnUnknownActionShowsTheFailureDialog()
	{
		ProgressKit.Fresh();
		FBshareButton s = Scene.ShareButton();
		// Action 9 is not a known share, so after connecting, the share shows the failure dialog
		// and the label stays SHARE.
		s.actionId = 9;
		Scene.Tap(s.gameObject);
		Scene.Tap(s.gameObject);
		Assert.Equal("SHARE", s.textLabel.text);
		Assert.Equal(Language.Get("share_explicit_failed"), DialogGui.Instance.textLabel.text);
		Assert.True(DialogGui.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void FacebookSessionIsCachedInGameAndResultsReadTheirData()
	{
		ProgressKit.Fresh();
		Assert.False(FacebookCommon.isSessionValid());
		FunSingleton<GameController>.Instance.isInGame = true;
		// In a run, validity reads as false, even after a login. Leaving the run reports the
		// session and its read permission.
		Assert.False(FacebookCommon.isSessionValid());
		FacebookCommon.loginWithReadPermissions(new string[] { "public_profile" });
		Assert.False(FacebookCommon.isSessionValid());
		FunSingleton<GameController>.Instance.isInGame = false;
		Assert.True(FacebookCommon.isSessionValid());
		Assert.Contains("public_profile", FacebookCommon.getSessionPermissions());
		FacebookCommon.showAppInviteDialog("app://invite");
		Assert.Contains(FacebookAndroid.calls, c => c.StartsWith("showAppInviteDialog app://invite"));
		FacebookCommon.logPurchase(1.5, "USD");
		Assert.Contains("logPurchaseEvent 1.5 USD", FacebookAndroid.calls);

		FacebookFriendResuldWithImgAndInstall friend = new FacebookFriendResuldWithImgAndInstall("Anna", "1234", true);
		// A numeric id parses to the user id, while a non-numeric id such as "abc" gives 0.
		Assert.Equal(1234L, friend.userId);
		Assert.Contains(" name:\tAnna.", friend.ToString());
		Assert.Equal(0L, new FacebookMeResultWithImg { id = "abc" }.userId);
	}

	[Fact]
	public void MissionEntryLoadsAnimatesTheRewardAndSkipsForItsCost()
	{
		ProgressKit.Fresh();
		Scene.Catalogue();
		MissionManager mm = MissionManager.Instance;
		Assert.Equal(3, mm.missions.Count);
		GuiContainerMain_Missions gui = Scene.Missions();
		gui.Show();
		GuiElement_Mission el = gui.missionElements[0];

		MissionManager.Mission m = new MissionManager.Mission();
		m.missionID = 0;
		m.formaterData = new int[] { 500 };
		m.missionGiverID = 4;
		m.lastCompletedFract = 0.25f;
		m.reward = new SpinnerItem.SpinnerItemData(SpinnerItem.SpinnerItemData.RewardType.coin, "menu-coin", null);
		m.reward.count = 300;
		// The description is filled from formaterData. The filler shows lastCompletedFract, and
		// the reward shows its count and sprite.
		el.LoadFromContent(m);
		Assert.Equal("Collect 500 coins in one run", el.missionDescription.text);
		Assert.Equal(0.25f, el.missionCompleteFiller.fillAmount);
		Assert.Equal("x300", el.missionReward.x2.GetComponent<UILabel>().text);
		Assert.Equal("menu-coin", el.missionReward.itemSprite.spriteName);

		bool done = false;
		el.startRewardAnimation(() => done = true, Vector3.zero);
		// One second lets the reward animation finish. It calls back, hides the count and shows
		// the completed sprite.
		Scene.Run(1f);
		Assert.True(done);
		Assert.False(el.missionReward.x2.activeSelf);
		Assert.Equal("menu-quests-completed", el.missionReward.itemSprite.spriteName);

		SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, 12, true);
		MissionManager.Mission old = mm.missions[0];
		el.LoadFromContent(old);
		Scene.Tap(el.ButtonCollider.gameObject);
		// Skipping costs 5 crystals. Confirming it replaces the first mission, takes 12 down to 7
		// and hides the skip button.
		Assert.Equal("5", DialogGui.Instance.costLabel.text);
		Scene.Tap(DialogGui.Instance.button2.gameObject);
		Assert.NotSame(old, mm.missions[0]);
		Assert.Equal(mm.missions[0].desc, el.missionDescription.text);
		Assert.Equal(7L, SpecialInvetory.Instance.DiamondsCount);
		Assert.False(el.ButtonCollider.gameObject.activeSelf);
	}

	[Fact]
	public void MissionSkipIsRefusedWhenFreedOrShort()
	{
		ProgressKit.Fresh();
		Scene.Catalogue();
		MissionManager mm = MissionManager.Instance;
		SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, 8, true);
		GuiContainerMain_Missions gui = Scene.Missions();
		gui.Show();
		MissionManager.Mission first = mm.missions[0];
		Scene.Tap(gui.missionElements[0].ButtonCollider);
		// The view is hidden before confirming, so the skip is refused and the first mission
		// stays.
		gui.Hide();
		Scene.Tap(DialogGui.Instance.button2);
		Assert.Same(first, mm.missions[0]);
		SpecialInvetory.Instance.Remove(SpecialInvetory.Instance.DiamondItem, 5, true);
		// Down to 3 crystals, a direct skip returns false, spends nothing and shows the
		// not-enough-crystals dialog.
		Assert.False(mm.skipMission(0, o => { }));
		Assert.Same(first, mm.missions[0]);
		Assert.Equal(3L, SpecialInvetory.Instance.DiamondsCount);
		Assert.Equal(Language.Get("not_enough_crystals"), DialogGui.Instance.titleLabel.text);
	}

	[Fact]
	public void MissionProgressInGameComesFromTheRunsBag()
	{
		ProgressKit.Fresh();
		Scene.Catalogue();
		FunSingleton<GameController>.Instance.isInGame = true;
		GuiElement_Mission el = Scene.MissionElement("Mission", null);
		el.gameObject.SetActive(true);
		MissionManager.Mission m = MissionManager.Instance.missions[0];
		m.missionID = 0;
		m.formaterData = new int[] { 400 };
		el.LoadFromContent(m);
		Assert.Equal(DynamicTextuteMaker.missionHeadKey[0], el.missionGiver.spriteName);
		SpecialInvetory.Instance.AddSession(SpecialInvetory.Instance.CoinItem, 100);
		el.showInGame();
		// Fill is session coins over the target of 400: 100 gives 0.25, and 1000 would give 2.5
		// but is held at 1.
		Assert.Equal(0.25f, el.missionCompleteFiller.fillAmount);
		SpecialInvetory.Instance.AddSession(SpecialInvetory.Instance.CoinItem, 900);
		el.showInGame();
		Assert.Equal(1f, el.missionCompleteFiller.fillAmount);
	}

	[Fact]
	public void LevelsLoadTheTableAndSwitchCarriesTheRestOver()
	{
		string dir = ProgressKit.Fresh();
		LevelManager lm = LevelManager.Instance;
		Assert.Equal(60, lm.Levels.Count);
		Assert.Equal(31200L, (long)lm.Levels[46]);
		Assert.Equal("Novice", lm.actualRank);
		// 60 experience is not enough to level, but another 70 is. After the switch, 30 of the 130
		// carries over to level index 1, shown as "2".
		Assert.False(lm.addExperience(60));
		Assert.True(lm.addExperience(70));
		lm.Switch();
		Assert.Equal(1, lm.CurrentLevel);
		Assert.Equal("2", lm.actualLevel);
		Assert.Equal(30L, lm.experiences);
		Assert.True(AttributeManager.Instance.LevelUpRewardToAdd);
		// The level and carried experience are also written as "1,30" to a side file.
		Assert.Equal("1,30", File.ReadAllText(Path.Combine(dir, "icloudCheck.txt")));
	}

	[Fact]
	public void LevelSaveStuckAt50IsRepairedAndTheTopLevelIsCapped()
	{
		string dir = ProgressKit.Fresh();
		// A save at level 49 with oversized experience is repaired on load to 100 below the next
		// threshold.
		File.WriteAllText(Path.Combine(dir, "LevelManager.json"), "{\"level\":49,\"experience\":999999,\"prewExp\":0}");
		LevelManager lm = LevelManager.Instance;
		Assert.Equal((long)lm.Levels[50] - 100, lm.experiences);

		lm.CurrentLevel = 59;
		Assert.False(lm.addExperience(1000000));
		// At the top index, 59, a large gain does not level up. Experience is held at that level's
		// threshold, and NextLevelIn reads -1.
		Assert.Equal((long)lm.Levels[59], lm.experiences);
		Assert.Equal(-1L, lm.NextLevelIn);
	}

	[Fact]
	public void SlotMachineWinMatchesOnEveryReelIsKeptAcrossLoadAndCollected()
	{
		ProgressKit.Fresh();
		Scene.Catalogue();
		spinnMachine m = Scene.SlotState(3, DateTime.Now);
		m.Show();
		UnityEngine.Random.InitState(11); // this seed's spin lands every reel on crystals
		Scene.Tap(m.startSpinButton);
		Scene.Run(2f);
		string crystal = SpecialInvetory.Instance.DiamondItem;
		Assert.All(m.spinners, reel => Assert.Equal(crystal, reel.cells[0].sprite.spriteName));
		Assert.Equal(crystal, m.winItem.spriteName);
		// The win label starts with "x", and the count after it lies between 5 and 10.
		int count = int.Parse(m.winCount.text.Substring(1));
		Assert.InRange(count, 5, 10);

		Engine.Reset();
		m = Scene.SlotMachine();
		// After the reset, the reloaded machine still shows the uncollected win. Collecting it
		// adds exactly that count of crystals.
		Assert.Equal("x" + count, m.winCount.text);
		m.Show();
		Scene.Tap(m.winClick);
		Assert.Equal(count, SpecialInvetory.Instance.DiamondsCount);
	}

	[Fact]
	public void SlotMachinePaidSpinNeedsFiveCrystals()
	{
		ProgressKit.Fresh();
		Scene.Catalogue();
		spinnMachine m = Scene.SlotState(0, DateTime.Now);
		m.Show();
		SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, 4, true);
		Scene.Tap(m.startSpinButton);
		// With only 4 crystals the spin is refused. The button keeps its scale, nothing is spent
		// and no event is recorded.
		Assert.Equal(1f, m.startSpinButton.transform.localScale.y);
		Assert.Equal(4L, SpecialInvetory.Instance.DiamondsCount);
		Assert.StartsWith("Free spin in", m.freeText.text);
		Assert.Empty(AppsFlyer.richEvents);

		SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, 8, true);
		Scene.Tap(m.startSpinButton);
		// With 12 crystals, a paid spin costs 5, leaving 7. It flips the button's y scale, records
		// 5 as spent and logs one paid-spin event.
		Assert.Equal(-1f, m.startSpinButton.transform.localScale.y);
		Assert.Equal(7L, SpecialInvetory.Instance.DiamondsCount);
		Assert.Equal(5L, SpecialInvetory.Instance.GetAmount("slotmachine-spent"));
		Assert.Equal(new[] { "Slot machine used – paid spin" }, AppsFlyer.richEvents);
	}

	[Fact]
	public void SlotMachineRefillsThreeFreeSpinsAfterFourHours()
	{
		ProgressKit.Fresh();
		// A last spin five hours ago is past the refill, so all three free spins are offered.
		spinnMachine m = Scene.SlotState(0, DateTime.Now.AddHours(-5));
		m.Show();
		Assert.Equal("3 free spins available", m.freeText.text);
		Assert.True(m.freeLabel.activeSelf);
	}
}
