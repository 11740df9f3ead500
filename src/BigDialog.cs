/*
 * Shares one static colour: RGB 59, 89, 152 on the 0 to 255 scale.
 */
using UnityEngine;

public class BigDialog : GuiRoot
{
	public static Color fbColor = new Color(59f / 255f, 89f / 255f, 152f / 255f);
}
