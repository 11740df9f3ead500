// Stands in for the Fuse analytics SDK: records the events and levels it is given and sends nothing.
using System.Collections.Generic;

public static class FuseSDK
{
	public static readonly List<string> events = new List<string>();
	public static readonly List<int> levels = new List<int>();

	public static void RegisterEvent(string name, Dictionary<string, string> parameters)
	{
		events.Add(name);
	}

	public static void RegisterLevel(int level)
	{
		levels.Add(level);
	}
}
