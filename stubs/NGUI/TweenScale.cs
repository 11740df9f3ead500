// Stands in for NGUI's TweenScale: tweens the local scale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin(go, duration, scale, 0f);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale, float delay)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		comp.delay = delay;
		if (duration <= 0f && delay <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
