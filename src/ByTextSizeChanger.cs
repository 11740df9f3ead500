using UnityEngine;

// Fits the width of the object it sits on (a button background) to its label's text.
public class ByTextSizeChanger : MonoBehaviour
{
	public UILabel label;
	public float border = 60;

	public void Start()
	{
		Vector3 s = transform.localScale;
		s.x = label.cachedTransform.localScale.x * label.relativeSize.x + border;
		transform.localScale = s;
	}
}
