// Stands in for NGUI's UIPanel: holds its clipping rectangle and alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public float alpha = 1f;

	public Transform cachedTransform { get { return transform; } }
}
