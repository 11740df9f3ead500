using System.IO;
using UnityEngine;
using Xunit;

public static class MinerRig
{
	public static void Begin()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "miner-" + Path.GetRandomFileName());
		Sarcofag.unusedMummy.Clear();
		Mummy.unusedSarcofags.Clear();
	}

	public static Transform Child(Transform parent, string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go.transform;
	}

	public static T Comp<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name, Vector3.zero).gameObject.AddComponent<T>();
	}

	// Created inactive, so the caller sets fields before SetActive(true).
	public static T Inactive<T>(string name, Vector3 pos) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = pos;
		return go.AddComponent<T>();
	}

	public static T Make<T>(Vector3 pos) where T : Component
	{
		T c = Inactive<T>(typeof(T).Name, pos);
		c.gameObject.SetActive(true);
		return c;
	}

	public static Miner MinerAt(float speed)
	{
		Miner m = Inactive<Miner>("miner", Vector3.zero);
		m.tag = "Miner";
		m.gameObject.AddComponent<BoxCollider>();
		m.baseSpeed = speed;
		m.gameObject.SetActive(true);
		return m;
	}

	public static EvaluableCurve Curve(float y)
	{
		EvaluableCurve c = new EvaluableCurve();
		c.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		c.YWhatGraphValue_1_EqualsTo = y;
		return c;
	}

	public static MinerAnimator Animator(Miner m)
	{
		Transform body = Child(m.transform, "body", Vector3.zero);
		body.gameObject.SetActive(false);
		MinerAnimator a = body.gameObject.AddComponent<MinerAnimator>();
		m.MinerTransform = body;
		a.lantern = Child(body, "lantern", new Vector3(-1f, 0f, 0f));
		a.lanternHand = Child(body, "lhand", new Vector3(-1f, -0.5f, 0f));
		a.head = Child(body, "head", new Vector3(0f, 1f, 0f));
		a.helm = Child(body, "helm", new Vector3(0f, 1.5f, 0f));
		a.pickAxe = Child(Child(body, "pickParent", Vector3.zero), "pickaxe", Vector3.zero);
		a.necklesTransform = Child(body, "neck", new Vector3(0f, 0.5f, 0f));
		a.robot = Child(body, "robot", Vector3.zero);
		a.snake = Child(body, "snake", Vector3.zero);
		a.particleTransform = Child(body, "dig", Vector3.zero);
		a.lanternCurve = Curve(0.2f);
		a.headCurve = Curve(0.4f);
		a.helmCurve = Curve(0.3f);
		a.pickAxeCurve = Curve(40f);
		a.robotCurve = Curve(0.1f);
		a.necklescurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		a.digParticles = Comp<ParticleSystem>(body, "smoke");
		a.digParticlesDig = Comp<ParticleSystem>(body, "digp");
		a.heatDrill = Comp<DynamicSprite>(body, "heat");
		a.minerEquipment = new GameObject[6];
		MinerPartDieAnimator headPart = a.head.gameObject.AddComponent<MinerPartDieAnimator>();
		a.pickaxeHand = a.pickAxe.gameObject.AddComponent<MinerPartDieAnimator>();
		a.animParts = new MinerPartDieAnimator[] { headPart, a.pickaxeHand };
		headPart.enabled = false;
		a.pickaxeHand.enabled = false;
		body.gameObject.SetActive(true);
		return a;
	}
}

public class MinerAnimatorTests
{
	[Fact]
	public void SkeletonPoseBobsFliesApartAndComesBack()
	{
		MinerRig.Begin();
		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		MinerAnimator a = MinerRig.Animator(MinerRig.MinerAt(0f));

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
		MinerRig.Begin();
		MinerRig.MinerAt(0f);
		for (int i = 0; i < 5; i++)
		{
			MinerPartDieAnimator part = MinerRig.Inactive<MinerPartDieAnimator>("part", Vector3.zero);
			part.onlyDown = true;
			part.allowRotation = false;
			part.gameObject.SetActive(true);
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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(0f);
		m.mainHeadTransform = MinerRig.Child(m.transform, "mainHead", new Vector3(1f, 2f, 0f));
		m.DrillGraphics = MinerRig.Child(m.transform, "drill", new Vector3(0f, -3f, 0f)).gameObject;
		MinerAnimator a = MinerRig.Animator(m);
		a.resetDraw(false);
		a.setAlphaForHeatDrill(0.5f);
		a.enabled = true;

		MinerCopy c = MinerRig.Inactive<MinerCopy>("copy", Vector3.zero);
		Transform t = c.transform;
		c.minerAnimator = a;
		c.minerEquipment = new GameObject[0];
		c.headT = MinerRig.Child(t, "h", Vector3.zero);
		c.helmT = MinerRig.Child(t, "hl", Vector3.zero);
		c.neckLaceT = MinerRig.Child(t, "n", Vector3.zero);
		c.rHandT = MinerRig.Child(t, "r", Vector3.zero);
		c.mainHeadTransform = MinerRig.Child(t, "mh", Vector3.zero);
		c.drillpartTransform = MinerRig.Child(t, "d", Vector3.zero);
		c.heatDrill = MinerRig.Comp<DynamicSprite>(t, "heat");
		c.offset = new Vector3(10f, 0f, 0f);
		c.preset();
		c.gameObject.SetActive(true);
		Engine.Step(0.25f);

		Assert.Equal(a.head.localPosition, c.headT.localPosition);
		Assert.Equal(a.helm.localPosition, c.helmT.localPosition);
		Assert.Equal(a.pickAxe.localPosition, c.rHandT.localPosition);
		Assert.Equal(new Vector3(1f, 2f, 0f), c.mainHeadTransform.localPosition);
		Assert.Equal(new Vector3(0f, -3f, 0f), c.drillpartTransform.localPosition);
		Assert.Equal(a.transform.position + c.offset, t.position);
		Assert.Equal(0.5f, c.heatDrill.color.a);
	}
}

public class MinerMouthTests
{
	static MinerMouthInGame Mouth()
	{
		MinerMouthInGame mouth = MinerRig.Inactive<MinerMouthInGame>("mouth", Vector3.zero);
		mouth.mouthSprite = MinerRig.Comp<DynamicSprite>(mouth.transform, "m");
		mouth.clonemouthSprite = MinerRig.Comp<DynamicSprite>(mouth.transform, "c");
		mouth.gameObject.SetActive(true);
		mouth.resetShow();
		return mouth;
	}

	[Fact]
	public void VampireBadMouthTimesOutAndLockHolds()
	{
		MinerRig.Begin();
		Settings.Instance.minerChoosen = Settings.CharakterType.Vampire;
		MinerMouthInGame mouth = Mouth();
		mouth.updateMouth(MinerMouthInGame.MouthState.bad, 0.5f);
		Assert.Equal("pusa_2", mouth.clonemouthSprite.spriteName);
		Engine.Step(0.3f);
		Assert.Equal("pusa_2", mouth.mouthSprite.spriteName);
		Engine.Step(0.3f);
		Assert.Equal("pusa_4", mouth.mouthSprite.spriteName);

		mouth.lockInState(MinerMouthInGame.MouthState.good);
		mouth.updateMouth(MinerMouthInGame.MouthState.bad, 1f);
		Assert.Equal("pusa_3", mouth.mouthSprite.spriteName);

		Settings.Instance.minerChoosen = Settings.CharakterType.Skeleton;
		mouth.resetShow();
		Assert.False(mouth.mouthSprite.gameObject.activeSelf);
	}

	[Fact]
	public void DrillMouthGivesWayOnlyToDrill()
	{
		MinerRig.Begin();
		MinerMouthInGame mouth = Mouth();
		mouth.updateMouth(MinerMouthInGame.MouthState.drill, 0f);
		mouth.updateMouth(MinerMouthInGame.MouthState.good, 1f);
		Assert.Equal("pusa_2", mouth.mouthSprite.spriteName);
	}
}

public class MinerStateDisplayerTests
{
	static ItemBlicker Icon(Transform t, string name)
	{
		ItemBlicker b = MinerRig.Comp<ItemBlicker>(t, name);
		b.sprite = b.gameObject.AddComponent<DynamicSprite>();
		return b;
	}

	[Fact]
	public void IconsRowLeavesGapForShield()
	{
		MinerRig.Begin();
		MinerStateDisplayer d = MinerRig.Inactive<MinerStateDisplayer>("states", Vector3.zero);
		Transform t = d.transform;
		d.flowerBlick = Icon(t, "flower");
		d.poisonBlick = Icon(t, "poison");
		d.fireBlick = Icon(t, "fire");
		d.rootBlick = Icon(t, "root");
		d.shieldAura = Icon(t, "aura");
		d.shield = MinerRig.Comp<ShieldAnimator>(t, "shield");
		d.auraGlow = MinerRig.Child(t, "glow", Vector3.zero).gameObject;
		d.gameObject.SetActive(true);
		d.reset();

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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(0f);
		PoolableObject piece = MinerRig.Inactive<PoolableObject>("trail", Vector3.zero);
		Transform row = new GameObject("row").transform;
		ObjectMoverWithTrail mover = MinerRig.Inactive<ObjectMoverWithTrail>("mover", Vector3.zero);
		mover.transform.parent = row;
		mover.TransformToMove = mover.transform;
		mover.speed = new Vector3(0f, 10f, 0f);
		mover.Target = new Vector3(0f, 100f, 0f);
		mover.StartMoveAfterSeconds = 0.5f;
		mover.generate = piece;
		mover.gameObject.SetActive(true);

		Engine.Step(1f);
		Assert.Equal(0f, mover.transform.localPosition.y);
		m.baseSpeed = 3f;
		Engine.Step(0.4f);
		Engine.Step(0.4f);
		Assert.Equal(4f, mover.transform.localPosition.y, 3);
		PoolableObject[] pieces = row.GetComponentsInChildren<PoolableObject>();
		Assert.Equal(2, pieces.Length);
		Assert.Equal(1.5f, pieces[0].transform.localPosition.y, 3);
		Assert.Equal(3f, pieces[1].transform.localPosition.y, 3);
	}
}

public class MinerPickupTests
{
	[Fact]
	public void ImmunityDoubledAndShieldGivenOnContact()
	{
		MinerRig.Begin();
		MinerRig.MinerAt(1f);
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		EquipmentInventory.Instance.getCachedItemsEffects().doubledPoisonImunity = true;
		PoisonImunityItem item = MinerRig.Make<PoisonImunityItem>(new Vector3(0.5f, 0f, 0f));
		ProtectiveShield shield = MinerRig.Inactive<ProtectiveShield>("shield", new Vector3(5f, 0f, 0f));
		shield.glow = MinerRig.Comp<DynamicSpriteWithScale>(shield.transform, "glow");
		shield.gameObject.SetActive(true);

		Engine.Step(0.4f);
		Assert.False(item.gameObject.activeSelf);
		Assert.Equal(1, SpecialInvetory.Instance.GetAmountInSessionBag("poison_imunity"));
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
		Assert.Equal(100f, e.energy);
	}
}

public class MinerEnemyTests
{
	[Fact]
	public void SarcophagusPairsWithWaitingMummyUntilHidden()
	{
		MinerRig.Begin();
		Mummy mummy = MinerRig.Make<Mummy>(Vector3.zero);
		Sarcofag first = MinerRig.Make<Sarcofag>(Vector3.zero);
		Sarcofag second = MinerRig.Make<Sarcofag>(Vector3.zero);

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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(1f);
		m.energyLabel = MinerRig.Make<UILabel>(Vector3.zero);
		SkullEnemy skull = MinerRig.Inactive<SkullEnemy>("skull", new Vector3(3f, 0f, 0f));
		skull.leftTrigger = MinerRig.Comp<ActionTrigger>(skull.transform, "left");
		skull.leftTrigger.transform.localPosition = new Vector3(-2.5f, 0f, 0f);
		skull.rightTrigger = MinerRig.Comp<ActionTrigger>(skull.transform, "right");
		skull.rightTrigger.transform.localPosition = new Vector3(2.5f, 0f, 0f);
		skull.leftparticles = MinerRig.Comp<ParticleSystem>(skull.transform, "lp");
		skull.rightParticles = MinerRig.Comp<ParticleSystem>(skull.transform, "rp");
		skull.EnergyDecrease = 10f;
		skull.gameObject.SetActive(true);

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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(1f);
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		Enemy spider = MinerRig.Inactive<Enemy>("spider", new Vector3(0.5f, 0f, 0f));
		spider.EnergyDecrease = 10f;
		spider.poisonStreange = 4f;
		spider.poisonTime = 2.5f;
		spider.gameObject.SetActive(true);
		Engine.Step(0.01f);
		Assert.Equal(90f, e.energy);
		Assert.True(spider.gameObject.activeSelf);
		Engine.Step(3f);
		Assert.Equal(86f, e.energy);

		spider.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step(0.1f);
		m.realDrilling = true;
		spider.transform.position = Vector3.zero;
		Engine.Step(0.1f);
		Assert.False(spider.gameObject.activeSelf);
		Assert.Equal(86f, e.energy);
	}

	[Fact]
	public void PoisonTicksEachSecondShieldBlocksAndZeroKills()
	{
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(1f);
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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(4f);
		SlugSlime slime = MinerRig.Make<SlugSlime>(new Vector3(0.5f, 0f, 0f));
		Engine.Step(0.1f);
		Assert.Equal(2f, m.CurrentDestinationSpeed);
		slime.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step(0.1f);
		Assert.Equal(4f, m.CurrentDestinationSpeed);
	}

	static SnapRoot Root(Miner m, Vector3 pos, Vector3 subcolliderAt)
	{
		m.snapRoot = MinerRig.Child(m.transform, "grab", new Vector3(0f, 0.2f, 0f));
		InGameSerializedSingleton<MineManager>.Instance.selectedMineData = new DataForMine();
		SnapRoot r = MinerRig.Inactive<SnapRoot>("root", pos);
		r.chapadlo = MinerRig.Comp<DynamicSpriteAdaptive>(r.transform, "tentacle");
		r.snapCollider = MinerRig.Child(r.transform, "snap", new Vector3(0.3f, 0f, 0f));
		r.rootSprite = MinerRig.Comp<DynamicSpriteWithScale>(r.transform, "sprite");
		r.subcollider = MinerRig.Comp<BoxCollider>(r.transform, "sub");
		r.subcollider.transform.position = subcolliderAt;
		r.holdDamage = new float[] { 3f, 3f, 3f, 3f };
		r.EnergyDecrease = 5f;
		r.gameObject.SetActive(true);
		r.InitialiseObject();
		r.UpdatePosition(-1, 0);
		return r;
	}

	[Fact]
	public void SnapRootHoldsAndDrainsUntilDrilled()
	{
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(3f);
		EnergyManagerWithBatteries e = EnergyManagerWithBatteries.Instance;
		SnapRoot r = Root(m, new Vector3(0.5f, 0f, 0f), new Vector3(9f, 0f, 0f));
		Assert.Equal(-1f, r.rootSprite.scale.x);

		Engine.Step(0.1f);
		Assert.Equal(95f, e.energy);
		Assert.Equal(0f, m.CurrentDestinationSpeed);
		Assert.True(r.chapadlo.gameObject.activeSelf);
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
		MinerRig.Begin();
		Miner m = MinerRig.MinerAt(3f);
		m.isSpeedup = true;
		SnapRoot r = Root(m, new Vector3(5f, 0f, 0f), new Vector3(0.5f, 0f, 0f));
		Engine.Step(0.05f);
		Assert.True(r.chapadlo.gameObject.activeSelf);
		Engine.Step(0.3f);
		Engine.Step(0.5f);
		Assert.False(r.chapadlo.gameObject.activeSelf);
		Assert.Equal(6f, m.CurrentDestinationSpeed);
		Assert.Equal(100f, EnergyManagerWithBatteries.Instance.energy);
	}
}
