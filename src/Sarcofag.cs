/*
 * Pairs sarcophagus and mummy instances through static waiting queues. When shown, it takes a
 * waiting mummy and registers itself with it, or else queues itself in Mummy.unusedSarcofags. On
 * hide or free it makes its mummy unregister and drops the link.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sarcofag : Enemy {

	public static Queue<Mummy> unusedMummy = new Queue<Mummy>();

    Mummy myMummy;
    public void registerMummy(Mummy mummy) {
        myMummy = mummy;
    }
    
    public void unregisterMummy() {
        myMummy = null;
    }

    public override void HideStarted()
    {
        base.HideStarted();
        if (myMummy != null) {
            myMummy.unregisterSarcofag();
        }
        myMummy = null;
    }

	public override void FreeResources()
	{
		base.FreeResources();
		if (myMummy != null) {
			myMummy.unregisterSarcofag();
		}
		myMummy = null;
	}

    public override void ShowStarted()
    {
        base.ShowStarted();
        myMummy = null;
        if (unusedMummy.Count > 0) {
            myMummy = unusedMummy.Dequeue();
            myMummy.registerSarcofag(this);
        } else {
            Mummy.unusedSarcofags.Enqueue(this);
        }
    }
}
