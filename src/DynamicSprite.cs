using UnityEngine;

// A sprite drawn from the dynamic texture, by name.
public class DynamicSprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;

	public void changeSprite(string name)
	{
		spriteName = name;
	}
}
