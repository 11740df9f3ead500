// Stands in for NGUI's SpringPanel: springs a panel's position to a target over the frames.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		int ms = Mathf.RoundToInt(Mathf.Min(Time.deltaTime, 1f) * 1000f);
		float step = 1f - (float)Math.Pow(1f - 0.001f * strength, ms);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, step);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x -= after.x - before.x;
			clip.y -= after.y - before.y;
			panel.clipRange = clip;
		}
		if (done) enabled = false;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null) spring = go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}
}
