/*
 * Scales the shield between zero and full size, growing while active and shrinking otherwise.
 * showShield enables it, hideAnim lets it shrink until Update deactivates it, and forceHide hides
 * it at once.
 */
using UnityEngine;

// The shield round the miner grows in when shown and shrinks away when hidden.
public class ShieldAnimator : MonoBehaviour
{
	private const float animTime = 0.3f;

	private bool active;
	private float size;

	public bool isActive
	{
		get { return active; }
	}

	public void showShield()
	{
		active = true;
		gameObject.SetActive(true);
	}

	public void hideAnim()
	{
		active = false;
	}

	public void forceHide()
	{
		active = false;
		size = 0f;
		transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}

	void Update()
	{
		// size moves by deltaTime / animTime per frame and is clamped to 0..1, so a full grow or
		// shrink takes 0.3 s.
		size = Mathf.Min(1f, Mathf.Max(0f, size + (active ? Time.deltaTime : -Time.deltaTime) / animTime));
		transform.localScale = Vector3.one * size;
		if (!active && size <= 0f)
		{
			gameObject.SetActive(false);
		}
	}
}
