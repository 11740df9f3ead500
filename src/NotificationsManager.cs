using System.Collections.Generic;
using UnityEngine;

// Local notifications belong to the device; here a scheduled one is logged.
public class NotificationsManager : FunSingleton<NotificationsManager>
{
	public void setLocalNotification(float secondsFromNow, string title, string text, string ticker, Dictionary<string, string> userInfo)
	{
		Debug.Log(string.Format("Notification in {0:0} s: {1} - {2}", secondsFromNow, title, text));
	}
}
