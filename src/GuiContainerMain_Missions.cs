/*
 * On show, links each mission element to this screen, gives it its index, initialises it and loads
 * the mission at that index. On hide, frees every element, and skip reloads a single one.
 */
using UnityEngine;

// The missions screen: one element per current mission, initialised while the screen is shown.
public class GuiContainerMain_Missions : Gui
{
	public GuiElement_Mission[] missionElements;

	public override void ShowStarted()
	{
		base.ShowStarted();
		for (int i = 0; i < missionElements.Length; i++)
		{
			missionElements[i].missionGui = this;
			missionElements[i].missionNum = i;
			missionElements[i].InitialiseObject();
			// MissionManager must hold at least as many missions as there are elements.
			missionElements[i].LoadFromContent(MissionManager.Instance.missions[i]);
		}
	}

	public override void HideStarted()
	{
		base.HideStarted();
		for (int i = 0; i < missionElements.Length; i++)
		{
			missionElements[i].FreeResources();
		}
	}

	public void skip(int missionNum)
	{
		missionElements[missionNum].LoadFromContent(MissionManager.Instance.missions[missionNum]);
	}
}
