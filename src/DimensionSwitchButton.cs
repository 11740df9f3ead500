/*
 * One row in the dimension list. It loads a dimension number and marks the active dimension with a
 * border in place of the select button. It also shows the range of mines that dimension covers,
 * and a click asks the parent dialog to switch.
 */
using UnityEngine;

public class DimensionSwitchButton : Gui, IGuiContainable {

	public DimensionSwitchDialog parentDialog;

	public GameObject selectButton;
	public GameObject activeBorder;
	public UILabel noButtonText;
	public UILabel title;
	public UILabel desc;

	private int myDimension;

	protected override void Awake ()
	{
		base.Awake ();
		UIEventListener.Get(selectButton).onClick+=buttonClicked;
	}
	

	private void buttonClicked(GameObject go)
	{
		parentDialog.switchDimension(myDimension);
	}

	#region IGuiContainable implementation
	public object GetContent ()
	{
		return myDimension;
	}

	public Vector2 getMySize ()
	{
		return Area.Size;
	}

	public void LoadFromContent (object content)
	{
		if(content is int)
		{
			myDimension = (int)content;
		}else
		{
			myDimension = 1;
		}
		bool activ = InGameSerializedSingleton<MineManager>.Instance.getActiveDimension == myDimension;
		selectButton.SetActive(!activ);
		activeBorder.SetActive(activ);
		noButtonText.gameObject.SetActive(activ);

		title.text = string.Format( Language.Get("Dim_no"), myDimension);

		// Ranges worked through: dimension 1 gives mines 1 to 250; dimension 2 starts at 246, is
		// raised to 251 below, and ends at 495.
		int Mstart = 1 + (myDimension-1) * 245;
		int Mend = myDimension*245+5;

		if(myDimension > 1)
		{
			Mstart+=5;

		}
		desc.text = string.Format( Language.Get("Dim_desc0"), Mstart, Mend );
	}

	public void returnToPool ()
	{
		MarkAsPoolFree();
	}

	public void setRolledUp ()
	{
	}
	#endregion
}
