using UnityEngine;

// The page marks under the paged tables.
public class GuiPager : MonoBehaviour
{
	public UISprite[] pages;
	public string selectedSprite = "page-on";
	public string unselectedSprite = "page-off";

	public void selectPage(int index)
	{
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].spriteName = i == index ? selectedSprite : unselectedSprite;
		}
	}
}
