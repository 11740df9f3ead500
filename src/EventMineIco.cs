using System;
using UnityEngine;

/// <summary>
/// Event mine icon that sets up visuals for mines, including the free spin and event ones
/// </summary>
public class EventMineIco : PoolableObject {
	///this should not change visual state of mine, but just reflect it.
	public UISprite bg;
	public DataForMine myMine;
	public GameObject padlock;
	public GameObject eventLabel;
	public UISprite counter;
	MinemapSetter mySetter;//setting up icons
	public UILabel labeltext;
	public UISprite bgBack;
	public UISprite bgFront;
	public ParticleSystem particles;
	public static Color freeColor = new Color(0.090196f, 0.70196f, 0.8627451f);//23 179 220

	public static string[] images = new string[]
	{
		"menu-eventmine-green", //Forest mine
		"menu-eventmine-ice",	//Ice mine
		"menu-eventmine-alice", //Wonder mine
		"menu-eventmine-steam", //Steampunk mine
		"menu-eventmine-elven", //Elven mine
		"menu-eventmine-sand",	//Bedouin mine
		"menu-eventmine-ice"	//Ice mine
	};

	public static string[] specialImages = new string[]{"menu-eventmine-slotmachine", "menu-eventmine-last", "menu-eventmine-event"};

	protected override void Awake(){
		base.Awake();
		// Subscribed once in Awake; loadFromData only swaps data, so reuse doesn't add listeners.
		UIEventListener.Get(gameObject).onClick += mineClicked;
	}	
	int myDimension = -1;
	private void mineClicked( GameObject go ){
		if (myMine == null) {//if it is free spin
			InGameSerializedSingleton<spinnMachine>.Instance.Show();//open spinn machine
			return;
		}

		// Indices at or below -99990 mark event entries; when the event's dimension isn't active,
		// the map switches to it instead of starting the mine. If it is already active, the click
		// falls through and starts the mine.
		if (myMine.mineIndex <= -99990) {
			int eventDimension = InGameSerializedSingleton<SpecialOfferManager>.Instance.activeDimension;
			if(InGameSerializedSingleton<MineManager>.Instance.getActiveDimension != eventDimension){//switch to needed mine
				MineMap mineMap = ScreenGuiContainer.Instance.MainScreenInstance.MainScreenSwitchableContainer.GuiSubscreen_MineMap as MineMap;
				mineMap.LoadParameters(myMine);
				mineMap.dimensionSwitch(eventDimension);
				return;
			}
		}

		mySetter.alignToMine(myMine, false);
		InGameSerializedSingleton<MineManager>.Instance.tryPlayMine( myMine, false );
	}

	public void loadFromData( DataForMine mine, MinemapSetter setter ){
		// Pooled icons are reused, so the dimension must be cleared before loading new data.
		myDimension = -1;
		mySetter = setter;
		myMine = mine;
		if (myMine == null) {//if it is free spin
			bg.spriteName = specialImages[0];
			padlock.SetActive(false);
			eventLabel.SetActive(true);
			counter.gameObject.SetActive(false);
			
			labeltext.text = "FREE";
			bgFront.color = freeColor;
			labeltext.color = Color.white;
			bgBack.color = Color.white;

		} else{
			// Reset because a reused icon may still carry the free-spin tint.
			bgFront.color = Color.white;
			bool isEvent = false;
			if (myMine.mineIndex < 0) {//if it is event mine
				bg.spriteName = specialImages[2];
				isEvent = true;
				labeltext.text = "EVENT";
				labeltext.color = Color.black;
				bgBack.color = Color.black;
				myDimension = InGameSerializedSingleton<SpecialOfferManager>.Instance.activeDimension;
			}else if(myMine.mineLimitedType == DataForMine.MineLimitType.None)//mine available for free
				bg.spriteName = specialImages[1];
			else//normal mines
				bg.spriteName = images[(int)mine.mineBGType];
			
			bool isLocked = !InGameSerializedSingleton<MineManager>.Instance.isMineUnlocked( myMine, -1);
			bool counterActive = false;
			if(myMine.mineLimitedType == DataForMine.MineLimitType.PerTime && !InGameSerializedSingleton<MineManager>.Instance.isNotTemporaryLocked(myMine, false, myDimension)){//if this is time limited mine and still locked, start counter
				isLocked = true;
				counterActive = true;
				Update();	
			}
			
			padlock.SetActive(isLocked);
			eventLabel.SetActive(isEvent);
			counter.gameObject.SetActive (counterActive);
		}
		//resizing and repositioning
		bg.MakePixelPerfect();
		Vector3 v = bgFront.cachedTransform.localScale;
		// Width fits the label plus 14 padding, never below 146; a label 100 wide at scale 1 gives
		// 114, so 146 is used.
		v.x = Mathf.Max((labeltext.relativeSize.x*labeltext.cachedTransform.localScale.x) + 14f, 146f);
		bgFront.cachedTransform.localScale = v;
		v.y = bgBack.cachedTransform.localScale.y;
		// The back plate stays 4 wider than the front and keeps its own height, so 146 gives 150.
		v.x += 4;
		bgBack.cachedTransform.localScale = v;
	}
	void Update(){
		if (counter.gameObject.activeSelf && myMine != null) {
			TimeSpan t = InGameSerializedSingleton<MineManager>.Instance.getLockTime(myMine, myDimension);
			// A negative remaining time means the limit has passed; the padlock then reflects the
			// real unlock state.
			if(t.TotalSeconds < 0){//stop counter and unlock mine
				padlock.SetActive(!InGameSerializedSingleton<MineManager>.Instance.isMineUnlocked(myMine, myDimension));
				counter.gameObject.SetActive (false);
				return;
			}
			// Fill is the share of the gold-mine time limit still left; half the limit remaining
			// gives 0.5.
			counter.fillAmount = (float)(t.TotalSeconds/MineManager.GoldMineTimeLimit.TotalSeconds);
		}
	}
	public void checkParticles(){
		// The free-spin icon, which has no mine, always shows particles.
		bool showParticles=  myMine != null ? InGameSerializedSingleton<SpecialOfferManager>.Instance.canParticled(myMine.mineIndex) : true;	
		if (showParticles && !particles.isPlaying) {
			particles.Play();
		}
		if(!showParticles && particles.isPlaying) {
			particles.Stop();
			// Clear drops particles already emitted, so none linger after stopping.
			particles.Clear();
		}
	}
}
