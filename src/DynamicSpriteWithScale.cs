using UnityEngine;

public class DynamicSpriteWithScale : DynamicSprite
{
	private Vector2 currentScale = Vector2.one;

	public Vector2 scale
	{
		get { return currentScale; }
		// The scale is read back from the field, not from the transform.
		set { setScale(value); }
	}

	public void setScale(Vector2 newScale)
	{
		currentScale = newScale;
		// z stays 1.
		transform.localScale = new Vector3(newScale.x, newScale.y, 1f);
	}
}
