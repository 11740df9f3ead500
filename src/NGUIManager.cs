using UnityEngine;

public class NGUIManager : FunSingleton<NGUIManager>
{
	// The sprite at its own pixel size times scale.
	public void LoadUISpriteProportionally(UISprite sprite, string spriteName, float scale = 1f)
	{
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.cachedTransform.localScale = sprite.cachedTransform.localScale * scale;
	}
}
