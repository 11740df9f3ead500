// Stands in for tk2d's tk2dSpriteCollectionData: the names of the sprites in a collection.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	public bool containSprite(string name)
	{
		return spriteNames.Contains(name);
	}
}
