using UnityEngine;

// The mine map screen: the mines of the active dimension and the dimension switch.
public class MineMap : Gui
{
	public MinemapSetter setter;
	public DimensionSwitchDialog dimensionDialog;
	public GameObject dimensionButton;
	public UILabel dimensionLabel;

	DataForMine focusMine;

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(dimensionButton).onClick += (go) => dimensionDialog.Show(this, true);
	}

	// A mine to scroll to after the next dimension switch.
	public override void LoadParameters(params object[] Parameters)
	{
		base.LoadParameters(Parameters);
		focusMine = Parameters.Length > 0 ? Parameters[0] as DataForMine : null;
	}

	public override void ShowStarted()
	{
		base.ShowStarted();
		showDimension();
		// A newly unlocked dimension is announced once.
		MineManager mm = InGameSerializedSingleton<MineManager>.Instance;
		if (mm.showedDimensionDialog < mm.getLastUnlockedDimension)
		{
			dimensionDialog.Show(this, false);
		}
	}

	public void dimensionSwitch(int dimension)
	{
		InGameSerializedSingleton<MineManager>.Instance.setActiveDimension(dimension);
		showDimension();
		if (focusMine != null)
		{
			setter.alignToMine(focusMine, true);
			focusMine = null;
		}
	}

	void showDimension()
	{
		MinemapSetter.anyPotentialChange();
		dimensionLabel.text = string.Format(Language.Get("Dim_no"), InGameSerializedSingleton<MineManager>.Instance.getActiveDimension);
	}
}
