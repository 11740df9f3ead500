using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Fetches the HD sprites into the cache and swaps the atlas textures on the materials.
public class ResourcesPreparer : MonoBehaviour
{
	public static bool canHD = true;

	public static string cachedFolderPath
	{
		get { return folder("cache"); }
	}

	public static string cachedMusicPath
	{
		get { return folder("music"); }
	}

	static string folder(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		Directory.CreateDirectory(path);
		return path + "/";
	}

	public List<string> allSprites = new List<string>();
	// Index 0: the run's atlas, 1: the menu's.
	public TextureLoadData[] tk2dTextures;
	public Material[] tk2dMaterials;
	public TextureLoadData[] sharedTextures;
	public Material[] sharedMaterials;

	[HideInInspector]
	public bool imagesInProgress;
	// Sprites done by the running world download, -1 when none runs.
	[HideInInspector]
	public int downloadedForWorld = -1;

	bool breakRequested;

	public bool checkAllSprites()
	{
		return missing(allSprites).Count == 0;
	}

	// Starts fetching the missing sprites when nothing else is fetched; returns how many are missing.
	public int checkForDownload(bool force)
	{
		List<string> toLoad = missing(allSprites);
		if (toLoad.Count > 0 && !imagesInProgress && downloadedForWorld < 0 && canDownload(force))
		{
			imagesInProgress = true;
			StartCoroutine(download(toLoad, false));
		}
		return toLoad.Count;
	}

	public IEnumerator downloadForWorld(bool force, List<string> spriteNames, bool hd)
	{
		if (hd && !imagesInProgress && downloadedForWorld < 0 && canDownload(force))
		{
			downloadedForWorld = 0;
			yield return download(missing(spriteNames), true);
		}
	}

	public void breakDownloading()
	{
		breakRequested = true;
	}

	static bool canDownload(bool force)
	{
		return force || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	static List<string> missing(List<string> names)
	{
		return names.FindAll(n => !File.Exists(cachedFolderPath + n));
	}

	IEnumerator download(List<string> names, bool forWorld)
	{
		breakRequested = false;
		for (int i = 0; i < names.Count && !breakRequested; i++)
		{
			using (WWW www = new WWW(ResourcesManager.baseStoragePath + names[i]))
			{
				while (!www.isDone)
				{
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error))
				{
					File.WriteAllBytes(cachedFolderPath + names[i], www.bytes);
				}
			}
			if (forWorld)
			{
				downloadedForWorld++;
			}
		}
		if (forWorld)
		{
			downloadedForWorld = -1;
		}
		else
		{
			imagesInProgress = false;
		}
	}

	public void setTk2dTexture(int index, bool hd)
	{
		tk2dMaterials[index].mainTexture = loadTexture(tk2dTextures[index], hd);
	}

	public void setSharedTexture(int index)
	{
		sharedMaterials[index].mainTexture = loadTexture(sharedTextures[index], canHD);
	}

	// The texture is let go; the caller's Resources.UnloadUnusedAssets frees it.
	public void unloadTK2dTexture(int index)
	{
		tk2dMaterials[index].mainTexture = null;
	}

	public void unloadSharedTexture(int index)
	{
		sharedMaterials[index].mainTexture = null;
	}

	// The cached HD texture when asked for and fetched, else the small one from Resources.
	static Texture loadTexture(TextureLoadData data, bool hd)
	{
		string path = cachedFolderPath + data.fullTextureName;
		if (hd && File.Exists(path))
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(path));
			texture.name = data.fullTextureName;
			return texture;
		}
		return Resources.Load<Texture2D>(data.smallTextureName);
	}
}
