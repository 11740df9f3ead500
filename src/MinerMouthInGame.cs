/*
 * Shows the miner's mouth expression on a main and a clone sprite and reverts to basic after a
 * timed change. lockInState pins an expression until resetShow. While unpinned, a drill expression
 * can only be replaced by another drill request or by the timer.
 */
using UnityEngine;

public class MinerMouthInGame : MonoBehaviour {
	public DynamicSprite mouthSprite;
	public DynamicSprite clonemouthSprite;
	private MouthState useState;

	public enum MouthState {
		basic,
		good,
		bad,
		drill,
	}

	public static string[] spriteNames = new string[] {
		"pusa_4",//basic
		"pusa_3",//good
		"pusa_1",//bad
		"pusa_2"//drill
	};

	public void resetShow() {
		useState = MouthState.basic;
		mouthSprite.changeSprite(spriteNames[(int)useState]);
		clonemouthSprite.changeSprite(spriteNames[(int)useState]);
		changeAfter = -1f;
		locked = false;
		// Skeleton and Cat have no mouth shown.
		bool show = Settings.Instance.minerChoosen != Settings.CharakterType.Skeleton && 
			Settings.Instance.minerChoosen != Settings.CharakterType.Cat;
		clonemouthSprite.gameObject.SetActive(show);
		mouthSprite.gameObject.SetActive(show);
	}

	public void lockInState(MouthState state) {
		useState = state;
		mouthSprite.changeSprite(spriteNames[(int)useState]);
		clonemouthSprite.changeSprite(spriteNames[(int)useState]);
		changeAfter = -1f;
		locked = true;
	}
	private bool locked;

	public bool isLocked {
		get {
			return locked;
		}
	}

	public void updateMouth(MouthState state, float time) {
		if (!locked) {
			if (useState != MouthState.drill || state == MouthState.drill) {
				useState = state;
				// Vampire shows the drill sprite for bad, while useState records bad so later
				// requests are not blocked.
				if (state == MouthState.bad && Settings.Instance.minerChoosen == Settings.CharakterType.Vampire) {
					state = MouthState.drill;
				}
				mouthSprite.changeSprite(spriteNames[(int)state]);
				clonemouthSprite.changeSprite(spriteNames[(int)state]);
				// A time of zero or less leaves the expression up with no revert.
				changeAfter = time;
			}
		}
	}
	private float changeAfter = -1f;

	void Update() {
		if (changeAfter > 0f) {
			changeAfter -= Time.deltaTime;
			if (changeAfter <= 0f) {
				// useState is cleared first so the drill guard lets the basic request through.
				useState = MouthState.basic;
				updateMouth(MouthState.basic, -1f);
			}
		}
	}

}
