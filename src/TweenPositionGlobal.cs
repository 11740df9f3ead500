using UnityEngine;

// Like TweenPosition, over the world position.
public class TweenPositionGlobal : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}

	public static TweenPositionGlobal Begin(GameObject go, float duration, Vector3 pos, float delay)
	{
		TweenPositionGlobal comp = UITweener.Begin<TweenPositionGlobal>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		comp.delay = delay;
		if (duration <= 0f && delay <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
