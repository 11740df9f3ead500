// Stands in for NGUI's UIDraggablePanel: drags move the panel (its clipping the other way); release reports the end.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;
	public Vector3 scale = Vector3.one;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed) stopScroll();
		else if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (enabled) MoveRelative(Vector3.Scale(delta, scale));
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 clip = panel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		panel.clipRange = clip;
	}

	public void stopScroll()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
	}
}
