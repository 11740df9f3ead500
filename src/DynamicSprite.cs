using UnityEngine;

// A sprite drawn from the dynamic texture, by name.
public class DynamicSprite : UISprite
{
	public void changeSprite(string name)
	{
		spriteName = name;
	}
}
