using UnityEngine;
using Xunit;

public static class MinerRun
{
	// A fresh scene holding the miner rig, standing still.
	public static Miner Begin()
	{
		Engine.Reset();
		Scene.FreshSaves();
		Miner m = Scene.MinerRig();
		m.baseSpeed = 0f;
		return m;
	}

	public static T Active<T>(T c) where T : Component
	{
		c.gameObject.SetActive(true);
		return c;
	}
}

public class MinerAnimatorTests
{
	[Fact]
	public void SkeletonPoseBobsFliesApartAndComesBack()
	{
		MinerAnimator a = MinerRun.Begin().MinerTransform.GetComponent<MinerAnimator>();
		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		Engine.Step(0.01f);
		a.resetDraw(true);
		var sprites = DynamicTextuteMaker.instance.sprites;
		Assert.Equal("skeleton-hand", sprites["miner-hand-base"].spriteName);
		Assert.Equal("skeleton-hand-forpickaxe", sprites["miner-hand-pickaxe"].spriteName);
		Assert.Equal("miner-head-skeleton", sprites["miner-head"].spriteName);
		Assert.Equal(1.8f, a.helm.localPosition.y, 3);
		Assert.False(a.enabled);

		a.enabled = true;
		Engine.Step(0.5f);
		Assert.Equal(1.2f, a.head.localPosition.y, 3);
		Assert.Equal(0.1f, a.lantern.localPosition.y, 3);
		Assert.Equal(1.95f, a.helm.localPosition.y, 3);
		Assert.True(a.digParticlesDig.isPlaying);

		a.onMInerKilled();
		Engine.Step(0.5f);
		Assert.True((a.head.localPosition - new Vector3(0f, 1.2f, 0f)).magnitude > 5f);

		a.onMinerRestarted();
		for (int i = 0; i < 8; i++) Engine.Step(0.1f);
		Assert.Equal(new Vector3(0f, 1f, 0f), a.head.localPosition);
		Assert.False(a.animParts[0].enabled);
		Assert.False(a.enabled);
	}

	[Fact]
	public void PartThatFliesOnlyDownKeepsBelowAndNarrow()
	{
		MinerRun.Begin();
		for (int i = 0; i < 5; i++)
		{
			MinerPartDieAnimator part = Scene.Make<MinerPartDieAnimator>("part");
			part.onlyDown = true;
			part.allowRotation = false;
			MinerRun.Active(part);
			Engine.Step(0.5f);
			Vector3 p = part.transform.localPosition;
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
		Engine.Step(0.25f);
		a.setAlphaForHeatDrill(0.5f);
		Engine.Step(0.25f);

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
		m.onEnemyCollision(-10, Vector3.zero);
		Assert.Equal("pusa_2", mouth.clonemouthSprite.spriteName);
		Engine.Step(0.5f);
		Assert.Equal("pusa_2", mouth.mouthSprite.spriteName);
		Engine.Step(0.6f);
		Assert.Equal("pusa_4", mouth.mouthSprite.spriteName);

		Assert.True(EnergyManagerWithBatteries.Instance.DecreaseGameEnergy(500, "test", false, true));
		Assert.False(m.IsAlive);
		m.onEnemyCollision(-10, Vector3.zero);
		Assert.Equal("pusa_1", mouth.mouthSprite.spriteName);
		Assert.True(m.MinerTransform.GetComponent<MinerAnimator>().animParts[0].enabled);

		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		mouth.resetShow();
		Assert.False(mouth.mouthSprite.gameObject.activeSelf);
	}

	[Fact]
	public void DrillMouthGivesWayOnlyToDrill()
	{
		MinerMouthInGame mouth = MinerRun.Begin().mouth;
		Engine.Step(0.1f);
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
		Assert.Equal(new Vector3(-2f, 3.52f, -0.6f), d.poisonBlick.transform.localPosition);
		Assert.Equal(2f, d.rootBlick.transform.localPosition.x);

		d.showShield();
		d.startAura();
		Assert.True(d.auraGlow.activeSelf);
		float[] x = { -4f, -2f, 2f, 4f };
		ItemBlicker[] row = { d.poisonBlick, d.fireBlick, d.rootBlick, d.shieldAura };
		for (int i = 0; i < 4; i++) Assert.Equal(x[i], row[i].transform.localPosition.x);

		d.hideShield(false);
		Assert.Equal(-3f, d.poisonBlick.transform.localPosition.x);
		Engine.Step(0.5f);
		Assert.False(d.shield.gameObject.activeSelf);

		d.stopFire();
		Assert.False(d.fireBlick.gameObject.activeSelf);
		Assert.Equal(0f, d.rootBlick.transform.localPosition.x);
	}
}

public class MinerMoverTests
{
	[Fact]
	public void TrailPiecesDropEveryStepWhileMinerMoves()
	{
		Miner m = MinerRun.Begin();
		ObjectMoverWithTrail mover = Scene.MineTrail(null, 0f, 0f);
		Transform row = MinerRun.Active(mover.transform.parent);

		Engine.Step(1f);
		Assert.Equal(0f, mover.transform.localPosition.y);
		m.baseSpeed = 3f;
		Engine.Step(1.5f);
		Engine.Step(2.5f);
		Engine.Step(2.5f);
		Assert.Equal(-3.9f, mover.transform.localPosition.y, 3);
		PoolableObject[] pieces = row.GetComponentsInChildren<PoolableObject>();
		Assert.Equal(2, pieces.Length);
		Assert.Equal(-1.5f, pieces[0].transform.localPosition.y, 3);
		Assert.Equal(-3f, pieces[1].transform.localPosition.y, 3);
	}
}

public class MinerPickupTests
{
	[Fact]
	public void ImmunityDoubledAndShieldGivenOnContact()
	{
		Miner m = MinerRun.Begin();
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		EquipmentInventory.Instance.getCachedItemsEffects().doubledPoisonImunity = true;
		PoisonImunityItem item = MinerRun.Active(Scene.MineFlower(null, 0.5f, 0f));
		ProtectiveShield shield = MinerRun.Active(Scene.MineBubble(null, 5f, 0f));

		Engine.Step(0.4f);
		Assert.False(item.gameObject.activeSelf);
		Assert.Equal(1, SpecialInvetory.Instance.GetAmountInSessionBag("poison_imunity"));
		Assert.Equal("pusa_3", m.mouth.mouthSprite.spriteName);
		Assert.Equal(0.25f, shield.glow.color.a, 3);
		Assert.Equal(new Vector2(1.5f, 1.5f), shield.glow.scale);

		Engine.Step(20f);
		e.setPoisoned(5f, 10f);
		Engine.Step(1.5f);
		Assert.Equal(100f, e.energy);

		shield.transform.position = new Vector3(0f, 0.5f, 0f);
		Engine.Step(0.1f);
		Assert.Equal(1, SpecialInvetory.Instance.GetAmountInSessionBag("protective_shield"));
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
		Sarcofag.unusedMummy.Clear();
		Mummy.unusedSarcofags.Clear();
		Mummy mummy = MinerRun.Active(Scene.MineObject<Mummy>("mummy", null, 0f, 9f));
		Sarcofag first = MinerRun.Active(Scene.MineObject<Sarcofag>("first", null, 0f, 9f));
		Sarcofag second = MinerRun.Active(Scene.MineObject<Sarcofag>("second", null, 0f, 9f));

		first.ShowStarted();
		Assert.Single(Mummy.unusedSarcofags);
		mummy.ShowStarted();
		Assert.Same(first, mummy.sarcofag);
		first.HideStarted();
		Assert.Null(mummy.sarcofag);

		mummy.ShowStarted();
		second.ShowStarted();
		Assert.Same(second, mummy.sarcofag);
		Assert.Empty(Sarcofag.unusedMummy);
		second.FreeResources();
		Assert.Null(mummy.sarcofag);
	}

	[Fact]
	public void SkullLaserHitsOncePerPass()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		SkullEnemy skull = MinerRun.Active(Scene.MineSkull(null, 3f, 0f));
		Engine.Step(0.1f);
		Engine.Step(0.1f);
		Assert.True(skull.leftparticles.isPlaying);
		Assert.False(skull.rightParticles.isPlaying);
		Assert.Equal(90f, EnergyManagerWithBatteries.Instance.energy);
		Assert.Equal("-10", m.energyLabel.text);
	}

	[Fact]
	public void EnemyHurtsPoisonsOrIsDrilledAway()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		Enemy spider = Scene.MineObject<Enemy>("spider", null, 0.5f, 0f);
		spider.EnergyDecrease = 10f;
		spider.poisonStreange = 4f;
		spider.poisonTime = 2.5f;
		MinerRun.Active(spider);
		Engine.Step(0.01f);
		Assert.Equal(90f, e.energy);
		Assert.True(m.stateDisplayer.poisonBlick.gameObject.activeSelf);
		Engine.Step(3f);
		Assert.Equal(86f, e.energy);
		Assert.False(m.stateDisplayer.poisonBlick.gameObject.activeSelf);

		Engine.Step(0.01f);
		m.realDrilling = true;
		spider.transform.position = m.transform.position;
		Engine.Step(0.1f);
		Assert.False(spider.gameObject.activeSelf);
		Assert.Equal(86f, e.energy);
	}

	[Fact]
	public void PoisonTicksEachSecondShieldBlocksAndZeroKills()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 1f;
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		e.setPoisoned(2.5f, 4f);
		Engine.Step(1.1f);
		Assert.Equal(96f, e.energy);
		Engine.Step(1.1f);
		Engine.Step(1.1f);
		Engine.Step(1.1f);
		Assert.Equal(92f, e.energy);

		e.setProtectiveShield(5f);
		Assert.False(e.DecreaseGameEnergy(50, "test", false, true));
		Engine.Step(5.1f);
		Assert.True(e.DecreaseGameEnergy(500, "test", false, true));
		Assert.False(m.IsAlive);
		Assert.Equal(0f, m.CurrentDestinationSpeed);
	}

	[Fact]
	public void SlugSlimeSlowsMinerWhileTouching()
	{
		Miner m = MinerRun.Begin();
		m.baseSpeed = 4f;
		SlugSlime slime = MinerRun.Active(Scene.MineObject<SlugSlime>("slime", null, 0.5f, 0f));
		Engine.Step(0.1f);
		Assert.Equal(2f, m.CurrentDestinationSpeed);
		slime.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step(0.1f);
		Assert.Equal(4f, m.CurrentDestinationSpeed);
	}

	static SnapRoot Root(Miner m, float x, Vector3 reach)
	{
		m.baseSpeed = 3f;
		InGameSerializedSingleton<MineManager>.Instance.selectedMineData = new DataForMine();
		SnapRoot r = MinerRun.Active(Scene.MineRoot(null, x, 0f, reach));
		r.InitialiseObject();
		r.UpdatePosition(-1, 0);
		return r;
	}

	[Fact]
	public void SnapRootHoldsAndDrainsUntilDrilled()
	{
		Miner m = MinerRun.Begin();
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		SnapRoot r = Root(m, 0.5f, new Vector3(8.5f, 0f, 0f));
		Assert.Equal(-1f, r.rootSprite.scale.x);

		Engine.Step(0.1f);
		Assert.Equal(95f, e.energy);
		Assert.Equal(0f, m.CurrentDestinationSpeed);
		Assert.True(r.chapadlo.gameObject.activeSelf);
		Assert.True(m.stateDisplayer.rootBlick.gameObject.activeSelf);
		Engine.Step(0.6f);
		Engine.Step(0.6f);
		Assert.Equal(92f, e.energy);
		Engine.Step(0.6f);
		Engine.Step(0.6f);
		Assert.Equal(89f, e.energy);

		m.realDrilling = true;
		Engine.Step(0.1f);
		Assert.Equal(3f, m.CurrentDestinationSpeed);
		Assert.False(r.gameObject.activeSelf);
		Assert.Equal(89f, e.energy);
	}

	[Fact]
	public void SnapRootMissesSpeedingMiner()
	{
		Miner m = MinerRun.Begin();
		SnapRoot r = Root(m, 5f, new Vector3(-4.5f, 0f, 0f));
		m.isSpeedup = true;
		Engine.Step(0.05f);
		Assert.True(r.chapadlo.gameObject.activeSelf);
		Engine.Step(0.3f);
		Engine.Step(0.5f);
		Assert.False(r.chapadlo.gameObject.activeSelf);
		Assert.Equal(6f, m.CurrentDestinationSpeed);
		Assert.Equal(100f, EnergyManagerWithBatteries.Instance.energy);
	}
}
