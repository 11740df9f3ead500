/*
 * A Facebook share button. When Facebook is offline, a click tries to log in. When it is online, a
 * click posts an Open Graph action with actionId and the parameters set through preset, and shows
 * waitingObject until the result arrives. A successful result switches the button to a fixed
 * "shared" look and blocks further clicks. Re-enabling the button resets this, and every Facebook
 * change rebuilds its appearance.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class FBshareButton : MonoBehaviour {

	public UILabel textLabel;
	public UISprite bg;
	public UISprite ico;

	bool isShared=false;

	public bool isBig=true;
	public int actionId=1;

	public Color shareColor=new Color(0.6f,0.6f,0.6f);
	public Color shareBGColor=Color.white;

	public float baseSize=180;
	public float strokeSize=158;
	public string sharedBG="menu-map-minenumber-label";
	public GameObject waitingObject;
	public UIButtonScale scaler;
    ByTextSizeChanger sizeChanger;
    Dictionary<string, object> paramDict;

	void Awake(){
        
		// Once the share has succeeded, clicks do nothing until OnEnable clears isShared.
		UIEventListener.Get(gameObject).onClick += (GameObject o) => {
			if (isShared) return;

			if (!InGameSerializedSingleton<OnlineFeatures>.Instance.isFBonline){
				InGameSerializedSingleton<OnlineFeatures>.Instance.tryLoginFB(o);
			}else{
				waitingObject.SetActive (true);
                // paramDict stays null if preset was never called, and in that case it is passed
                // on as null.
                InGameSerializedSingleton<OnlineFeatures>.Instance.commonOpengraphAction(actionId, paramDict, true, callback);
			}
		};
		sizeChanger = bg.GetComponent<ByTextSizeChanger> ();
	}

    /// <summary>
    /// With add false, the parameters are replaced by this single pair. With add true, the pair is
    /// merged in and overwrites an equal key. Example: ("a",1,false) then ("b",2,true) gives {a,b},
    /// and a following ("c",3,false) leaves only {c}.
    /// </summary>
    public void preset(string paramName, object paramValue,bool add){
        if (paramDict == null)
        {
            paramDict = new Dictionary<string, object>();
        }
        else if (!add)
        {
            paramDict.Clear();
        }
        if (paramDict.ContainsKey(paramName))
        {
            paramDict[paramName] = paramValue;
        }

        else
        {
            paramDict.Add(paramName, paramValue);
        }
        

		
    }

    /// <summary>
    /// OnlineFeatures.checkOpengraphAction decides whether the share succeeded. A failure shows an
    /// error dialog and leaves the button clickable. The waiting object is hidden in both cases.
    /// </summary>
    private void callback( string error, object result)
    {
        if (OnlineFeatures.checkOpengraphAction(error, result))
        {
            isShared = true;
            updateButton();
        }
        else
        {
            DialogGui.Instance.showTextAndOneButtons(Language.Get("OOPS"), false, Language.Get("share_explicit_failed"), Language.Get("OK"), false, null, null, false, 0, false, false);
        }
        waitingObject.SetActive(false);
    }

	void updateButton(){
		float bsize=baseSize;
		
		// The unshared look shows "SHARE" or "CONNECT" depending on isFBonline. The shared look
		// uses a selected-box icon, grey text, strokeSize height and no press scaling.
		if (!isShared){
			FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally (ico, "menu-fb-ico",isBig?1:0.66f);
			ico.color = Color.white;
			textLabel.text=InGameSerializedSingleton<OnlineFeatures>.Instance.isFBonline?
				"SHARE":"CONNECT";
			textLabel.color=Color.white;

			bg.spriteName=isBig? DialogGui.bigButtonSpriteNameNoColor : DialogGui.smallButtonWhiteSpriteName;
			bg.color=BigDialog.fbColor;

			scaler.enabled=true;
		}else{
			FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally (ico, "game-boosters-box-selected",1f);
			ico.color=BigDialog.fbColor;
			textLabel.text="SHARED";
			textLabel.color=shareColor;
			bg.spriteName=sharedBG;
			bg.color=shareBGColor;
			bsize=strokeSize;
			scaler.enabled=false;
		}
		// The height is written after the size changer runs, so the y scale always ends up as
		// baseSize or strokeSize.
		if (sizeChanger != null) {
			sizeChanger.Start ();
		}
		Vector3 v=bg.cachedTransform.localScale;
		v.y=bsize;
		bg.cachedTransform.localScale=v;

		
	}

	void OnEnable () {
		// Share state is reset on every enable, so it does not survive the object being disabled.
		isShared = false;
		InGameSerializedSingleton<OnlineFeatures>.Instance.someFBchanged += updateButton;
		updateButton();
	}
	
	void OnDisable(){
		if (InGameSerializedSingleton<OnlineFeatures>.Instance!=null){
			InGameSerializedSingleton<OnlineFeatures>.Instance.someFBchanged -= updateButton;
		}
	}
	
}
