using System;
using UnityEngine;

[Serializable]
public class TextureLoadData
{
	// File of the HD texture in the storage and in the cache.
	public string fullTextureName;
	// Texture in Resources used when the HD one is not there.
	public string smallTextureName;
}
