/*
 * Shows status icons for poison, fire, root control, poison immunity and aura in a row, in the
 * order they started. Each start adds its icon once and re-lays the row. Each stop removes it and
 * re-lays the row, and the shield toggles also re-lay it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinerStateDisplayer : MonoBehaviour {

	public GameObject auraGlow;
	public ItemBlicker flowerBlick;
	public ItemBlicker poisonBlick;
	public ItemBlicker fireBlick;
	public ItemBlicker rootBlick;
	public ItemBlicker shieldAura;

	public ShieldAnimator shield;

	private List<ItemBlicker> blicks = new List<ItemBlicker>();

	/// <summary>
	/// Hides every icon and the glow and empties the row, without touching the shield or re-laying.
	/// </summary>
	public void reset() {
		flowerBlick.hide();
		poisonBlick.hide();
		fireBlick.hide();
		rootBlick.hide();
		shieldAura.hide();
		blicks.Clear();
		auraGlow.SetActive(false);
	}

	//yagoda
	public void startPoison() {
		if (!blicks.Contains(poisonBlick)) {
			blicks.Add(poisonBlick);
		}
		showtItems();
		poisonBlick.show();
	}
	public void stopPoison() {
		blicks.Remove(poisonBlick);
		poisonBlick.hide();
		showtItems();
	}

	//lava
	public void startFire() {
		if (!blicks.Contains(fireBlick)) {
			blicks.Add(fireBlick);
		}
		showtItems();
		fireBlick.show();
	}
	public void stopFire() {
		blicks.Remove(fireBlick);
		fireBlick.hide();
		showtItems();
	}

	//palec
	public void startControl() {
		if (!blicks.Contains(rootBlick)) {
			blicks.Add(rootBlick);
		}
		showtItems();
		rootBlick.show();
	}
	public void stopControl() {
		blicks.Remove(rootBlick);
		rootBlick.hide();
		showtItems();
	}

	//kwiat
	public void startPoisonImunity() {
		if (!blicks.Contains(flowerBlick)) {
			blicks.Add(flowerBlick);
		}
		showtItems();
		flowerBlick.show();
	}
	public void stopPoisonImunity() {
		flowerBlick.hide();
		blicks.Remove(flowerBlick);
		showtItems();
	}
	public void startPosinImunityBlick() {
		flowerBlick.startBlick();
	}
	
	//aura
	public void startAura() {
		if (!blicks.Contains(shieldAura)) {
			blicks.Add(shieldAura);
		}
		showtItems();
		shieldAura.show();
		auraGlow.SetActive(true);
	}
	public void stopAura() {
		shieldAura.hide();
		blicks.Remove(shieldAura);
		showtItems();
		auraGlow.SetActive(false);
	}
	public void startAuraBlick() {
		shieldAura.startBlick();
	}

	public void startPosinCloudBlick() {
		poisonBlick.startBlick();
	}
	public void startRootBlick() {
		rootBlick.startBlick();
	}
	public void startFireBlick() {
		fireBlick.startBlick();
	}

	//shield
	public void showShield() {
		shield.showShield();
		showtItems();
	}
	public void hideShield(bool force) {
		if (force) {
			shield.forceHide();
		} else {
			shield.hideAnim();
		}
		showtItems();
	}

	/// <summary>
	/// Spaces icons 2 apart, centered on x = 0: three icons sit at -2, 0 and 2. With the shield
	/// active, a gap of 4 opens after the middle icon. Three icons then go to -4, -2 and 2, and two
	/// go to -2 and 2, leaving x = 0 empty.
	/// </summary>
	private void showtItems() {
		Vector3 basePos = new Vector3(1f - blicks.Count, 3.52f, -0.6f);
		if (shield.isActive) {
			basePos.x -= 2f;

			if (blicks.Count % 2 == 0) {
				basePos.x += 1f;
			}
		} 

		// Index of the last icon left of the gap: 0 for one or two icons, 1 for three or four.
		int stop = (blicks.Count + 1) / 2 - 1;
		for (int i = 0; i < blicks.Count; i++) {
			blicks[i].updatePos(basePos);
			basePos.x += 2f;
			if (shield.isActive && i == stop) {
				basePos.x += 2f;
			}
		}
	}
}
