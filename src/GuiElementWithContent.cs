/*
 * A Gui that stores the object it currently shows; subclasses extend LoadFromContent.
 */
using UnityEngine;

public class GuiElementWithContent : Gui
{
	public UISprite UISpriteBackground;

	[HideInInspector]
	public object ElementContent;

	public virtual void LoadFromContent(object loadContent)
	{
		ElementContent = loadContent;
	}
}
