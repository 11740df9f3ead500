using System.Collections;
using UnityEngine;

// Shows a player's photo, loaded from a path or URL, on its material.
public class FotoLoader : MonoBehaviour
{
	public Material photoMaterial;

	private WWW www;

	public void loadTextureFromPath(string path)
	{
		setFree();
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		www = new WWW(path);
		StartCoroutine(load(www));
	}

	private IEnumerator load(WWW w)
	{
		while (!w.isDone)
		{
			yield return null;
		}
		if (w == www && string.IsNullOrEmpty(w.error))
		{
			photoMaterial.mainTexture = w.texture;
		}
	}

	public void setFree()
	{
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
		photoMaterial.mainTexture = null;
	}
}
