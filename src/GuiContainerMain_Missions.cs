using UnityEngine;

// The missions screen: one element per current mission.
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
			missionElements[i].LoadFromContent(MissionManager.Instance.missions[i]);
		}
	}

	public void skip(int missionNum)
	{
		missionElements[missionNum].LoadFromContent(MissionManager.Instance.missions[missionNum]);
	}
}
