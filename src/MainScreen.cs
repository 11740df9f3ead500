/*
 * The main-screen root Gui, holding a reference to its switchable container.
 */
using UnityEngine;

public class MainScreen : GuiRoot
{
	public MainScreenSwitchableContainer MainScreenSwitchableContainer;
}
