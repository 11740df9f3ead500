/*
 * Keeps the Chartboost app credentials as inspector fields. Initialisation starts the Android
 * plugin with the Android pair only.
 */
using UnityEngine;

public class ChartboostManager:FunSingleton<ChartboostManager> {

	public string iosAppId="YOUR_IOS_APP_ID";
	public string iosAppSignature="YOUR_IOS_APP_SIGNATURE";
	
	public string androidAppId="YOUR_ANDROID_APP_ID";
	public string androidAppSignature="YOUR_ANDROID_APP_SIGNATURE";

	public void InitChartboost(){
		//Android branch
			Prime31.ChartboostAndroid.init (androidAppId, androidAppSignature,false);
	}
}
