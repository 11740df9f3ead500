/*
 * Nine head sprite names and nine head shifts, one per character, looked up by index, plus four
 * single helmet Y offsets for the girl, skeleton, cat and snowman.
 */
using UnityEngine;

// Head sprites and helmet offsets per character (Settings.CharakterType order, also the mission givers' looks).
public class MinerEquipmentSetter : MonoBehaviour
{
	public static string[] headSprites = new string[] {
		"miner-head",
		"miner-head-girl",
		"miner-head-alien",
		"miner-head-skeleton",
		"miner-head-vampire",
		"miner-head-cat",
		"miner-head-snowman",
		"miner-head-elf",
		"miner-head-giant"
	};

	/// <summary>
	/// Same order and length as headSprites; index 2, Alien, moves the head by -3 on y.
	/// </summary>
	public static Vector3[] headMove = new Vector3[] {
		Vector3.zero,
		Vector3.zero,
		new Vector3(0f, -3f, 0f),
		new Vector3(1f, -2f, 0f),
		new Vector3(0f, 2f, 0f),
		new Vector3(0f, -1f, 0f),
		new Vector3(0f, -4f, 0f),
		Vector3.zero,
		new Vector3(-1f, 0f, 0f)
	};

	public static float girlHelmOffsetY = -6f;
	public static float skeletonHelmOffsetY = 9f;
	public static float catHelmOffsetY = 3f;
	public static float snowmanHelmOffsetY = 13.5f;
}
