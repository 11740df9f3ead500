// Stands in for the AppsFlyer analytics SDK: records the rich events it is given.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static List<KeyValuePair<string, Dictionary<string, string>>> richEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		richEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
	}
}
