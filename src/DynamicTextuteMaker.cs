using System.Collections.Generic;
using UnityEngine;

// Keeps the sprites a run draws from its dynamic texture: key -> sprite name.
public class DynamicTextuteMaker : FunSingleton<DynamicTextuteMaker>
{
	public class SpriteWithMovePreset
	{
		public string key;
		public string spriteName;
	}

	public static string[] missionHeadKey = new string[] { "mission-head-0", "mission-head-1", "mission-head-2" };
	public static string[] missionHelmetKey = new string[] { "mission-helmet-0", "mission-helmet-1", "mission-helmet-2" };

	public static DynamicTextuteMaker instance
	{
		get { return Instance; }
	}

	public Dictionary<string, SpriteWithMovePreset> sprites = new Dictionary<string, SpriteWithMovePreset>();

	public void init(bool canHD)
	{
		sprites.Clear();
	}

	public void registerForMiner(string key, string spriteName, bool fromAtlas, CameraAligner.anchorType anchor)
	{
		SpriteWithMovePreset preset = new SpriteWithMovePreset();
		preset.key = key;
		preset.spriteName = spriteName;
		sprites[key] = preset;
	}

	// The mission givers' heads and helmets (as GuiElement_Mission picks them out of a run) and the
	// sprites that the mine's objects ask for besides their own.
	public void registerForMine(DataForMine mine)
	{
		List<MissionManager.Mission> missions = MissionManager.Instance.missions;
		for (int i = 0; i < missions.Count && i < missionHeadKey.Length; i++)
		{
			int giverID = Mathf.Abs(missions[i].missionGiverID);
			registerForMiner(missionHeadKey[i], MinerEquipmentSetter.headSprites[Mathf.Max(0, (giverID & 7) - 1)], true, CameraAligner.anchorType.center);
			registerForMiner(missionHelmetKey[i], ResourcesManager.Instance.getHelmetSpriteForGiver(giverID), true, CameraAligner.anchorType.center);
		}
		foreach (TakeableObject item in Resources.FindObjectsOfTypeAll(typeof(TakeableObject)))
		{
			List<SpriteWithMovePreset> other = item.otherSprites(true);
			if (other != null)
			{
				foreach (SpriteWithMovePreset preset in other)
				{
					sprites[preset.key] = preset;
				}
			}
		}
	}

	public void unregisterAfterRun()
	{
		sprites.Clear();
	}
}
