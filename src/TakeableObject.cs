using System.Collections.Generic;
using UnityEngine;

// An object in the mine that the miner takes when it touches it.
public class TakeableObject : PoolableObject
{
	public virtual void OnMinerCollision()
	{
		gameObject.SetActive(false);
		MarkAsPoolFree();
	}

	public virtual List<DynamicTextuteMaker.SpriteWithMovePreset> otherSprites(bool start)
	{
		return null;
	}
}
