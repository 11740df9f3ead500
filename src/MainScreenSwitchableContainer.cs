using UnityEngine;

// The main screen's subscreens.
public class MainScreenSwitchableContainer : SwitchingGuiContainer
{
	public Gui GuiSubscreen_MineMap;
	public ExperimentScreen GuiSubscreen_Crafting;
}
