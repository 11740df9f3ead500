/*
 * Copies the MinerAnimator pose onto a second rig each frame, placing it at the animator's world
 * position plus offset with the same rotation and scale. preset copies the one-off state:
 * equipment visibility, pickaxe hand position, head and drill transforms and heat drill color.
 * preset must run before Update, since it sets the animator transform that Update reads.
 */
using UnityEngine;

public class MinerCopy : MonoBehaviour {
	
	public MinerAnimator minerAnimator;
	public Transform miner;
	public GameObject[] minerEquipment;
	public Transform headT;
	public Transform helmT;
	public Transform lhandT;
	public Transform rHandT;
	public Transform neckLaceT;
	public Transform lanternT;
	public Transform robotT;
	public Transform snakeT;
	public Vector3 offset;
	public ParticleSystem particles;
	public Collider mColider;
	public Transform cachedTransform;
	public Transform mainHeadTransform;
	public Transform drillpartTransform;
	public DynamicSprite heatDrill;
	private Transform animTransform;

	/// <summary>
	/// Equipment visibility is matched by index, so the animator's minerEquipment needs at least as
	/// many entries as this array.
	/// </summary>
	public void preset() {
		for (int i = 0; i < minerEquipment.Length; i++) {
			if (minerEquipment[i] != null) {
				minerEquipment[i].SetActive(minerAnimator.minerEquipment[i].activeSelf);
			}
		}
		if (rHandT != null) {
			rHandT.localPosition = minerAnimator.pickAxe.localPosition;
		}
		cachedTransform = transform;
		animTransform = minerAnimator.transform;

		mainHeadTransform.localPosition = FunSingleton<Miner>.Instance.mainHeadTransform.localPosition;
		mainHeadTransform.localRotation = FunSingleton<Miner>.Instance.mainHeadTransform.localRotation;
		drillpartTransform.localPosition = FunSingleton<Miner>.Instance.DrillGraphics.transform.localPosition;
		drillpartTransform.localRotation = FunSingleton<Miner>.Instance.DrillGraphics.transform.localRotation;

		heatDrill.color = minerAnimator.heatDrill.color;
	}
	
	// Update is called once per frame
	void Update () {
		// Optional parts (lantern, hands, robot, snake) are null-checked so a copy rig can leave
		// them out; the hands copy rotation only.
		neckLaceT.localPosition = minerAnimator.necklesTransform.localPosition;
		neckLaceT.localRotation = minerAnimator.necklesTransform.localRotation;


		headT.localPosition = minerAnimator.head.localPosition;
		headT.localRotation = minerAnimator.head.localRotation;

		helmT.localPosition = minerAnimator.helm.localPosition;
		helmT.localRotation = minerAnimator.helm.localRotation;

		if (lanternT != null) {
			lanternT.localPosition = minerAnimator.lantern.localPosition;
			lanternT.localRotation = minerAnimator.lantern.localRotation;
		}
		if (lhandT != null) {
			lhandT.localRotation = minerAnimator.lanternHand.localRotation;
		}
		if (rHandT != null) {
			rHandT.localRotation = minerAnimator.pickAxe.localRotation;
		}

		// Copies in world space; offset is added to the position as is, not rotated with the
		// miner.
		cachedTransform.rotation = animTransform.rotation;
		cachedTransform.localScale = animTransform.localScale;
		cachedTransform.position = animTransform.position + offset;

		if (robotT != null) {
			robotT.localPosition = minerAnimator.robot.localPosition;
		}
		if (snakeT != null) {
			snakeT.localPosition = minerAnimator.snake.localPosition;
		}

		heatDrill.color = minerAnimator.heatDrill.color;
	}
}
