using UnityEngine;

// The shade behind an open dialog.
public class DialogBG : FunSingleton<DialogBG>
{
	public static DialogBG instance
	{
		get { return Instance; }
	}

	// Just behind the dialog at z.
	public void showForZ(float z)
	{
		Vector3 localPos = transform.localPosition;
		localPos.z = z + 1;
		transform.localPosition = localPos;
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
