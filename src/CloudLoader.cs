/*
 * Pooled cloud view that shows one sprite by name at its pixel-perfect size, with its draw depth
 * taken from the length of the name.
 */
using UnityEngine;
public class CloudLoader : Gui, IGuiContainable {

	private string mySpriteName;
	public UISprite mySprite;

	private bool roll = false;

	public object GetContent ()
	{
		return mySpriteName;
	}

	public void LoadFromContent (object content)
	{
		if(content is string)
		{
			mySpriteName = content as string;
			mySprite.enabled = false;
			mySprite.spriteName = mySpriteName;
			mySprite.depth = mySpriteName.Length;
			mySprite.MakePixelPerfect();
			mySprite.enabled = true;
			roll = false;
		}
	}

	public void returnToPool ()
	{
		MarkAsPoolFree();
	}

	public Vector2 getMySize ()
	{
		// A non-prefab instance reports zero size until setRolledUp runs; the prefab, or a
		// rolled-up instance, returns its scale with 50 taken off the height.
		if(!IsPrefab && !roll)
		{
			return Vector2.zero;
		}else{
			return new Vector2(mySprite.cachedTransform.localScale.x, mySprite.cachedTransform.localScale.y-50);
		}
	}

	public void setRolledUp()
	{
		mySprite.MakePixelPerfect();
		roll = true;
	}

	public override void UpdateContent ()
	{
		base.UpdateContent ();
	}
}
