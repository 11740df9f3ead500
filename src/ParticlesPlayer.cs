using UnityEngine;

// Plays the sounds and particles of the menus and the run; particles[(int)type] is the system of a type.
public class ParticlesPlayer : FunSingleton<ParticlesPlayer>
{
	public enum ParticleType
	{
		snapRoot
	}

	public AudioClip laserSound;
	public ParticleSystem[] particles = new ParticleSystem[0];

	public static ParticlesPlayer particlePlayer
	{
		get { return Instance; }
	}

	public void playSound(AudioClip clip, float volume = 1f)
	{
	}

	public void playParticle(ParticleType type, Transform at)
	{
		if ((int)type < particles.Length)
		{
			particles[(int)type].transform.position = at.position;
			particles[(int)type].Play();
		}
	}
}
