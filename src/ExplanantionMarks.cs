using UnityEngine;

// The marks that call the player to the crafting screen and the mine map.
public class ExplanantionMarks : FunSingleton<ExplanantionMarks>
{
	public GameObject craftingMark;
	public GameObject mineMapMark;

	// Value1: the badge object, Value2: the number it shows.
	public Tuple<GameObject, int> craftingBadgeNum = new Tuple<GameObject, int>(null, 0);

	public bool craftingExplementionMark
	{
		get { return craftingMark != null && craftingMark.activeSelf; }
		set { if (craftingMark != null) craftingMark.SetActive(value); }
	}

	public bool mineMapExplanationMark
	{
		get { return mineMapMark != null && mineMapMark.activeSelf; }
		set { if (mineMapMark != null) mineMapMark.SetActive(value); }
	}
}
