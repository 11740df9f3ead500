using UnityEngine;

// Shows one of its Guis at a time; on show it switches to DefaultGui (none: it keeps the current one).
public class SwitchingGuiContainer : Gui
{
	public Gui[] Guis = new Gui[0];
	public Gui DefaultGui;
	[HideInInspector]
	public Gui CurrentGui;

	public void switchDefaultGui(int index)
	{
		DefaultGui = Guis[index];
	}

	public virtual void SwitchToGui(Gui InstanceToBeShowedUp, params object[] Parameters)
	{
		if (CurrentGui != null && CurrentGui != InstanceToBeShowedUp)
		{
			CurrentGui.Hide();
		}
		CurrentGui = InstanceToBeShowedUp;
		if (Parameters.Length > 0)
		{
			InstanceToBeShowedUp.LoadParameters(Parameters);
		}
		InstanceToBeShowedUp.Show();
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		if (DefaultGui != null)
		{
			SwitchToGui(DefaultGui);
		}
	}
}
