/*
 * Drives the miner's in-run behaviour on one shared rig and checks poses, sprites, status icons,
 * energy and speed after each Engine.Step. MinerRun starts every fact from a reset engine and
 * fresh saves, because singletons such as Settings, EnergyManagerWithBatteries and SpecialInvetory
 * keep state between calls. Mine objects are spawned into the mine before it is shown. Energy
 * starts at 100, so each hit reads as a plain drop. Speed checks rely on the rig starting at
 * baseSpeed zero and being raised only where movement matters.
 */
using UnityEngine;
using Xunit;

public static class MinerRun
{
	// A fresh scene holding the miner rig, standing still.
	public static Miner Begin()
	{
		// The reset comes before FreshSaves and MinerRun, so the rig is built against an empty
		// engine rather than one left over from the last fact.
		Engine.Reset();
		Scene.FreshSaves();
		Miner m = Scene.MinerRig();
		// At zero speed nothing moves on its own, so positions and contacts stay where a fact
		// places them. Facts that need motion or a speed to compare raise this afterwards.
		m.baseSpeed = 0f;
		return m;
	}

	public static T Active<T>(T c) where T : Component
	{
		// Returns the same component, so a call can wrap a freshly made object inline and keep the
		// typed reference.
		c.gameObject.SetActive(true);
		return c;
	}

	// The run's mine, shown, holding a pooled copy of the prefab at x, y.
	public static T Shown<T>(T prefab, float x, float y) where T : PoolableObject
	{
		// The spawn happens before Show, so the copy is already in the mine when showing it runs.
		Gui mine = Scene.Mine();
		T c = Scene.Spawn(prefab, mine, x, y);
		mine.Show();
		return c;
	}
}

public class MinerAnimatorTests
{
	[Fact]
	public void SkeletonPoseBobsFliesApartAndComesBack()
	{
		// Settings is changed after Begin, so the skeleton look is applied only through the
		// resetDraw below, after a short first step.
		MinerAnimator a = MinerRun.Begin().MinerTransform.GetComponent<MinerAnimator>();
		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		Engine.Step(0.01f);
		a.resetDraw(true);
		var sprites = DynamicTextuteMaker.instance.sprites;
		// All three sprite keys must point at skeleton art. The helm sits at 1.8, and the animator
		// stays disabled until a fact turns it on.
		Assert.Equal("skeleton-hand", sprites["miner-hand-base"].spriteName);
		Assert.Equal("skeleton-hand-forpickaxe", sprites["miner-hand-pickaxe"].spriteName);
		Assert.Equal("miner-head-skeleton", sprites["miner-head"].spriteName);
		Assert.Equal(1.8f, a.helm.localPosition.y, 3);
		Assert.False(a.enabled);

		a.enabled = true;
		Engine.Step(0.5f);
		// After half a second of animation the head, lantern and helm are expected at these local
		// heights, and the dig particles are expected to be running.
		Assert.Equal(1.2f, a.head.localPosition.y, 3);
		Assert.Equal(0.1f, a.lantern.localPosition.y, 3);
		Assert.Equal(1.95f, a.helm.localPosition.y, 3);
		Assert.True(a.digParticlesDig.isPlaying);

		a.onMInerKilled();
		Engine.Step(0.5f);
		// Once the miner is killed, the head is expected to fly more than 5 units from its bobbing
		// pose within half a second.
		Assert.True((a.head.localPosition - new Vector3(0f, 1.2f, 0f)).magnitude > 5f);

		a.onMinerRestarted();
		// Eight steps of 0.1 s give the restart 0.8 s. By then the head is back at exactly (0, 1,
		// 0), and both the first flying part and the animator are off again.
		for (int i = 0; i < 8; i++) Engine.Step(0.1f);
		Assert.Equal(new Vector3(0f, 1f, 0f), a.head.localPosition);
		Assert.False(a.animParts[0].enabled);
		Assert.False(a.enabled);

		// Upside down, the swing turns over once and stays.
		FunSingleton<Miner>.Instance.isUpUpUp = true;
		// resetDraw is called twice on purpose. The swing has to stay turned over at a start
		// rotation of 40 and a curve end of -40, not flip back on the second call.
		a.resetDraw(true);
		a.resetDraw(true);
		Assert.Equal(40f, a.startRotation);
		Assert.Equal(-40f, a.pickAxeCurve.YWhatGraphValue_1_EqualsTo);
	}

	[Fact]
	public void PartThatFliesOnlyDownKeepsBelowAndNarrow()
	{
		MinerRun.Begin();
		// A fixed seed makes the five random flights repeatable.
		Random.InitState(7);
		for (int i = 0; i < 5; i++)
		{
			MinerPartDieAnimator part = Scene.Make<MinerPartDieAnimator>("part");
			part.onlyDown = true;
			part.allowRotation = false;
			MinerRun.Active(part);
			Engine.Step(0.5f);
			Vector3 p = part.transform.localPosition;
			// Each part must end below its start and inside a cone whose half-width is 0.6 times
			// its drop. For example, at y = -1, x may be at most 0.6, plus a 0.001 tolerance.
			Assert.True(p.y < 0f && Mathf.Abs(p.x) <= -p.y * 0.6f + 0.001f);
		}
	}
}

public class MinerCopyTests
{
	[Fact]
	public void CloneFollowsPoseWithOffset()
	{
		Miner m = MinerRun.Begin();
		MinerAnimator a = m.MinerTransform.GetComponent<MinerAnimator>();
		MinerCopy c = m.minerCopy;
		// The heat-drill alpha is set between two steps, so the copy has to pick it up on a later
		// update rather than only at start.
		Engine.Step(0.25f);
		a.setAlphaForHeatDrill(0.5f);
		Engine.Step(0.25f);

		// The copy must match the animator part for part: head, helm, pickaxe hand, main head and
		// drill. Its world position is the animator's plus the copy's offset.
		Assert.Equal(a.head.localPosition, c.headT.localPosition);
		Assert.Equal(a.helm.localPosition, c.helmT.localPosition);
		Assert.Equal(a.pickAxe.localPosition, c.rHandT.localPosition);
		Assert.Equal(m.mainHeadTransform.localPosition, c.mainHeadTransform.localPosition);
		Assert.Equal(m.DrillGraphics.transform.localPosition, c.drillpartTransform.localPosition);
		Assert.Equal(a.transform.position + c.offset, c.transform.position);
		Assert.Equal(0.5f, c.heatDrill.color.a);
	}
}

public class MinerMouthTests
{
	[Fact]
	public void VampireHurtMouthTimesOutAndDeathLocksIt()
	{
		Miner m = MinerRun.Begin();
		Settings.Instance.minerChoosen = Settings.CharakterType.Vampire;
		MinerMouthInGame mouth = m.mouth;
		Engine.Step(0.1f);
		// A hit on the vampire shows pusa_2 on the clone mouth at once. The main mouth still shows
		// it after 0.5 s and has switched to pusa_4 after 1.1 s in total.
		m.onEnemyCollision(-10, Vector3.zero);
		Assert.Equal("pusa_2", mouth.clonemouthSprite.spriteName);
		Engine.Step(0.5f);
		Assert.Equal("pusa_2", mouth.mouthSprite.spriteName);
		Engine.Step(0.6f);
		Assert.Equal("pusa_4", mouth.mouthSprite.spriteName);

		// Draining 500 from the starting 100 reports true and kills the miner. A later collision
		// then sets the dead mouth pusa_1, and the first flying part is expected to be enabled.
		Assert.True(EnergyManagerWithBatteries.Instance.DecreaseGameEnergy(500, "test", false, true));
		Assert.False(m.IsAlive);
		m.onEnemyCollision(-10, Vector3.zero);
		Assert.Equal("pusa_1", mouth.mouthSprite.spriteName);
		Assert.True(m.MinerTransform.GetComponent<MinerAnimator>().animParts[0].enabled);

		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		// With a character other than the vampire, resetShow hides the mouth sprite.
		mouth.resetShow();
		Assert.False(mouth.mouthSprite.gameObject.activeSelf);
	}

	[Fact]
	public void DrillMouthGivesWayOnlyToDrill()
	{
		MinerMouthInGame mouth = MinerRun.Begin().mouth;
		Engine.Step(0.1f);
		// Once the drill mouth is up, a later good update with a value of 1 must leave pusa_2 in
		// place.
		mouth.updateMouth(MinerMouthInGame.MouthState.drill, 0f);
		mouth.updateMouth(MinerMouthInGame.MouthState.good, 1f);
		Assert.Equal("pusa_2", mouth.mouthSprite.spriteName);
	}
}

public class MinerStateDisplayerTests
{
	[Fact]
	public void IconsRowLeavesGapForShield()
	{
		MinerStateDisplayer d = MinerRun.Begin().stateDisplayer;
		Engine.Step(0.1f);

		d.startPoison();
		d.startFire();
		d.startControl();
		// With poison, fire and root on, poison is expected at (-2, 3.52, -0.6) and root at x = 2.
		Assert.Equal(new Vector3(-2f, 3.52f, -0.6f), d.poisonBlick.transform.localPosition);
		Assert.Equal(2f, d.rootBlick.transform.localPosition.x);

		d.showShield();
		d.startAura();
		Assert.True(d.auraGlow.activeSelf);
		float[] x = { -4f, -2f, 2f, 4f };
		ItemBlicker[] row = { d.poisonBlick, d.fireBlick, d.rootBlick, d.shieldAura };
		// Adding the shield aura gives four icons at -4, -2, 2 and 4, which leaves the middle slot
		// at 0 empty.
		for (int i = 0; i < 4; i++) Assert.Equal(x[i], row[i].transform.localPosition.x);

		d.hideShield(false);
		// Hiding the shield closes the gap at once, and poison moves to -3. The shield object
		// itself goes inactive only within the next half second.
		Assert.Equal(-3f, d.poisonBlick.transform.localPosition.x);
		Engine.Step(0.5f);
		Assert.False(d.shield.gameObject.activeSelf);

		d.stopFire();
		Assert.False(d.fireBlick.gameObject.activeSelf);
		// Once fire stops, the remaining icons close up again and root lands at 0.
		Assert.Equal(0f, d.rootBlick.transform.localPosition.x);
	}
}

public class MinerMoverTests
{
	[Fact]
	public void TrailMovesOnlyWithMinerAndPulses()
	{
		Miner m = MinerRun.Begin();
		ObjectMoverWithTrail mover = Scene.MineTrail(null, 0f, 0f);
		// The trail is made active through its parent, so it is shown before the first step.
		MinerRun.Active(mover.transform.parent);

		Engine.Step(1f);
		// While the miner stands still the trail keeps y at 0, and only its scale pulses, to 1.1
		// by 0.85 at one second.
		Assert.Equal(0f, mover.transform.localPosition.y);
		Assert.Equal(1.1f, mover.imageToScale.scale.x, 3);
		Assert.Equal(0.85f, mover.imageToScale.scale.y, 3);
		m.baseSpeed = 3f;
		Engine.Step(1.5f);
		// After 1.5 s at speed 3, the trail has moved to y = -0.9 and its pulse reads 1.05 by
		// 0.925.
		Assert.Equal(-0.9f, mover.transform.localPosition.y, 3);
		Assert.Equal(1.05f, mover.imageToScale.scale.x, 3);
		Assert.Equal(0.925f, mover.imageToScale.scale.y, 3);
	}
}

public class MinerPickupTests
{
	[Fact]
	public void ImmunityDoubledAndShieldGivenOnContact()
	{
		Miner m = MinerRun.Begin();
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		// The cached effects are changed before anything is picked up, so the pickup reads the
		// doubled flag.
		EquipmentInventory.Instance.getCachedItemsEffects().doubledPoisonImunity = true;
		Gui mine = Scene.Mine();
		PoisonImunityItem item = Scene.Spawn(Scene.MineFlower(), mine, 0.5f, 0f);
		ProtectiveShield shield = Scene.Spawn(Scene.MineBubble(), mine, 5f, 0f);
		mine.Show();

		Engine.Step(0.4f);
		// The flower at x = 0.5 is reached within 0.4 s. It goes inactive, one poison_imunity is
		// added to the session bag, and the mouth shows pusa_3. The bubble at x = 5 is not touched
		// yet, but its glow already reads alpha 0.25 and scale 1.5.
		Assert.False(item.gameObject.activeSelf);
		Assert.Equal(1, SpecialInvetory.Instance.GetAmountInSessionBag("poison_imunity"));
		Assert.Equal("pusa_3", m.mouth.mouthSprite.spriteName);
		Assert.Equal(0.25f, shield.glow.color.a, 3);
		Assert.Equal(new Vector2(1.5f, 1.5f), shield.glow.scale);

		Engine.Step(20f);
		// Twenty seconds after the pickup, a poisoning still leaves energy at 100, because the
		// doubled flag keeps the immunity running.
		e.setPoisoned(5f, 10f);
		Engine.Step(1.5f);
		Assert.Equal(100f, e.energy);

		shield.transform.position = new Vector3(0f, 0.5f, 0f);
		Engine.Step(0.1f);
		Assert.Equal(1, SpecialInvetory.Instance.GetAmountInSessionBag("protective_shield"));
		// Touching the bubble adds one protective_shield. The drain then reports false and the
		// label stays "100".
		Assert.False(e.DecreaseGameEnergy(10, "test", false, true));
		Assert.Equal("100", e.energyText.text);
	}
}

public class MinerEnemyTests
{
	[Fact]
	public void SarcophagusPairsWithWaitingMummyUntilHidden()
	{
		MinerRun.Begin();
		// Both waiting lists are static, so they are cleared first to keep entries from earlier
		// facts from pairing here.
		Sarcofag.unusedMummy.Clear();
		Mummy.unusedSarcofags.Clear();
		Gui mine = Scene.Mine();
		Sarcofag first = Scene.Spawn(Scene.MineObject<Sarcofag>("first"), mine, 0f, 9f);
		Mummy mummy = Scene.Spawn(Scene.MineObject<Mummy>("mummy"), mine, 0f, 9f);

		mine.Show();
		Assert.Same(first, mummy.sarcofag);
		first.MarkAsPoolFree();
		// Freeing the paired sarcophagus back to its pool has to clear the mummy's link at once.
		Assert.Null(mummy.sarcofag);

		mine.Hide();
		Sarcofag second = Scene.Spawn(Scene.MineObject<Sarcofag>("second"), mine, 0f, 9f);
		mine.Show();
		Assert.Same(second, mummy.sarcofag);
		// The second sarcophagus pairs with the mummy still waiting, which leaves unusedMummy
		// empty. Hiding the mine then breaks the pair again.
		Assert.Empty(Sarcofag.unusedMummy);
		mine.Hide();
		Assert.Null(mummy.sarcofag);
	}

	[Fact]
	public void SkullLaserHitsOncePerPassUnlessShielded()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		Gui mine = Scene.Mine();
		SkullEnemy skull = Scene.Spawn(Scene.MineSkull(), mine, 3f, 0f);
		mine.Show();
		Engine.Step(0.1f);
		Engine.Step(0.1f);
		// With the skull at x = 3 and the miner at 0, only the left particles fire. The laser
		// costs 10 once across two steps, shown as "-10" on the miner.
		Assert.True(skull.leftparticles.isPlaying);
		Assert.False(skull.rightParticles.isPlaying);
		Assert.Equal(90f, e.energy);
		Assert.Equal("-10", m.energyLabel.text);

		e.setProtectiveShield(5f);
		// A skull at x = -3 fires from its right side, but the shield leaves energy at 90.
		SkullEnemy shielded = Scene.Spawn(Scene.MineSkull(), mine, -3f, 0f);
		Engine.Step(0.1f);
		Assert.True(shielded.rightParticles.isPlaying);
		Assert.Equal(90f, e.energy);
	}

	[Fact]
	public void EnemyHurtsPoisonsOrIsDrilledAway()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		Enemy spider = Scene.Foe<Enemy>("spider", 10f);
		spider.poisonStreange = 4f;
		spider.poisonTime = 2.5f;
		spider = MinerRun.Shown(spider, 0.5f, 0f);
		Engine.Step(0.01f);
		// Contact with the spider takes its 10 damage at once and lights the poison icon.
		Assert.Equal(90f, e.energy);
		Assert.True(m.stateDisplayer.poisonBlick.gameObject.activeSelf);
		Engine.Step(3f);
		// Within the next 3 s, the 2.5 s poison drains its full strength of 4, taking 90 down to
		// 86, and the poison icon turns off.
		Assert.Equal(86f, e.energy);
		Assert.False(m.stateDisplayer.poisonBlick.gameObject.activeSelf);

		Engine.Step(0.01f);
		m.realDrilling = true;
		spider.transform.position = m.transform.position;
		Engine.Step(0.1f);
		// While drilling, moving the spider onto the miner removes it and costs no energy.
		Assert.False(spider.gameObject.activeSelf);
		Assert.Equal(86f, e.energy);
	}

	[Fact]
	public void ZeroEnergyKills()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		Assert.True(e.DecreaseGameEnergy(500, "test", false, true));
		Assert.Equal(0f, e.energy);
		Assert.False(m.IsAlive);
		// Even with baseSpeed 1, a dead miner's destination speed is 0.
		Assert.Equal(0f, m.CurrentDestinationSpeed);
	}

	[Fact]
	public void SlugSlimeSlowsMinerWhileTouching()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 4f;
		SlugSlime slime = MinerRun.Shown(Scene.MineObject<SlugSlime>("slime"), 0.5f, 0f);
		Engine.Step(0.1f);
		// While touching the slime, speed 4 is halved to 2. Moving the slime 5 units away restores
		// 4.
		Assert.Equal(2f, m.CurrentDestinationSpeed);
		slime.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step(0.1f);
		Assert.Equal(4f, m.CurrentDestinationSpeed);
	}

	// A root left of the miner's path (column -1).
	static SnapRoot Root(Miner m, float x, Vector3 reach)
	{
		// Speed 3 gives the root facts a non-zero speed to compare against when the miner is
		// released or sped up.
		m.baseSpeed = 3f;
		return MinerRun.Shown(Scene.MineRoot(reach), x, 0f);
	}

	[Fact]
	public void SnapRootHoldsAndDrainsUntilDrilled()
	{
		Miner m = MinerRun.Begin();
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		SnapRoot r = Root(m, -0.5f, new Vector3(-8.5f, 0f, 0f));
		// A root reaching left is drawn with its sprite mirrored to an x scale of -1.
		Assert.Equal(-1f, r.rootSprite.scale.x);
		Engine.Step(0.1f);
		// The catch costs 5 at once and stops the miner. Both the grabbing part and the root icon
		// appear.
		Assert.Equal(95f, e.energy);
		Assert.Equal(0f, m.CurrentDestinationSpeed);
		Assert.True(r.chapadlo.gameObject.activeSelf);
		Assert.True(m.stateDisplayer.rootBlick.gameObject.activeSelf);
		Engine.Step(0.6f);
		Engine.Step(0.6f);
		// Each 1.2 s held drains another 3, taking 95 to 92 and then to 89.
		Assert.Equal(92f, e.energy);
		Engine.Step(0.6f);
		Engine.Step(0.6f);
		Assert.Equal(89f, e.energy);

		m.realDrilling = true;
		Engine.Step(0.1f);
		// Drilling frees the miner back to speed 3 and removes the root, and no further energy is
		// drained.
		Assert.Equal(3f, m.CurrentDestinationSpeed);
		Assert.False(r.gameObject.activeSelf);
		Assert.Equal(89f, e.energy);
	}

	[Fact]
	public void SnapRootMissesSpeedingMiner()
	{
		Miner m = MinerRun.Begin();
		SnapRoot r = Root(m, -5f, new Vector3(4.5f, 0f, 0f));
		m.isSpeedup = true;
		// Speeding up doubles speed 3 to 6. The grabbing part appears within 0.05 s, but it has
		// withdrawn by 0.85 s without costing any energy.
		Engine.Step(0.05f);
		Assert.True(r.chapadlo.gameObject.activeSelf);
		Engine.Step(0.3f);
		Engine.Step(0.5f);
		Assert.False(r.chapadlo.gameObject.activeSelf);
		Assert.Equal(6f, m.CurrentDestinationSpeed);
		Assert.Equal(100f, EnergyManagerWithBatteries.Instance.energy);
	}
}
