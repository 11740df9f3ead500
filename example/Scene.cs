using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Builds the game's scene as the engine would load it: objects made inactive, the game's
// components added and their fields set as in the inspector, then activated. Each area's part
// is in a Scene*.cs file beside this one; the tests build their scenes with the same code.
public static partial class Scene
{
	// The whole scene: each area's part; a new game first seeds the saved game it starts from.
	public static void Build(bool newGame = true)
	{
		Catalogue();
		BuildFramework();
		BuildItems(newGame);
		BuildMines(newGame);
		BuildMiner();
		BuildProgress(newGame);
	}

	// What the screen shows: each active label's text and each active sprite's name, with the
	// object's parent and name.
	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType<UIWidget>())
		{
			if (!widget.enabled) continue;
			string where = (widget.transform.parent != null ? widget.transform.parent.name + "/" : "") + widget.name;
			UILabel label = widget as UILabel;
			UISprite sprite = widget as UISprite;
			if (label != null && !string.IsNullOrEmpty(label.text)) lines.Add(where + ": \"" + label.text + "\"");
			else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) lines.Add(where + ": [" + sprite.spriteName + "]");
		}
		return lines;
	}

	// A new object holding T: a root starts inactive (the caller activates it once its fields are
	// set), a child follows its parent.
	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	public static GameObject Child(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		else go.transform.parent = parent;
		return go;
	}

	private static string lastSaves;

	// A fresh, empty save folder; the one made before is deleted.
	public static string FreshSaves()
	{
		if (lastSaves != null && Directory.Exists(lastSaves)) Directory.Delete(lastSaves, true);
		string dir = Path.Combine(Path.GetTempPath(), "mining-game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		lastSaves = dir;
		return dir;
	}

	// What NGUI's camera sends to the object under a finger; a disabled collider takes no touch.
	public static bool Tap(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return false;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		return true;
	}

	public static void Tap(Component c)
	{
		Tap(c.gameObject);
	}

	// Frames of 1/30 s.
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 0.0001f; t += 1f / 30f)
		{
			Engine.Step(1f / 30f);
		}
	}

	// The game data catalogue, read from the shipped tables.
	public static ResourcesManager Catalogue()
	{
		ResourcesManager found = UnityEngine.Object.FindObjectOfType<ResourcesManager>();
		if (found != null) return found;
		ResourcesManager rm = Make<ResourcesManager>("Resources");
		rm.itemSprites = rm.gameObject.AddComponent<tk2dSpriteCollectionData>();
		rm.itemSprites.spriteNames.Add("basic-helmet");
		rm.ingredientSprites = Make<tk2dSpriteCollectionData>("Ingredients", rm.transform);
		rm.ingredientSprites.spriteNames.AddRange(new[] { "Iron ore", "ruby" });
		rm.defaultIngredientSprite = "ingredient";
		rm.defaultEquipmentSprite = new[] { "helmet", "body", "pickaxe", "lantern", "necklace", "ring" };
		rm.menuBundle = new ResourcesManager.BundlesToLoad[0];
		rm.allBundles = new List<ResourcesManager.BundlesToLoad>();
		rm.gameObject.SetActive(true);
		return rm;
	}
}
