// Stands in for Prime31's ChartboostAndroid (ads): init records what it was given.
namespace Prime31
{
	public static class ChartboostAndroid
	{
		public static string appId;
		public static string appSignature;
		public static bool shouldRequestInterstitialsInFirstSession;

		public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
		{
			ChartboostAndroid.appId = appId;
			ChartboostAndroid.appSignature = appSignature;
			ChartboostAndroid.shouldRequestInterstitialsInFirstSession = shouldRequestInterstitialsInFirstSession;
		}
	}
}
