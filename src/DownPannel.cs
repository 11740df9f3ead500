using UnityEngine;

// The bottom panel and its handle button, which slides out or nearly out of sight.
public class DownPannel : Gui
{
	public GameObject button;
	public Vector3 buttonShowedPos;
	public Vector3 buttonNearHidenPos = new Vector3(0, -100, 0);

	public void setButtonShowed()
	{
		TweenPosition.Begin(button, 0.2f, buttonShowedPos);
	}

	public void setButtonNearHiden()
	{
		TweenPosition.Begin(button, 0.2f, buttonNearHidenPos);
	}
}
