using System.Collections.Generic;
using Prime31;

public static class FacebookCommon
{

	private static bool isSessionValidCache;
	private static bool isSessionValidCacheInitialized = false;

	public static void init(){
		Prime31.FacebookAndroid.init (true);
	}

	public static void logout(){
		Prime31.FacebookAndroid.logout();
	}

	/// <summary>
	/// Gets a list of the current permissions which are stored off for this session upon
	/// successful login.
	/// 
	/// IMPORTANT: in a real app you must retreive the current list of permissions via a call to
	/// getCurrentPermissions before trying to access any other data from Facebook.
	/// </summary>
	/// <returns>The current permissions.</returns>
	public static List<object> getSessionPermissions()
	{
		
		return Prime31.FacebookAndroid.getSessionPermissions();
	}


	public static void loginWithPublishPermissions(string[] permissions)
	{
			Prime31.FacebookAndroid.loginWithPublishPermissions ( permissions );
	}


	public static void loginWithReadPermissions(string[] permissions)
	{
			Prime31.FacebookAndroid.loginWithReadPermissions ( permissions );
	}


	/// <summary>
	/// While in game, the first result is kept and reused. Outside the game the plugin is asked
	/// every time, and the next in-game call asks again.
	/// </summary>
	public static bool isSessionValid(){
		if( !FunSingleton<GameController>.Instance.isInGame ) isSessionValidCacheInitialized = false;
		if ( !FunSingleton<GameController>.Instance.isInGame || !isSessionValidCacheInitialized  ){
			isSessionValidCache = Prime31.FacebookAndroid.isSessionValid();
			isSessionValidCacheInitialized = true;
		}
		return isSessionValidCache;
	}

	/// <summary>
	/// Only available on Android. Brings up a pretty dialog that allows the user to invite friends to play your game. If
	/// it is Facebook themed you can provide  but without a
	/// previewImageUrl or appLinkUrl the call will fail since it is required by the Facebook API.
	/// </summary>
	/// <param name="appLinkUrl">the URL that will be opened in your app when the request is clicked in Apps list.</param>
	/// <param name="previewImageUrl">the URL of an image you want to show in the invitation dialog.</param>
	public static void showAppInviteDialog(string appLinkUrl, string previewImageUrl = null)
	{
		Prime31.FacebookAndroid.showAppInviteDialog( appLinkUrl, previewImageUrl );
	}
	#region Analytics

	/// <summary>
	/// Logs an in app purchase. Use this when the user buys items inside your app.
	/// You need to specify amount and currency to the right format.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="currency">Currency. Use ISO-4217 3 character format.</param>
	public static void logPurchase(double amount,string currency){
		Prime31.FacebookAndroid.logPurchaseEvent(amount, currency);
	}

	#endregion Analytics

}
