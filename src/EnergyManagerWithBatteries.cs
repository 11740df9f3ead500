/*
 * All damage goes through DecreaseGameEnergy, and the poison and fire ticks in Update call it too.
 * Each effect keeps a time left that Update counts down. The displayer blinks an effect once it
 * has two seconds left and stops it when its time runs out.
 */
using UnityEngine;

// The run's energy and the timed effects on it: poison and fire drain it once a second, poison
// immunity keeps poison off, the protective shield keeps every loss off; energyText shows what is left.
public class EnergyManagerWithBatteries : FunSingleton<EnergyManagerWithBatteries>
{
	public float energy = 100f;
	public AudioClip hitSound;
	public bool bitingRobot;
	public bool bitingSnake;
	public UILabel energyText;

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
		// Nothing is taken for a zero or negative amount, under the shield, or once the miner is
		// dead.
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
			// Energy is clamped at zero before the miner dies.
			energy = 0f;
			FunSingleton<Miner>.Instance.die();
		}
		return true;
	}

	public void setPoisoned(float time, float strength)
	{
		// While immune, a new poison is ignored.
		if (imunityLeft > 0f)
		{
			return;
		}
		poisonLeft = time;
		poisonStrength = strength;
		display.startPoison();
	}

	public void burn(float time, float damage)
	{
		// A new fire replaces the current time and damage; the two are not added.
		fireLeft = time;
		fireDamage = damage;
		display.startFire();
	}

	public void turnOnPoisonImunity(float time)
	{
		imunityLeft = time;
		// Turning immunity on also ends any poison that is running.
		if (poisonLeft > 0f)
		{
			poisonLeft = 0f;
			display.stopPoison();
		}
		display.startPoisonImunity();
	}

	public void setProtectiveShield(float time)
	{
		shieldLeft = time;
		display.startAura();
	}

	void Update()
	{
		float dt = Time.deltaTime;
		energyText.text = Mathf.CeilToInt(energy).ToString();
		if (tick(ref poisonLeft, ref poisonTick, poisonStrength, dt)) display.stopPoison();
		if (tick(ref fireLeft, ref fireTick, fireDamage, dt)) display.stopFire();
		if (runOut(ref imunityLeft, dt)) display.stopPoisonImunity();
		if (runOut(ref shieldLeft, dt)) display.stopAura();
		// This fires only on the frame the time left crosses two seconds: 2.1 left with dt 0.2
		// becomes 1.9, and 1.9 + 0.2 > 2.
		if (poisonLeft > 0f && poisonLeft <= 2f && poisonLeft + dt > 2f) display.startPosinCloudBlick();
		if (fireLeft > 0f && fireLeft <= 2f && fireLeft + dt > 2f) display.startFireBlick();
		if (imunityLeft > 0f && imunityLeft <= 2f && imunityLeft + dt > 2f) display.startPosinImunityBlick();
		if (shieldLeft > 0f && shieldLeft <= 2f && shieldLeft + dt > 2f) display.startAuraBlick();
	}

	// Takes damage for each whole second; true when the effect ends.
	private bool tick(ref float left, ref float tickTime, float damage, float dt)
	{
		if (left <= 0f)
		{
			return false;
		}
		// Only the time the effect has left is counted, so a last frame longer than that adds no
		// extra: 0.3 left with dt 0.5 adds 0.3.
		tickTime += Mathf.Min(dt, left);
		if (tickTime >= 1f)
		{
			// Subtracting 1 keeps the remainder, and at most one hit lands per frame.
			tickTime -= 1f;
			// Tick damage is not from an enemy and plays no sound, so it leaves the perfect drill
			// flag alone.
			DecreaseGameEnergy(Mathf.RoundToInt(damage), null, false, false);
		}
		if (runOut(ref left, dt))
		{
			// The tick resets so that the next effect of this kind starts counting from zero.
			tickTime = 0f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only on the frame the time left reaches zero or below; afterwards it returns false.
	/// </summary>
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
