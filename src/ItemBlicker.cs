/*
 * show and hide both stop blinking. startBlick makes Update alternate the sprite's alpha until the
 * next show or hide.
 */
using UnityEngine;

// A status icon over the miner; blinking tells that its effect is running out.
public class ItemBlicker : MonoBehaviour
{
	public DynamicSprite sprite;
	private const float blickPeriod = 0.25f;

	private bool blicking;
	private float blickTime;

	public void show()
	{
		gameObject.SetActive(true);
		blicking = false;
		setAlpha(1f);
	}

	public void hide()
	{
		blicking = false;
		gameObject.SetActive(false);
	}

	public void startBlick()
	{
		blicking = true;
		blickTime = 0f;
	}

	public void updatePos(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	void Update()
	{
		if (blicking)
		{
			blickTime += Time.deltaTime;
			// Alternates every 0.25 s: 0.3 from 0 to 0.25 s, then 1 from 0.25 to 0.5 s, and so on.
			setAlpha((int)(blickTime / blickPeriod) % 2 == 0 ? 0.3f : 1f);
		}
	}

	private void setAlpha(float a)
	{
		Color col = sprite.color;
		col.a = a;
		sprite.color = col;
	}
}
