using System.IO;
using UnityEngine;

// Keeps a small record of the progress beside the saves, which a cloud copy is checked against.
public static class GameSaver
{
	public static void UpdateIcoudCheckObject()
	{
		LevelManager lm = InGameSerializedSingleton<LevelManager>.Instance;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "icloudCheck.txt"), lm.CurrentLevel + "," + lm.experiences);
	}
}
