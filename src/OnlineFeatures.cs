/*
 * Runs the Facebook session through FacebookCommon: Init starts it, login and logout go through it
 * and then raise someFBchanged for listeners, and the button checks read whether the session is
 * valid. Open graph actions are posted by id through the Prime31 graph request, and convertDict
 * turns parameters into text for the analytics log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The Facebook side of the game: sign-in and out through FacebookCommon, the buttons' state, and
// the shared actions.
public class OnlineFeatures : InGameSerializedSingleton<OnlineFeatures>
{
	private static readonly string[] readPermissions = { "public_profile", "user_friends" };
	private static readonly string[] publishPermissions = { "publish_actions" };
	/// <summary>
	/// Indexed by the actionId of commonOpengraphAction, so valid ids are 0 to 2.
	/// </summary>
	private static readonly string[] opengraphActions = { "reach", "share", "beat" };

	public event Action someFBchanged;

	public bool isFBonline
	{
		get { return FacebookCommon.isSessionValid(); }
	}

	public override void Init()
	{
		base.Init();
		FacebookCommon.init();
	}

	private void changed()
	{
		// Null while nobody has subscribed.
		if (someFBchanged != null)
		{
			someFBchanged();
		}
	}

	public void tryLoginFB(GameObject go)
	{
		FacebookCommon.loginWithReadPermissions(readPermissions);
		changed();
	}

	public void tryLogoutFB(GameObject go)
	{
		FacebookCommon.logout();
		changed();
	}

	public bool canShowLoginButton()
	{
		return !isFBonline;
	}

	public bool canShowLogoutButton()
	{
		return isFBonline;
	}

	// Posts the action through the graph, asking for the publish permission first when it is missing.
	public void commonOpengraphAction(int actionId, Dictionary<string, object> parameters, bool explicitlyShared, Action<string, object> callback)
	{
		// An id out of range answers at once through the callback with an error text and no
		// result.
		if (actionId < 0 || actionId >= opengraphActions.Length)
		{
			callback("unknown action " + actionId, null);
			return;
		}
		// Only the first publish permission is checked.
		if (!FacebookCommon.getSessionPermissions().Contains(publishPermissions[0]))
		{
			FacebookCommon.loginWithPublishPermissions(publishPermissions);
		}
		// A copy, so the caller's dictionary does not get the explicitly shared flag.
		Dictionary<string, object> action = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
		action["fb:explicitly_shared"] = explicitlyShared;
		// The path is "me/" plus the action name, e.g. id 1 posts to me/share; the callback gets
		// the error and the result.
		Prime31.Facebook.instance.graphRequest("me/" + opengraphActions[actionId], Prime31.HTTPVerb.POST, action, callback);
	}

	public static bool checkOpengraphAction(string error, object result)
	{
		// Success needs both no error text and a result.
		return string.IsNullOrEmpty(error) && result != null;
	}

	public static Dictionary<string, string> convertDict(Dictionary<string, object> dict)
	{
		Dictionary<string, string> ret = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> kv in dict)
		{
			// Null values become empty strings.
			ret.Add(kv.Key, kv.Value == null ? string.Empty : kv.Value.ToString());
		}
		return ret;
	}

	public void sendAnalitics(string eventId, Dictionary<string, object> parameters)
	{
		// Each pair prints as [key, value], joined with commas.
		Debug.Log(eventId + ": " + string.Join(", ", convertDict(parameters)));
	}
}
