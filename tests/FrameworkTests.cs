/*
 * Tests the game's UI and pooling framework with xUnit. Most tests call Engine.Reset, build
 * objects through Scene helpers, then run frames with Engine.Step and check the outcome. The areas
 * covered are pooling, pooled UI tables and panels, containers and dialogs, animation and time
 * formatting. FrameworkRecorder is a FunBehaviour that logs its show and hide calls for the
 * container test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkJobTests
{
	[Fact]
	public void AdsStartHandsTheAndroidIdAndSignature()
	{
		Engine.Reset();
		// init runs first with null ids and true, so the values read below differ from these and
		// must come from the Ads scene after one frame.
		Prime31.ChartboostAndroid.init(null, null, true);
		Scene.Ads();
		Engine.Step(0.1f);
		Assert.Equal("android-id", Prime31.ChartboostAndroid.appId);
		Assert.Equal("android-signature", Prime31.ChartboostAndroid.appSignature);
		Assert.False(Prime31.ChartboostAndroid.shouldRequestInterstitialsInFirstSession);
	}

	[Fact]
	public void CloudStripShowsAlternatingPooledCloudsInsideTheClip()
	{
		Engine.Reset();
		// Cloud clones come from the pool, and a 600-high clip is expected to show six of them,
		// alternating cloud-a and cloud-b-long-name.
		UITableWithPooledContent table = Scene.CloudStrip(Scene.Panel("Panel", 600));
		table.Show();
		CloudLoader[] shown = table.GetComponentsInChildren<CloudLoader>();
		Assert.Equal(6, shown.Length);
		for (int i = 0; i < shown.Length; i++)
		{
			string name = i % 2 == 0 ? "cloud-a" : "cloud-b-long-name";
			Assert.Equal(name, shown[i].mySprite.spriteName);
			// Depth equals the sprite name's length: 7 for cloud-a and 17 for cloud-b-long-name.
			Assert.Equal(name.Length, shown[i].mySprite.depth);
			Assert.Equal(i % 2 == 0 ? 70f : 0f, shown[i].transform.localPosition.x);
			// Rows are 100 apart, and the first centre is 50 below the top: row 0 sits at -50 and
			// row 5 at -550.
			Assert.Equal(-(50f + 100f * i), shown[i].transform.localPosition.y);
			Assert.Equal(new Vector2(200, 100), shown[i].getMySize());
			Assert.Equal(PoolableObject.STATE_IN_POOL.USED, shown[i].StateInPool);
		}
	}

	[Fact]
	public void MineMapCoinAnimatesReportsItsTapFliesAndGoesBackToThePool()
	{
		Engine.Reset();
		ScreenGuiContainer screens = Scene.Screens();
		screens.targets[1].position = new Vector3(100, 200, 5);
		CoinInMineMap coin = Scene.Coin(4, Vector3.zero);
		int tapped = -1;
		coin.onClick = i => tapped = i;
		// Sprite names look like mince_0N, so Substring(6) gives the frame digits. After 0.08 s
		// the frame should advance by one, with 8 wrapping to 1.
		int frame = int.Parse(coin.mySpritre.spriteName.Substring(6));
		Engine.Step(0.08f);
		Assert.Equal("mince_0" + (frame % 8 + 1), coin.mySpritre.spriteName);

		// The tap reports the coin's index 4, turns its collider off and moves the coin under the
		// front panel.
		coin.gameObject.SendMessage("OnClick");
		Assert.Equal(4, tapped);
		Assert.False(coin.boxCollider.enabled);
		Assert.Same(screens.frontPanel, coin.transform.parent);
		// Twelve steps of 0.05 s make 0.6 s. By then the coin should sit on target 1 at (100, 200)
		// and be back in the pool, inactive.
		for (int i = 0; i < 12; i++) Engine.Step(0.05f);
		Assert.Equal(100f, coin.transform.position.x, 3);
		Assert.Equal(200f, coin.transform.position.y, 3);
		Assert.Equal(PoolableObject.STATE_IN_POOL.NOT_USED, coin.StateInPool);
		Assert.False(coin.gameObject.activeSelf);
	}

	[Fact]
	public void ParallaxPanelFollowsByAFractionAndRefreshesItsTable()
	{
		Engine.Reset();
		UIPanel front = Scene.Panel("Front", 600);
		front.transform.localPosition = new Vector3(0, 10, 0);
		UIPanel back = Scene.Panel("Back", 100);
		back.transform.localPosition = new Vector3(5, 0, 7);
		UITableWithPooledContent table = Scene.CloudStrip(back);
		Scene.Parallax(front, table);
		// After Parallax the back panel's clip height is 600, the front's height, not the 100 it
		// was built with.
		Assert.Equal(600f, back.clipRange.w);
		Assert.Equal(6, table.GetComponentsInChildren<CloudLoader>().Length);

		// The front panel is dragged 500 up, its clip 500 down.
		front.transform.localPosition = new Vector3(0, 510, 0);
		front.clipRange = new Vector4(0, -500, 400, 600);
		Engine.Step(0.1f);
		// The back panel follows by half of the 500 drag, so its clip centre goes to -250 and its
		// z of 7 stays. After the refresh, one more cloud shows.
		Assert.Equal(new Vector3(0, 260, 7), back.transform.localPosition);
		Assert.Equal(-250f, back.clipRange.y);
		CloudLoader[] shown = table.GetComponentsInChildren<CloudLoader>();
		Assert.Equal(7, shown.Length);
		Assert.Equal(-250f, shown[0].transform.localPosition.y);
		Assert.Equal("cloud-a", shown[0].mySprite.spriteName);
	}

	[Fact]
	public void MovingObjectWaitsMovesEndsAndLeavesPooledTrail()
	{
		Engine.Reset();
		GameObject holder = new GameObject("Holder");
		ObjectMoverWithTrail mover = Scene.Mover(holder.transform);
		int started = 0, ended = 0;
		mover.MoveStarted += () => started++;
		mover.MoveEnded += () => ended++;

		// The mover waits first: after 0.5 s it has not started. By 1.5 s it is at y 4 and has
		// started once, and by 2 s it has ended.
		Engine.Step(0.5f);
		Assert.False(mover.IsMoving);
		Assert.Equal(0f, mover.transform.localPosition.y);
		Engine.Step(1f);
		Assert.Equal(4f, mover.transform.localPosition.y, 4);
		Assert.Equal(1, started);
		Assert.Equal(0, ended);
		Engine.Step(0.5f);
		Assert.Equal(1, ended);
		List<float> trail = new List<float>();
		foreach (PoolableObject p in holder.GetComponentsInChildren<PoolableObject>())
		{
			trail.Add(p.transform.localPosition.y);
		}
		// The trail pieces are pooled children of the holder, left at y 1.5, 3 and 4.5 after
		// rounding to 3 places.
		Assert.Equal(new[] { 1.5f, 3f, 4.5f }, trail.ConvertAll(y => (float)Math.Round(y, 3)));
	}

	[Fact]
	public void PoolCountersFollowGetFreeAndMarkFree()
	{
		Engine.Reset();
		PoolableObject prefab = Scene.Make<PoolableObject>("Thing");
		ObjectPool pool = FunSingleton<ObjectPool>.Instance;
		// Asking for a manager with 2 preallocates two free instances.
		PooledObjectManager manager = pool.GetManager(prefab, 2);
		Assert.Equal(2, manager.AllocatedCount);
		Assert.Equal(2, pool.FreeTotal);

		PoolableObject a = prefab.PoolInstantiate();
		PoolableObject b = prefab.PoolInstantiate();
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(2, manager.UsedCount);
		Assert.Equal(0, manager.NotUsedCount);
		// FreeInstance deactivates a at once. MarkAsPoolFree leaves b active and counted as marked
		// until the next frame.
		manager.FreeInstance(a);
		b.MarkAsPoolFree();
		Assert.Equal(0, manager.UsedCount);
		Assert.Equal(1, manager.NotUsedCount);
		Assert.Equal(1, manager.MarkedAsFreeCount);
		Assert.Equal(1, pool.MarkedAsFreeTotal);
		Assert.False(a.gameObject.activeSelf);
		Assert.True(b.gameObject.activeSelf);

		// One frame turns the marked instance into a real free one: two are free, none are used or
		// marked, and b is inactive.
		Engine.Step(0.1f);
		Assert.Equal(2, manager.NotUsedCount);
		Assert.Equal(0, manager.MarkedAsFreeCount);
		Assert.Equal(2, pool.FreeTotal);
		Assert.Equal(0, pool.UsedTotal);
		Assert.Equal(2, pool.InstatiatedTotal);
		Assert.False(b.gameObject.activeSelf);
	}
}

/// <summary>
/// Logs ShowStarted and HideStarted calls. ShowStarted also records whether the parent object was
/// active at that moment.
/// </summary>
public class FrameworkRecorder : FunBehaviour
{
	public List<string> log = new List<string>();

	public override void ShowStarted()
	{
		log.Add("show, parent active " + transform.parent.gameObject.activeSelf);
	}

	public override void HideStarted()
	{
		log.Add("hide");
	}
}

public class FrameworkRuleTests
{
	[Fact]
	public void PoolHandsBackAMarkedInstanceTakenAgainInTheSameFrame()
	{
		Engine.Reset();
		PoolableObject prefab = Scene.Make<PoolableObject>("Thing");
		PoolableObject a = prefab.PoolInstantiate();
		a.MarkAsPoolFree();
		// Taking from the pool again in the same frame returns the marked instance. The following
		// frame then leaves it active and USED instead of freeing it.
		Assert.Same(a, prefab.PoolInstantiate());
		Engine.Step(0.1f);
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(PoolableObject.STATE_IN_POOL.USED, a.StateInPool);
	}

	[Fact]
	public void ContainerShowsItsDefaultGuiAndTabOnceAndHides()
	{
		Engine.Reset();
		SwitchingGuiContainer root = Scene.Make<SwitchingGuiContainer>("Container");
		Gui a = Scene.Make<Gui>("A", root.transform);
		Gui b = Scene.Make<Gui>("B", root.transform);
		b.gameObject.SetActive(false);
		FrameworkRecorder inB = Scene.Make<FrameworkRecorder>("InB", b.transform);
		FrameworkRecorder off = Scene.Make<FrameworkRecorder>("Off", root.transform);
		off.gameObject.SetActive(false);
		TabContainer tabs = root.gameObject.AddComponent<TabContainer>();
		tabs.selectedMarks = new[] { new GameObject("Tab0"), new GameObject("Tab1") };
		root.Guis = new[] { a, b };
		root.CurrentGui = a;
		// Default gui 1 is B, which starts inactive, and default tab 1 is chosen too.
		root.switchDefaultGui(1);
		tabs.switchDefaultTab(1);

		root.Show();
		Assert.True(root.IsShowed);
		Assert.False(a.gameObject.activeSelf);
		Assert.True(b.IsShowed);
		// B's child logs its show while B is still inactive, and the inactive Off child logs
		// nothing.
		Assert.Equal(new[] { "show, parent active False" }, inB.log);
		Assert.Empty(off.log);
		Assert.False(tabs.selectedMarks[0].activeSelf);
		Assert.True(tabs.selectedMarks[1].activeSelf);

		root.Hide();
		Assert.False(b.IsShowed);
		root.Show();
		// Hide logs once, and the second show finds B already active.
		Assert.Equal(new[] { "show, parent active False", "hide", "show, parent active True" }, inB.log);
	}

	[Fact]
	public void DialogButtonClosesThenCallsBackWithItsParameter()
	{
		Engine.Reset();
		object got = null;
		DialogGui dialog = Scene.Dialog();
		// 7 is the parameter passed to the callback, and 12 is the cost shown beside the diamond
		// sprite.
		dialog.showWithTitleAndCost("Title", "Text", "No", "Skip", null, null, o => got = o, 7, 12, "diamond");
		Assert.True(dialog.IsShowed);
		Assert.Equal("Skip", dialog.button2Label.text);
		Assert.Equal("12", dialog.costLabel.text);
		Assert.Equal("diamond", dialog.costSprite.spriteName);
		Assert.Contains(dialog, FunSingleton<GuiManager>.Instance.dialogManager.openDialogs);

		// Button 2 passes 7 to the callback and closes the dialog. Closing removes it from
		// openDialogs and hides the shared background.
		dialog.button2.gameObject.SendMessage("OnClick");
		Assert.Equal(7, got);
		Assert.False(dialog.IsShowed);
		Assert.Empty(FunSingleton<GuiManager>.Instance.dialogManager.openDialogs);
		Assert.False(DialogBG.instance.gameObject.activeSelf);

		// The one-button form hides button 2, and its close button closes the dialog as well.
		dialog.showTextAndOneButtons("Oops", false, "Failed", "OK", false, null, null);
		Assert.False(dialog.button2.gameObject.activeSelf);
		dialog.closeButton.SendMessage("OnClick");
		Assert.False(dialog.IsShowed);
	}

	[Fact]
	public void AlignToIndexScrollsNoFurtherThanTheContentEnd()
	{
		Engine.Reset();
		UIPanel panel = Scene.Panel("Panel", 600);
		UITableWithPooledContent table = Scene.CloudStrip(panel);
		table.Show();
		// Aligning to index 5 moves the panel 400 up and the clip centre 400 down. Six clouds then
		// show, starting from y -450.
		table.alignToIndex(5, false, 0);
		Assert.Equal(400f, panel.transform.localPosition.y);
		Assert.Equal(-400f, panel.clipRange.y);
		CloudLoader[] shown = table.GetComponentsInChildren<CloudLoader>();
		Assert.Equal(6, shown.Length);
		Assert.Equal(-450f, shown[0].transform.localPosition.y);
	}

	[Fact]
	public void TimeLeftCountsHoursPastADay()
	{
		// The time is 1 day, 1 h, 5 min and 9 s. The day adds 24 to the hours, which gives
		// 25:05:09.
		Assert.Equal("25:05:09", UILabelTime.getFormatedTimeString(new TimeSpan(1, 1, 5, 9), false));
	}
}
