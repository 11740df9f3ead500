using UnityEngine;

// A row of tabs: selectedMarks[i] is shown while tab i is selected; the default tab is selected on show.
public class TabContainer : FunBehaviour
{
	public GameObject[] selectedMarks = new GameObject[0];
	public int defaultTab;

	public void switchDefaultTab(int num)
	{
		defaultTab = num;
	}

	public void switchToNum(int num)
	{
		for (int i = 0; i < selectedMarks.Length; i++)
		{
			selectedMarks[i].SetActive(i == num);
		}
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		switchToNum(defaultTab);
	}
}
