/*
 * Flies one body part away from its base pose when enabled and flies it back after moveBack, then
 * reports to the MinerAnimator through finishOne. The outward phase runs for at most maxAnimTime
 * seconds. The return runs animTime down with the same steps in reverse, and OnDisable snaps the
 * part to its base position and identity rotation.
 */
using UnityEngine;

public class MinerPartDieAnimator : MonoBehaviour {

	public float moveSpeed = 30f;
	public tk2dSprite[] allSprites;
	public DynamicSprite[] allSprite;
	public bool allowRotation = true;

	public bool onlyTop;
	public bool onlyDown;

	private Vector3 basePosition;
	private Transform cachedtransform;
	private Vector3 moveTarget;
	private float rotate;
	private MinerAnimator animator;
	private bool dir = true;

	/// <summary>
	/// Only the tk2dSprite list is faded; allSprite is left untouched.
	/// </summary>
	public void setAlpha(float a) {
		for (int i = 0; i < allSprites.Length; i++) {
			Color col = allSprites[i].color;
			col.a = a;
			allSprites[i].color = col;
		}
	}

	void Awake() {
		cachedtransform = transform;
		basePosition = cachedtransform.localPosition;
	}
	
	public void updateBasePosition() {
		if (cachedtransform != null) {
			basePosition = cachedtransform.localPosition;
		}
	}

	void OnEnable() {
		if (cachedtransform == null) {
			cachedtransform = transform;
		}
		dir = true;
		animTime = 0f;
		moveTarget = Random.insideUnitCircle;
		moveTarget.z = 0f;
		// Nudges very short random vectors so Normalize has a direction to keep: (0, 0) becomes
		// (0, 0.1).
		if (moveTarget.sqrMagnitude < 0.01f) {
			moveTarget.y += 0.1f;
		}
		// onlyTop and onlyDown force the vertical direction, mirrored when the miner digs upward.
		// onlyDown also limits sideways drift to 0.6 of the vertical part: (0.8, -0.3) becomes
		// (0.18, -0.3) before normalizing.
		if (onlyTop) {
			if (FunSingleton<Miner>.Instance.isUpUpUp) {
    			if (moveTarget.y > 0) {
    				moveTarget.y = -moveTarget.y;
    			}
    		} else {
    			if (moveTarget.y < 0) {
    				moveTarget.y = -moveTarget.y;
    			}
    		}
		} else if (onlyDown) {
			if (FunSingleton<Miner>.Instance.isUpUpUp) {
    			if (moveTarget.y < 0) {
    				moveTarget.y = -moveTarget.y;
    			}
    		} else {
    			if (moveTarget.y > 0) {
    				moveTarget.y = -moveTarget.y;
    			}
    		}
			if (Mathf.Abs(moveTarget.x) > Mathf.Abs(moveTarget.y) * 0.6) {
    			moveTarget.x = Mathf.Sign(moveTarget.x) * Mathf.Abs(moveTarget.y) * 0.6f;
    		}
		}
		moveTarget.Normalize();
		if (allowRotation) {
			// Integer Range gives 150..299, so rotate is 30 to 59.8, multiplied by 25 in Update
			// for degrees per second, with a random sign.
			rotate = Random.Range(150, 300) / 5f;
			if (Random.Range(0, 2) == 0) {
				rotate = -rotate;
			}
		}
	}

	public bool moveBack(MinerAnimator anim) {
		dir = false;
		animator = anim;
		// Returns whether the part is active, so the caller counts only parts that will later call
		// finishOne.
		if (!gameObject.activeInHierarchy) {
			enabled = false;
		}
		return gameObject.activeInHierarchy;
	}

	void OnDisable() {
		cachedtransform.localPosition = basePosition;
		cachedtransform.localRotation = Quaternion.identity;
	}
	public const float maxAnimTime = 1f;

	// Update is called once per frame
	void Update () {
		if (dir) {
			if (animTime < maxAnimTime) {
				Vector3 transaltion = moveTarget * Time.deltaTime * moveSpeed / FunSingleton<SizeManagerForGeneratig>.Instance.myScale;
				// Translate works in the part's own rotating axes; the return reverses the
				// rotation in step so the path is retraced.
				cachedtransform.Translate(transaltion);
				if (allowRotation) {
					cachedtransform.Rotate(0f, 0f, rotate * Time.deltaTime * 25f);
				}
				animTime += Time.deltaTime;
			}
		} else {
			animTime -= Time.deltaTime;
			if (animTime < 0f) {
				enabled = false;
				animator.finishOne();
			} else {
				Vector3 transaltion = moveTarget * Time.deltaTime * moveSpeed / FunSingleton<SizeManagerForGeneratig>.Instance.myScale;
				cachedtransform.Translate(-transaltion);
				if (allowRotation) {
					cachedtransform.Rotate(0f, 0f, -rotate * Time.deltaTime * 25f);
				}
			}
		}
	}
	private float animTime;
}
