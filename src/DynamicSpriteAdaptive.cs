using UnityEngine;

// A sprite stretched from a base point to a form point (local coordinates of its parent).
public class DynamicSpriteAdaptive : DynamicSprite
{
	private Vector3 formPos;

	public Vector3 getFormPos
	{
		get { return formPos; }
	}

	public void setPoints(Vector3 form, Vector3 basePos)
	{
		formPos = form;
		Vector3 along = form - basePos;
		transform.localPosition = basePos;
		transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(along.y, along.x) * Mathf.Rad2Deg);
		transform.localScale = new Vector3(new Vector2(along.x, along.y).magnitude, 1f, 1f);
	}
}
