using UnityEngine;

// A pooled sprite that flies to a target and goes back to the pool when it gets there.
public class GainedItemSpriteMover : PoolableObject
{
	public UISprite sprite;

	public TweenPositionGlobal flyTo(Vector3 target, float duration, float delay)
	{
		TweenPositionGlobal tp = TweenPositionGlobal.Begin(gameObject, duration, target, delay);
		tp.onFinished += arrived;
		return tp;
	}

	private void arrived(UITweener tween)
	{
		MarkAsPoolFree();
	}
}
