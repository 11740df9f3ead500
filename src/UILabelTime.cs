using UnityEngine;
using System;

public class UILabelTime : MonoBehaviour
{
	// "1:05:09" (hours:minutes:seconds); with days, "2d 1:05:09" once a day or more is left.
	public static string getFormatedTimeString(TimeSpan t, bool withDays)
	{
		if (t < TimeSpan.Zero)
		{
			t = TimeSpan.Zero;
		}
		if (withDays && t.Days > 0)
		{
			return string.Format("{0}d {1}:{2:00}:{3:00}", t.Days, t.Hours, t.Minutes, t.Seconds);
		}
		return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
	}
}
