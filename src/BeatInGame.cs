/*
 * Shows a sliding banner that announces a beaten player, with the player's name, the player's
 * photo and a title. Each request lays out the content, slides the banner in from x=2000 to 0, and
 * then slides it out to -2000. A request that arrives while a banner is on screen is held back
 * until the current one finishes. setHidden ends the sequence at any point.
 */
using UnityEngine;

public class BeatInGame : MonoBehaviour {

	public UILabel playerName;
	public UILabel title;
	public FotoLoader fotoLoader;
	public UISprite bg;

	bool inProgress = false;
	string nextBeatName;
	string nextBeatPath;
	bool showNext;

	public AudioClip bestedSound;
	TweenPosition tp;

	public float timeIn;
	public float timeOut;
	public float delay;

	/// <summary>
	/// While a banner is animating, only the newest request is kept: a second call overwrites the
	/// stored name and path from the first one.
	/// </summary>
	public void setBeated(string pName,string path){

		if (inProgress){
			nextBeatName=pName;
			nextBeatPath=path;
			showNext=true;
		}else{
			preset(pName, path);
		}
	}

	/// <summary>
	/// Drops any held-back request, frees the photo loader and hides the banner at once. It also
	/// disables whichever tween tp currently holds.
	/// </summary>
	public void setHidden(){
		showNext=false;
		inProgress=false;
		fotoLoader.setFree();
		gameObject.SetActive(false);
		if (tp!=null){
			tp.enabled=false;
		}
	}

	/// <summary>
	/// The exit tween calls this when it ends. It either hides the banner or starts the held-back
	/// request, and preset sets inProgress back to true.
	/// </summary>
	void finished(UITweener tw){
		inProgress = false;
		if (!showNext){
			fotoLoader.setFree();
			gameObject.SetActive(false);
		}else{
			preset(nextBeatName,nextBeatPath);
			showNext=false;
		}
	}

	void preset(string pName,string path){
		inProgress=true;
		playerName.text=pName;
		
		fotoLoader.loadTextureFromPath(path);

		// The width is the wider of the two labels plus the photo and a 30-unit gap. Everything is
		// shifted by half of it so the group is centred. Example: labels 200 and photo 100 give
		// contentWidth=330, photo x=-115, name x=-35.
		float pw=(playerName.cachedTransform.localScale.x*playerName.relativeSize.x);
		float fw=fotoLoader.transform.localScale.x;
		float tw=(title.cachedTransform.localScale.x*title.relativeSize.x);

		if(tw>pw){
			pw=tw;
		}

		float contentWidth=pw+fw+30;

		Vector3 v=fotoLoader.transform.localPosition;
		v.x=(fw-contentWidth)/2;
		fotoLoader.transform.localPosition=v;

		v=playerName.cachedTransform.localPosition;
		v.x=fw+30-contentWidth/2;
		playerName.cachedTransform.localPosition=v;

		// The title takes the name's x and keeps its own y, so both labels line up to the right of
		// the photo.
		v.y=title.cachedTransform.localPosition.y;
		title.cachedTransform.localPosition=v;

		v=bg.cachedTransform.localScale;
		// The background adds 90 to the content width, which is 45 on each side. In the example
		// above, 330 becomes 420.
		v.x=contentWidth+90;
		bg.cachedTransform.localScale=v;

		gameObject.SetActive(true);
		transform.localPosition = new Vector3 (2000, -315, 0);

		// The two tweens are chained. The first slides in over timeIn. When it ends, the second
		// waits for delay and then slides out over timeOut. tp is reassigned each time, so
		// setHidden always stops the tween that is running.
		tp=TweenPosition.Begin (gameObject, timeIn, new Vector3 (0, -315, 0),0);
		tp.onFinished = (o) => {
			tp=TweenPosition.Begin (gameObject, timeOut, new Vector3 (-2000, -315, 0),delay);
			tp.onFinished = finished;
		};
		ParticlesPlayer.particlePlayer.playSound (bestedSound,1.0f);
	}
}
