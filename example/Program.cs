using System;
using System.Globalization;
using UnityEngine;

// The start: plays Unity's part. Builds the scene, then reads commands from standard input:
// tap NAME, wait SECONDS, screen, quit.
public static class Program
{
	public static void Main(string[] args)
	{
		// Saves are kept in GAME_SAVES between starts: an empty or missing folder starts a new game.
		// Without it, a fresh folder, deleted at quit.
		string kept = Environment.GetEnvironmentVariable("GAME_SAVES");
		string saves = string.IsNullOrEmpty(kept) ? Scene.FreshSaves() : kept;
		bool newGame = !System.IO.Directory.Exists(saves) || System.IO.Directory.GetFileSystemEntries(saves).Length == 0;
		Application.persistentDataPath = saves;
		// Downloads come from this machine: GAME_STORAGE, else an empty local folder.
		string storage = Environment.GetEnvironmentVariable("GAME_STORAGE");
		ResourcesManager.baseStoragePath = string.IsNullOrEmpty(storage) ? System.IO.Path.Combine(saves, "storage") + "/" : storage;
		Scene.Build(newGame);
		Engine.Step(1f / 30f);
		Console.WriteLine("ready: tap NAME, wait SECONDS, screen, quit");
		string line = "";
		while (line != null && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "tap":
					GameObject go = GameObject.Find(arg);
					if (go == null || !Scene.Tap(go)) Console.WriteLine("no active object named " + arg);
					else Engine.Step(1f / 30f);
					break;
				case "wait":
					float seconds;
					if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Scene.Run(seconds);
					else Console.WriteLine("wait takes seconds");
					break;
				case "screen":
					foreach (string shown in Scene.Screen()) Console.WriteLine(shown);
					break;
				case "quit":
					line = null;
					break;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		if (string.IsNullOrEmpty(kept)) System.IO.Directory.Delete(saves, true);
	}
}
