/*
 * Tweens the world position, not the local one, from where Begin finds the object to a target,
 * after a delay.
 */
using UnityEngine;

// TweenPosition over the world position.
public class TweenPositionGlobal : TweenPosition
{
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.position = from * (1f - factor) + to * factor;
	}

	public static new TweenPositionGlobal Begin(GameObject go, float duration, Vector3 pos, float delay)
	{
		// A zero duration is not applied here at once; the tween finishes on its first Update.
		TweenPositionGlobal comp = UITweener.Begin<TweenPositionGlobal>(go, duration);
		comp.from = comp.transform.position;
		comp.to = pos;
		comp.delay = delay;
		return comp;
	}
}
