// Stands in for the AppsFlyer analytics SDK: records the rich events it is given and sends nothing.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static readonly List<string> richEvents = new List<string>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		richEvents.Add(eventName);
	}
}
