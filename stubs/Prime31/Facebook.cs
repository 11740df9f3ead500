// Stands in for Prime31's Facebook graph requests: records each request and answers from the sign-in state; nothing is sent.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum HTTPVerb
	{
		POST
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		// A POST needs a session with publish_actions; it answers the new object's id.
		public void graphRequest(string graphPath, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			FacebookAndroid.calls.Add("graphRequest " + httpMethod + " " + graphPath);
			if (!FacebookAndroid.loggedIn)
			{
				completionHandler("not logged in", null);
			}
			else if (httpMethod == HTTPVerb.POST && !FacebookAndroid.permissions.Contains("publish_actions"))
			{
				completionHandler("publish_actions not granted", null);
			}
			else
			{
				completionHandler(null, new Dictionary<string, object> { { "id", FacebookAndroid.calls.Count.ToString() } });
			}
		}
	}
}
