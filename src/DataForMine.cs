using System;
using UnityEngine;

[Serializable]
public class DataForMine
{
	public enum MineBG
	{
		notSelected = -1,
		forest,
		ice,
		wonderland,
		steampunk,
		elven,
		bedouin,
		winter
	}

	public enum MineLimitType
	{
		None,
		PerTime
	}

	// Index in its dimension's map, from 0; negative for event mines.
	public int mineIndex;
	public MineBG mineBGType = MineBG.notSelected;
	public MineLimitType mineLimitedType = MineLimitType.None;
}
