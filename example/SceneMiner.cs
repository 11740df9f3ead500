/*
 * Builds the run: the miner with its HUD energy, clone and status icons, then the run's mine with
 * a fixed line of foes and pickups at growing depth. Each foe or pickup is first made as an
 * inactive root prefab by MineObject or Foe. Spawn then takes a pooled copy into the mine at x, y
 * and gives enemies their column and row. The mine is shown only after everything is spawned.
 */
using UnityEngine;

// The run: the miner digging down with its animator, clone, mouth and status icons, and the mine
// below it with the enemies and pickups it meets as it goes.
public static partial class Scene
{
	public static void BuildMiner()
	{
		MinerRig();
		Gui mine = Mine();
		// The second argument becomes EnergyDecrease: 10 here, 5 for the root.
		Enemy spider = Foe<Enemy>("Spider", 10f);
		spider.poisonStreange = 4f;
		spider.poisonTime = 3f;
		Spawn(spider, mine, 0.5f, -3f);
		Spawn(MineFlower(), mine, -0.5f, -7f);
		// The slug is built straight in the mine, not taken from a pool.
		MineTrail(mine.transform, 6f, -5f);
		Spawn(MineSkull(), mine, 3f, -11f);
		Spawn(MineObject<SlugSlime>("SlugSlime"), mine, 0.5f, -15f);
		Spawn(MineBubble(), mine, 0f, -19f);
		Spawn(Foe<Sarcofag>("Sarcophagus", 10f), mine, 0.5f, -22f);
		Spawn(Foe<Mummy>("Mummy", 10f), mine, -0.5f, -24f);
		Enemy lava = Foe<Enemy>("LavaBlob", 10f);
		lava.fireTime = 10f;
		lava.fireDemage = 10f;
		Spawn(lava, mine, 0.5f, -33f);
		Spawn(MineRoot(new Vector3(0f, 1.5f, 0f)), mine, 0.5f, -38f);
		mine.Show();
	}

	// The mine of a started run, hidden until shown: the run's mine is picked as a mine icon's
	// tap does.
	public static Gui Mine()
	{
		// The run's mine is picked first, before the Gui that holds the spawned objects is made.
		InGameSerializedSingleton<MineManager>.Instance.tryPlayMine(new DataForMine(), false);
		// Having no parent, the Gui stays an inactive root until BuildMiner calls Show.
		return Make<Gui>("Mine");
	}

	// A copy of the prefab from the pool at x, y in the mine, told its column (the side of the
	// miner's path) and row as the mine generator does.
	public static T Spawn<T>(T prefab, Gui mine, float x, float y) where T : PoolableObject
	{
		T c = (T)prefab.InstantiateAsChildAtLocal(new Vector3(x, y, 0f), Quaternion.identity, mine.transform);
		Enemy enemy = c as Enemy;
		// Column is Mathf.Sign(x) and row is RoundToInt(-y). The spider at (0.5, -3) gets column
		// 1, row 3; the flower at (-0.5, -7) gets column -1, row 7 if it is an Enemy.
		// Mathf.Sign(0) gives 1, so x 0 counts as the right side.
		if (enemy != null) enemy.UpdatePosition((int)Mathf.Sign(x), Mathf.RoundToInt(-y));
		return c;
	}

	// The miner, its clone and the energy on the HUD (one of each in the scene).
	public static Miner MinerRig()
	{
		// FindObjectOfType finds only active objects. The miner is activated at the end of this
		// method, so a later call returns it instead of building a second rig.
		Miner m = Object.FindObjectOfType<Miner>();
		if (m != null) return m;
		// The HUD is its own root, activated before the miner.
		EnergyManagerWithBatteries energy = Make<EnergyManagerWithBatteries>("Hud");
		energy.energyText = Make<UILabel>("Energy", energy.transform);
		energy.gameObject.SetActive(true);
		m = Make<Miner>("Miner");
		Transform t = m.transform;
		m.tag = "Miner";
		// With a Rigidbody on the miner, its box can report contacts with the mine objects' static
		// boxes.
		m.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 0.75f, 1f);
		m.gameObject.AddComponent<Rigidbody>();
		m.baseSpeed = 2f;
		MinerAnimator a = Make<MinerAnimator>("MinerBody", t);
		m.MinerTransform = a.transform;
		Transform body = a.transform;
		a.lantern = MinerPart("Lantern", body, -1f, 0f);
		a.lanternHand = MinerPart("LanternHand", body, -1f, -0.5f);
		a.head = MinerPart("Head", body, 0f, 1f);
		a.helm = MinerPart("Helm", body, 0f, 1.5f);
		// The pickaxe hangs from an extra PickaxeArm child, so its transform is two levels under
		// the body.
		a.pickAxe = MinerPart("Pickaxe", Child("PickaxeArm", body).transform, 0f, 0f);
		a.necklesTransform = MinerPart("Necklace", body, 0f, 0.5f);
		a.robot = MinerPart("Robot", body, 0f, 0f);
		a.snake = MinerPart("Snake", body, 0f, 0f);
		a.particleTransform = MinerPart("DigPoint", body, 0f, 0f);
		a.lanternCurve = BobCurve(0.2f);
		a.headCurve = BobCurve(0.4f);
		a.helmCurve = BobCurve(0.3f);
		a.pickAxeCurve = BobCurve(40f);
		a.robotCurve = BobCurve(0.1f);
		a.necklescurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		a.digParticles = Make<ParticleSystem>("DigSmoke", body);
		a.digParticlesDig = Make<ParticleSystem>("DigBurst", body);
		a.heatDrill = Make<DynamicSprite>("HeatDrill", body);
		// Six equipment slots, one per entry of the catalogue's defaultEquipmentSprite.
		a.minerEquipment = new GameObject[6];
		MinerPartDieAnimator head = a.head.gameObject.AddComponent<MinerPartDieAnimator>();
		a.pickaxeHand = a.pickAxe.gameObject.AddComponent<MinerPartDieAnimator>();
		a.animParts = new MinerPartDieAnimator[] { head, a.pickaxeHand };
		// Both die animators start disabled.
		head.enabled = false;
		a.pickaxeHand.enabled = false;
		m.mainHeadTransform = MinerPart("MainHead", t, 1f, 2f);
		m.DrillGraphics = MinerPart("Drill", t, 0f, -3f).gameObject;
		m.snapRoot = MinerPart("SnapPoint", t, 0f, 0.2f);
		m.energyLabel = Make<UILabel>("EnergyChange", t);
		// The energy change label starts hidden.
		m.energyLabel.gameObject.SetActive(false);
		m.stateDisplayer = MinerStates(t);
		m.mouth = Make<MinerMouthInGame>("Mouth", t);
		// The mouth sprite hangs from the animator's head, so it moves with the head.
		m.mouth.mouthSprite = Make<DynamicSprite>("MinerMouth", a.head);

		// The clone is a separate root, so it does not follow the miner's transform. It stays
		// inactive here, and its offset of 10 in x is stored for it.
		MinerCopy c = Make<MinerCopy>("MinerClone");
		Transform ct = c.transform;
		c.minerAnimator = a;
		// The clone gets an empty equipment array.
		c.minerEquipment = new GameObject[0];
		c.headT = MinerPart("CloneHead", ct, 0f, 0f);
		c.helmT = MinerPart("CloneHelm", ct, 0f, 0f);
		c.neckLaceT = MinerPart("CloneNecklace", ct, 0f, 0f);
		c.rHandT = MinerPart("ClonePickaxe", ct, 0f, 0f);
		c.mainHeadTransform = MinerPart("CloneMainHead", ct, 0f, 0f);
		c.drillpartTransform = MinerPart("CloneDrill", ct, 0f, 0f);
		c.heatDrill = Make<DynamicSprite>("CloneHeatDrill", ct);
		c.offset = new Vector3(10f, 0f, 0f);
		// The clone's mouth hangs from the clone's head.
		m.mouth.clonemouthSprite = Make<DynamicSprite>("CloneMouth", c.headT);
		m.minerCopy = c;
		// Activated last, once every field above is set.
		m.gameObject.SetActive(true);
		return m;
	}

	static MinerStateDisplayer MinerStates(Transform miner)
	{
		MinerStateDisplayer d = Make<MinerStateDisplayer>("MinerStates", miner);
		// Each icon's sprite is named after its object: "ImmunityIcon", "PoisonIcon" and so on.
		d.flowerBlick = MinerIcon("ImmunityIcon", d.transform);
		d.poisonBlick = MinerIcon("PoisonIcon", d.transform);
		d.fireBlick = MinerIcon("FireIcon", d.transform);
		d.rootBlick = MinerIcon("RootIcon", d.transform);
		d.shieldAura = MinerIcon("AuraIcon", d.transform);
		d.shield = Make<ShieldAnimator>("BombShield", d.transform);
		d.auraGlow = RunSprite<DynamicSprite>("AuraGlow", d.transform).gameObject;
		return d;
	}

	static ItemBlicker MinerIcon(string name, Transform parent)
	{
		ItemBlicker b = Make<ItemBlicker>(name, parent);
		b.sprite = b.gameObject.AddComponent<DynamicSprite>();
		b.sprite.spriteName = name;
		return b;
	}

	static T RunSprite<T>(string name, Transform parent) where T : DynamicSprite
	{
		T s = Make<T>(name, parent);
		s.spriteName = name;
		return s;
	}

	static Transform MinerPart(string name, Transform parent, float x, float y)
	{
		Transform t = Child(name, parent).transform;
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}

	/// <summary>
	/// A linear curve from 0 to 1, with y stored against the curve's value 1. Lantern gets 0.2,
	/// head 0.4, helm 0.3, pickaxe 40 and robot 0.1.
	/// </summary>
	static EvaluableCurve BobCurve(float y)
	{
		EvaluableCurve c = new EvaluableCurve();
		c.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		c.YWhatGraphValue_1_EqualsTo = y;
		return c;
	}

	// An object of the mine at x, y with a unit box (it meets the miner's 1 x 0.75 box when less
	// than 1 apart in x and 0.875 in y); a root (no parent) is an inactive prefab.
	public static T MineObject<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component
	{
		T c = Make<T>(name, parent);
		c.gameObject.AddComponent<BoxCollider>();
		c.transform.localPosition = new Vector3(x, y, 0f);
		return c;
	}

	public static T Foe<T>(string name, float energyDecrease) where T : Enemy
	{
		// A foe is always a root, so it is an inactive prefab that Spawn copies from the pool.
		T foe = MineObject<T>(name);
		foe.EnergyDecrease = energyDecrease;
		return foe;
	}

	public static PoisonImunityItem MineFlower()
	{
		PoisonImunityItem item = MineObject<PoisonImunityItem>("PoisonFlower");
		RunSprite<DynamicSprite>("FlowerSprite", item.transform);
		return item;
	}

	public static ProtectiveShield MineBubble()
	{
		ProtectiveShield shield = MineObject<ProtectiveShield>("ShieldBubble");
		shield.glow = RunSprite<DynamicSpriteWithScale>("ShieldGlow", shield.transform);
		return shield;
	}

	public static SkullEnemy MineSkull()
	{
		SkullEnemy skull = Foe<SkullEnemy>("SkullLaser", 10f);
		// The two laser triggers are unit boxes 2.5 to each side of the skull.
		skull.leftTrigger = MineObject<ActionTrigger>("LaserLeft", skull.transform, -2.5f, 0f);
		skull.rightTrigger = MineObject<ActionTrigger>("LaserRight", skull.transform, 2.5f, 0f);
		skull.leftparticles = Make<ParticleSystem>("LaserLeftBeam", skull.transform);
		skull.rightParticles = Make<ParticleSystem>("LaserRightBeam", skull.transform);
		return skull;
	}

	// The root reaches for the miner from reach (local).
	public static SnapRoot MineRoot(Vector3 reach)
	{
		SnapRoot r = Foe<SnapRoot>("SnapRoot", 5f);
		r.chapadlo = RunSprite<DynamicSpriteAdaptive>("Tentacle", r.transform);
		// The tentacle starts hidden.
		r.chapadlo.gameObject.SetActive(false);
		r.snapCollider = MinerPart("SnapCollider", r.transform, 0.3f, 0f);
		r.rootSprite = RunSprite<DynamicSpriteWithScale>("RootSprite", r.transform);
		r.subcollider = Make<BoxCollider>("RootReach", r.transform);
		r.subcollider.transform.localPosition = reach;
		// Four hold damage values, each 3.
		r.holdDamage = new float[] { 3f, 3f, 3f, 3f };
		return r;
	}

	// A slug moving down beside the miner's path, leaving slime pieces from the pool.
	public static ObjectMoverWithTrail MineTrail(Transform parent, float x, float y)
	{
		// The row carries the x, y position; the slug starts at the row's origin.
		Transform row = MinerPart("TrailRow", parent, x, y);
		ObjectMoverWithTrail mover = Make<ObjectMoverWithTrail>("Slug", row);
		mover.TransformToMove = mover.transform;
		// At 0.6 a second (speeds are read per second, as for the worm), the 12 down to Target
		// take 20 s.
		mover.speed = new Vector3(0f, -0.6f, 0f);
		mover.Target = new Vector3(0f, -12f, 0f);
		mover.imageToScale = RunSprite<DynamicSpriteWithScale>("SlugSprite", mover.transform);
		// The trail piece is an inactive root prefab; dropped pieces come from its pool.
		mover.generate = Make<PoolableObject>("TrailPiece");
		mover.generate.gameObject.AddComponent<DynamicSprite>().spriteName = "slime";
		return mover;
	}
}
