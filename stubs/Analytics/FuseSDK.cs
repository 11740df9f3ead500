// Stands in for the Fuse analytics SDK: records the events and levels it is given.
using System.Collections.Generic;

public static class FuseSDK
{
	public static List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();
	public static List<int> levels = new List<int>();

	public static void RegisterEvent(string name, Dictionary<string, string> parameters)
	{
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, parameters));
	}

	public static void RegisterLevel(int level)
	{
		levels.Add(level);
	}
}
