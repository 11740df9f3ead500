/*
 * Pools dimension rows from the switchButton template, setting the template's parentDialog before
 * each instantiation; every row reports the template's size.
 */
using UnityEngine;

public class DimensionSwitchInstantire : GuiInstantier {
	public DimensionSwitchButton switchButton;
	public DimensionSwitchDialog parentDialog;

	protected override IGuiContainable CreateContainableInstance ()
	{
		switchButton.parentDialog = parentDialog;
		return switchButton.PoolInstantiate() as IGuiContainable;
	}

	public override Vector2 getDimsForItem (object item)
	{
		return switchButton.getMySize();
	}
}
