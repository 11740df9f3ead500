using UnityEngine;

public class CameraAligner : MonoBehaviour
{
	// The nine anchor points, row by row from the top left.
	public enum anchorType
	{
		topLeft,
		top,
		topRight,
		left,
		center,
		right,
		bottomLeft,
		bottom,
		bottomRight
	}
}
