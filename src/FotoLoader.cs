using UnityEngine;

// Shows a player's photo, loaded from a path or URL, on its material once the load is done.
public class FotoLoader : MonoBehaviour
{
	public Material photoMaterial;

	private WWW www;

	public void loadTextureFromPath(string path)
	{
		setFree();
		if (!string.IsNullOrEmpty(path))
		{
			www = new WWW(path);
		}
	}

	void Update()
	{
		if (www != null && www.isDone)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				photoMaterial.mainTexture = www.texture;
			}
			www = null;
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
