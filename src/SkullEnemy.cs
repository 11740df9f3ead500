/*
 * Each of the two laser triggers plays its side's particles and then hits the miner. Unless
 * noDieMagic is on, EnergyDecrease is scaled by the equipment damage multiplier, rounded and taken
 * from energy, and the miner shows a label only for positive damage. The laser sound plays either
 * way.
 */
using UnityEngine;

public class SkullEnemy : Enemy {
    public ActionTrigger leftTrigger;
	public ActionTrigger rightTrigger;
    public ParticleSystem leftparticles;
    public ParticleSystem rightParticles;

    protected override void Awake()
    {
        base.Awake();
        leftTrigger.Triggered += leftPass;
		rightTrigger.Triggered += rightPass;

    }

	void hitMiner(){
		if (!FunSingleton<GemSetManager>.Instance.noDieMagic) {
			int energy = Mathf.RoundToInt (EnergyDecrease * EquipmentInventory.Instance.getDamageMult (false, tag));
			EnergyManagerWithBatteries.Instance.DecreaseGameEnergy (energy, "skull-laser", false, true);
            if (energy > 0)
            {
                FunSingleton<Miner>.Instance.onEnemyCollision(-energy, labelOffset);
            }
		}
        ParticlesPlayer.particlePlayer.playSound(ParticlesPlayer.particlePlayer.laserSound);

	}

	void rightPass()
	{
		rightParticles.Play ();
		hitMiner ();
	}
	void leftPass()
	{
		leftparticles.Play ();
		hitMiner ();
	}
}
