using UnityEngine;

// A glow sprite that pulses while blicking and is hidden when stopped.
public class GlowBlicker : MonoBehaviour
{
	public UISprite glow;
	public float period = 0.6f;

	private float time;

	public void startBlick()
	{
		time = 0;
		gameObject.SetActive(true);
	}

	public void stopBlick()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		time += Time.deltaTime;
		Color c = glow.color;
		c.a = Mathf.Abs(time % period / period * 2f - 1f);
		glow.color = c;
	}
}
