/*
 * Handles the miner touching an enemy. A drilling miner or active noDieMagic takes it through the
 * base collision. Otherwise the enemy does nothing if its tag is immune this dig, and a bomb
 * shield is used up in place of damage. If neither applies, energy drops by EnergyDecrease times
 * the equipment's damage multiplier. Poison and fire start only when energy was actually taken.
 */
using System.Collections.Generic;
using UnityEngine;

// Hurts the miner on contact; a drilling miner (or noDieMagic) takes it away instead.
public class Enemy : TakeableObject
{
	public struct MappedPosition
	{
		public int col;
	}

	/// <summary>
	/// Shared by every enemy and keyed by tag.
	/// </summary>
	public static Dictionary<string, bool> isImuneThisDig = new Dictionary<string, bool>();

	public float EnergyDecrease;
	public Vector3 labelOffset;
	public bool useBombShield = true;
	public float poisonStreange;
	public float poisonTime;
	public float fireTime;
	public float fireDemage;
	public bool canSound = true;
	public string StatisticsName;
	public Collider subcollider;
	public MappedPosition[] mappedPositions = new MappedPosition[1];

	public bool HasCollidedSinceInstatiation { get; set; }

	protected override void Awake()
	{
		base.Awake();
		// Awake adds each tag as false, so the lookup in OnMinerCollision always finds the key.
		if (!isImuneThisDig.ContainsKey(tag))
		{
			isImuneThisDig[tag] = false;
		}
	}

	public override void InitialiseObject()
	{
		base.InitialiseObject();
		HasCollidedSinceInstatiation = false;
	}

	public virtual void UpdatePosition(int col, int row)
	{
		mappedPositions = new MappedPosition[] { new MappedPosition { col = col } };
	}

	public virtual void someSubcollide()
	{
	}

	public override void OnMinerCollision()
	{
		if (FunSingleton<Miner>.Instance.realDrilling || FunSingleton<GemSetManager>.Instance.noDieMagic)
		{
			base.OnMinerCollision();
			return;
		}
		if (isImuneThisDig[tag])
		{
			return;
		}
		if (useBombShield && EquipmentInventory.Instance.getCachedItemsEffects().bombShiels)
		{
			EquipmentInventory.Instance.removeBombShield();
			return;
		}
		// Rounded after scaling: EnergyDecrease 10 with a multiplier of 0.64 gives 6.4, so 6 is
		// taken.
		int decrease = Mathf.RoundToInt(EnergyDecrease * EquipmentInventory.Instance.getDamageMult(useBombShield, tag));
		if (decrease > 0)
		{
			FunSingleton<Miner>.Instance.onEnemyCollision(-decrease, labelOffset);
		}
		// DecreaseGameEnergy returns false for a zero amount, an active shield or a dead miner,
		// and then no poison or fire starts.
		if (EnergyManagerWithBatteries.Instance.DecreaseGameEnergy(decrease, StatisticsName, canSound, true))
		{
			if (poisonStreange > 0) EnergyManagerWithBatteries.Instance.setPoisoned(poisonTime, poisonStreange);
			if (fireTime > 0) EnergyManagerWithBatteries.Instance.burn(fireTime, fireDemage);
		}
	}
}
