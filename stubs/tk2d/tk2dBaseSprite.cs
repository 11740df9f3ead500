// Stands in for tk2d's tk2dBaseSprite: holds the sprite's colour (nothing is drawn).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
}
