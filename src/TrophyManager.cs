using System.Collections.Generic;
using UnityEngine;

public class TrophyManager : FunSingleton<TrophyManager>
{
	// Trophies 6, 7 and 8 are for reaching these levels (1-based).
	private static readonly Dictionary<int, int> levelTrophies = new Dictionary<int, int>() { { 6, 10 }, { 7, 25 }, { 8, 50 } };

	private List<int> gained = new List<int>();

	public void checkTrophy(params int[] ids)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			int level;
			if (!gained.Contains(ids[i]) && levelTrophies.TryGetValue(ids[i], out level) && InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel + 1 >= level)
			{
				gained.Add(ids[i]);
				Debug.Log("Trophy gained: " + ids[i]);
			}
		}
	}
}
