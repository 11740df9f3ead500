/*
 * A mummy being shown takes the oldest waiting sarcophagus and registers with it, or waits in
 * Sarcofag.unusedMummy when none waits. Hiding or freeing it breaks the pair on both sides.
 */
using System.Collections.Generic;
using UnityEngine;

// Pairs with a waiting sarcophagus or waits in Sarcofag.unusedMummy.
public class Mummy : Enemy
{
	/// <summary>
	/// Shared by all mummies; the first queued is the first paired.
	/// </summary>
	public static Queue<Sarcofag> unusedSarcofags = new Queue<Sarcofag>();

	public Sarcofag sarcofag;

	public void registerSarcofag(Sarcofag newSarcofag)
	{
		sarcofag = newSarcofag;
	}

	public void unregisterSarcofag()
	{
		sarcofag = null;
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		sarcofag = null;
		if (unusedSarcofags.Count > 0)
		{
			sarcofag = unusedSarcofags.Dequeue();
			sarcofag.registerMummy(this);
		}
		else
		{
			Sarcofag.unusedMummy.Enqueue(this);
		}
	}

	public override void HideStarted()
	{
		base.HideStarted();
		breakPair();
	}

	public override void FreeResources()
	{
		base.FreeResources();
		breakPair();
	}

	/// <summary>
	/// Tells the sarcophagus first so it drops this mummy too, then clears the link.
	/// </summary>
	private void breakPair()
	{
		if (sarcofag != null)
		{
			sarcofag.unregisterMummy();
		}
		sarcofag = null;
	}
}
