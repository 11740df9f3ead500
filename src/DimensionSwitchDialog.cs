/*
 * Dialog for choosing the active dimension. Show stores the mine map and sets the message text. It
 * then stacks the description, the divider line and the clipped scroll panel below the title, and
 * scrolls the table to the active dimension. Choosing a row hides the dialog and passes the choice
 * to the map, while hiding records the last unlocked dimension as shown.
 */
using UnityEngine;

public class DimensionSwitchDialog : GuiRoot, IDialog {
	public GameObject[] xButtons;
	public UILabel title;
	public UILabel desc;
	public Transform line;
	public UIPanel panel;

	private MineMap mineMap;

	public UITableWithPooledContent table;
	protected override void Awake ()
	{
		base.Awake ();
		for(int i =0; i < xButtons.Length; i++)
		{
			UIEventListener.Get(xButtons[i]).onClick+=HideClick;
		}
	}


	public void Show(MineMap forMap, bool manual)
	{
		this.mineMap = forMap;
		if(manual)
		{
			desc.text = Language.Get("dimensions_change");
		}else
		{
			// The last mine of the active dimension, e.g. 250 for dimension 1.
			int reachedMine = InGameSerializedSingleton<MineManager>.Instance.getActiveDimension * 245+5;
			desc.text = string.Format( Language.Get("dimensions_completed"), reachedMine);
		}

		Vector3 localPos = title.cachedTransform.localPosition;
		// Each element is placed its rendered height plus a 40-unit gap below the previous one.
		localPos.y-= Mathf.Ceil(title.cachedTransform.localScale.y *title.relativeSize.y)+40;
		desc.cachedTransform.localPosition = localPos;

		localPos.y-= Mathf.Ceil(desc.cachedTransform.localScale.y *desc.relativeSize.y)+40;
		localPos.z= 0;

		// An odd y is lowered by one so the line lands on an even coordinate.
		if(((int)localPos.y)%2==1)
		{
			localPos.y--;
		}

		// The clip height changes by the distance the line moved, so moving up 30 adds 30. Setting
		// y to -w/2 keeps the top of the clip area at the panel origin.
		float diffLinePos = localPos.y - line.localPosition.y;
		line.localPosition = localPos;
		localPos.y -=line.localScale.y;
		localPos.z= -2;
		panel.cachedTransform.localPosition = localPos;
		Vector4 clipRange = panel.clipRange;
		clipRange.w += diffLinePos;
		clipRange.y = -(clipRange.w/2);
		panel.clipRange = clipRange;
		Show();

		// Table indices start at 0, while dimension numbers start at 1.
		table.alignToIndex(InGameSerializedSingleton<MineManager>.Instance.getActiveDimension-1, true, 2.0f);
		
	}
	private void HideClick(GameObject go)
	{
		DoClose();
	}

	public void DoClose()
	{
		Hide();
	}

	public override void ShowStarted ()
	{
		Vector3 localPos = transform.localPosition;
		localPos.z= -60f;
		transform.localPosition = localPos;
		DialogBG.instance.showForZ(localPos.z);
		FunSingleton<GuiManager>.Instance.dialogManager.RegisterOpen(this);
		base.ShowStarted ();
	}

	public override void HideStarted ()
	{
		base.HideStarted ();
		InGameSerializedSingleton<MineManager>.Instance.showedDimensionDialog = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		FunSingleton<GuiManager>.Instance.dialogManager.RegisterHide(this);
		DialogBG.instance.hide();
	}

	public void switchDimension(int toDimension)
	{
		Debug.LogFormat("switching dimension from {0} to {1}",InGameSerializedSingleton<MineManager>.Instance.getActiveDimension, toDimension );
		Hide();
		mineMap.dimensionSwitch(toDimension);
	}
	#region IDialog implementation
	Transform IDialog.transform {
		get {
			return base.transform;
		}
	}

	GameObject IDialog.gameObject {
		get {
			return base.gameObject;
		}
	}
	#endregion
}
