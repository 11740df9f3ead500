// Stands in for NGUI's UITweener: moves a factor from 0 to 1 over the frames after a delay and lets a subclass apply it.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn }
	public enum Style { Once, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public OnFinished onFinished;
	// False makes a PingPong tween stop at the end of the cycle it is in.
	public bool canContinue = true;

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	bool mStarted;

	void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
		}
		mFactor += duration > 0f ? mDirection * dt / duration : 1f;
		bool finished = false;
		if (style == Style.Once)
		{
			finished = mFactor >= 1f;
		}
		else if (style == Style.PingPong && mFactor >= 1f)
		{
			mFactor = 2f - mFactor;
			mDirection = -1f;
		}
		else if (style == Style.PingPong && mFactor <= 0f)
		{
			mFactor = -mFactor;
			mDirection = 1f;
			if (!canContinue)
			{
				mFactor = 0f;
				finished = true;
			}
		}
		if (!finished)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		if (onFinished != null) onFinished(this);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		OnUpdate(val, isFinished);
	}

	// Puts the value back where the tween started and stops it.
	public void setBeforStartAndDisable()
	{
		mFactor = 0f;
		mDirection = 1f;
		Sample(0f, false);
		enabled = false;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.canContinue = true;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
