using UnityEngine;

// Trophies are the platform's achievements; here a check is logged.
public class TrophyManager : FunSingleton<TrophyManager>
{
	public void checkTrophy(params int[] ids)
	{
		Debug.Log("Trophies checked: " + string.Join(", ", ids));
	}
}
