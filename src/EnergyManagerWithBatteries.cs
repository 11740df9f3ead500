using UnityEngine;

// The run's energy and the timed effects on it: poison and fire drain it once a second, poison
// immunity keeps poison off, the protective shield keeps every loss off.
public class EnergyManagerWithBatteries : FunSingleton<EnergyManagerWithBatteries>
{
	public float energy = 100f;
	public AudioClip hitSound;
	public bool bitingRobot;
	public bool bitingSnake;

	private float poisonLeft, poisonStrength, poisonTick;
	private float fireLeft, fireDamage, fireTick;
	private float imunityLeft;
	private float shieldLeft;

	private MinerStateDisplayer display
	{
		get { return FunSingleton<Miner>.Instance.stateDisplayer; }
	}

	// False when nothing was taken.
	public bool DecreaseGameEnergy(int amount, string statisticsName, bool playSound, bool byEnemy)
	{
		if (amount <= 0 || shieldLeft > 0f || !FunSingleton<Miner>.Instance.IsAlive)
		{
			return false;
		}
		energy -= amount;
		if (byEnemy)
		{
			FunSingleton<Miner>.Instance.isPerfectDrill = false;
		}
		if (playSound)
		{
			ParticlesPlayer.particlePlayer.playSound(hitSound);
		}
		if (energy <= 0f)
		{
			energy = 0f;
			FunSingleton<Miner>.Instance.IsAlive = false;
		}
		return true;
	}

	public void setPoisoned(float time, float strength)
	{
		if (imunityLeft > 0f)
		{
			return;
		}
		poisonLeft = time;
		poisonStrength = strength;
		if (display != null) display.startPoison();
	}

	public void burn(float time, float damage)
	{
		fireLeft = time;
		fireDamage = damage;
		if (display != null) display.startFire();
	}

	public void turnOnPoisonImunity(float time)
	{
		imunityLeft = time;
		if (poisonLeft > 0f)
		{
			poisonLeft = 0f;
			if (display != null) display.stopPoison();
		}
		if (display != null) display.startPoisonImunity();
	}

	public void setProtectiveShield(float time)
	{
		shieldLeft = time;
		if (display != null) display.startAura();
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (tick(ref poisonLeft, ref poisonTick, poisonStrength, "poison", dt) && display != null) display.stopPoison();
		if (tick(ref fireLeft, ref fireTick, fireDamage, "fire", dt) && display != null) display.stopFire();
		if (runOut(ref imunityLeft, dt) && display != null) display.stopPoisonImunity();
		if (runOut(ref shieldLeft, dt) && display != null) display.stopAura();
		if (display != null)
		{
			if (poisonLeft > 0f && poisonLeft <= 2f && poisonLeft + dt > 2f) display.startPosinCloudBlick();
			if (fireLeft > 0f && fireLeft <= 2f && fireLeft + dt > 2f) display.startFireBlick();
			if (imunityLeft > 0f && imunityLeft <= 2f && imunityLeft + dt > 2f) display.startPosinImunityBlick();
			if (shieldLeft > 0f && shieldLeft <= 2f && shieldLeft + dt > 2f) display.startAuraBlick();
		}
	}

	// Takes damage for each whole second; true when the effect ends.
	private bool tick(ref float left, ref float tickTime, float damage, string statisticsName, float dt)
	{
		if (left <= 0f)
		{
			return false;
		}
		tickTime += Mathf.Min(dt, left);
		if (tickTime >= 1f)
		{
			tickTime -= 1f;
			DecreaseGameEnergy(Mathf.RoundToInt(damage), statisticsName, false, false);
		}
		if (runOut(ref left, dt))
		{
			tickTime = 0f;
			return true;
		}
		return false;
	}

	private static bool runOut(ref float left, float dt)
	{
		if (left <= 0f)
		{
			return false;
		}
		left -= dt;
		return left <= 0f;
	}
}
