/*
 * Connects a login button and a logout button to OnlineFeatures. Clicks call its login and logout
 * handlers, and while the component is enabled it listens for Facebook changes so that it can show
 * the right button.
 */
using UnityEngine;
using Prime31;


public class FBLoginButton : MonoBehaviour {
	public GameObject loginButton;
	public GameObject logoutButton;

	void Start () {
		if (loginButton != null)
		{
			UIEventListener.Get (loginButton).onClick += InGameSerializedSingleton<OnlineFeatures>.Instance.tryLoginFB;
		}
		if (logoutButton != null)
		{
			UIEventListener.Get (logoutButton).onClick +=InGameSerializedSingleton<OnlineFeatures>.Instance.tryLogoutFB;
		}
	}


	void OnEnable(){
		OnlineFeatures.Instance.someFBchanged +=fbChange;
		fbChange();
	}
	void OnDisable(){
		// The handler is removed only when the singleton instance still exists.
		if (InGameSerializedSingleton<OnlineFeatures>.Instance!=null){
			InGameSerializedSingleton<OnlineFeatures>.Instance.someFBchanged -=fbChange;
		}
	}
	/// <summary>
	/// Visibility is taken wholly from OnlineFeatures. Either button may be left unassigned.
	/// </summary>
	void fbChange(){
		if (loginButton!=null) loginButton.SetActive (InGameSerializedSingleton<OnlineFeatures>.Instance.canShowLoginButton());
		if (logoutButton!=null) logoutButton.SetActive (InGameSerializedSingleton<OnlineFeatures>.Instance.canShowLogoutButton());
	}
}
