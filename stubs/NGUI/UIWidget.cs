// Stands in for NGUI's UIWidget: the state of a widget (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Transform cachedTransform { get { return transform; } }

	// The sprite's own size: with no atlas, the scale it had when first made pixel perfect.
	Vector3? pixelSize;

	public virtual void MakePixelPerfect()
	{
		if (pixelSize == null) pixelSize = cachedTransform.localScale;
		cachedTransform.localScale = pixelSize.Value;
	}
}
