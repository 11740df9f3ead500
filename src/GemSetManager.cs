using UnityEngine;

public class GemSetManager : FunSingleton<GemSetManager>
{
	// While set, enemies neither hurt nor hold the miner.
	public bool noDieMagic;
}
