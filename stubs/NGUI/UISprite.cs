// Stands in for NGUI's UISprite: holds the sprite's name and fill.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
