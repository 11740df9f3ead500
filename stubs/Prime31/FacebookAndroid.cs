// Stands in for Prime31's FacebookAndroid (Facebook sign-in): records the calls and answers from its state; not logged in until a login call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Prime31
{
	public static class FacebookAndroid
	{
		public static List<string> calls = new List<string>();
		public static bool loggedIn;
		public static List<object> permissions = new List<object>();

		static void Record(string name, params object[] args)
		{
			string[] parts = new string[args.Length + 1];
			parts[0] = name;
			for (int i = 0; i < args.Length; i++) parts[i + 1] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
			calls.Add(string.Join(" ", parts));
		}

		public static void init(bool printKeyHash)
		{
			Record("init", printKeyHash);
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			Record("loginWithReadPermissions", string.Join(",", permissions));
			Login(permissions);
		}

		public static void loginWithPublishPermissions(string[] permissions)
		{
			Record("loginWithPublishPermissions", string.Join(",", permissions));
			Login(permissions);
		}

		/// <summary>
		/// Login succeeds at once and every requested permission counts as granted; Prime31's
		/// plugin goes through Facebook and reports the result by events.
		/// </summary>
		static void Login(string[] granted)
		{
			loggedIn = true;
			foreach (string p in granted)
			{
				if (!permissions.Contains(p)) permissions.Add(p);
			}
		}

		public static void logout()
		{
			Record("logout");
			loggedIn = false;
			permissions.Clear();
		}

		public static bool isSessionValid()
		{
			return loggedIn;
		}

		public static List<object> getSessionPermissions()
		{
			return new List<object>(permissions);
		}

		public static void showAppInviteDialog(string appLinkUrl, string previewImageUrl)
		{
			Record("showAppInviteDialog", appLinkUrl, previewImageUrl);
		}

		public static void logPurchaseEvent(double amount, string currency)
		{
			Record("logPurchaseEvent", amount, currency);
		}
	}
}
