/*
 * Slot-machine dialog kept as a saved singleton. A spin, either free or paid with crystals, starts
 * every spinner, often preset with one shared item. When the last spinner stops, a full match
 * becomes a prize whose amount is rolled by reward type; the prize is shown until clicked and then
 * added to the inventory. Free spins refill to three once four hours have passed since the add
 * date. The saved state replays an interrupted spin and reshows an uncollected prize on load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class spinnMachine : InGameSerializedSingleton<spinnMachine>,  IDialog {

	/// <summary>
	/// Hours between free-spin refills; also drives the countdown label and the local notification
	/// delay.
	/// </summary>
	public const int freePerHours = 4;

	/// <summary>
	/// Crystal price of one paid spin, charged in startBasicSpin.
	/// </summary>
	private const int basicSpinCost = 5;

	public Vector3 basePosition;

	public GameObject hideObject;
	public GameObject startSpinButton;
	public GameObject startSpinHelper;

	public SpriteSpinner [] spinners;

	public UISprite winItem;
	public Transform winTransform;

	public UILabel winCount;

	public GameObject freeLabel;

	public GameObject winClick;

	public GameObject [] starGlows;

	public GlowBlicker[] arrowparticles;

	public AudioClip winSound;

	public AudioClip lostSound;

	public GlowBlicker jackpot;

	/// <summary>
	/// Number of spinners that have stopped in the current spin; reset to zero at each spin start.
	/// </summary>
	private int stopped = 0;

	private SpinnerItem.SpinnerItemData[] reward;

	public ParticleSystem [] leverParticles;

	public UILabel freeText;

	private SpinMachineData stateData = null;

	public ParticleSystem winParticles;

	/// <summary>
	/// Tween that drops the prize into place; while it runs, canClick blocks both new spins and
	/// collecting.
	/// </summary>
	private TweenPosition winItemTweenPosition;

	[Serializable]
	public class SpinMachineData{
		public enum SpinMachineState{stopped, basicSpin, megaSpin};

		public SpinMachineState state;

		public SpinnerItem.SpinnerItemData winData;

		public DateTime lastUse;

		/// <summary>
		/// Crystals paid for the last spin: 0 when free, -1 before any spin. It is reported to
		/// analytics.
		/// </summary>
		public int lastCost;
		public int freeSpinsAwailable;
		/// <summary>
		/// Time of the last refill or free spin used; the next refill becomes due four hours later.
		/// </summary>
		public DateTime addDate;
		public SpinMachineData()
		{
			state = SpinMachineState.stopped;
			winData = null;
			lastUse = DateTime.MinValue;
			lastCost = -1;
			freeSpinsAwailable = 0;
			addDate = DateTime.MinValue;
		}

	}

	public override Type SerializeType {
		get{ return typeof(SpinMachineData); }
	}

	public override object SerializedObject{
		get{
			return stateData;
		}
		set{ 
			if(value == null) stateData = (SpinMachineData)EmptySerializedObject;
				else stateData = (SpinMachineData)value;
		}
	}

	public override object EmptySerializedObject{
		get{
			return new SpinMachineData();
		}
	}

	protected override void Awake()
	{ 
		base.Awake();
		winClick.SetActive(false);
		// Each spinner gets one reward slot and reports its stop to spinnerStopped.
		reward = new SpinnerItem.SpinnerItemData[spinners.Length];
		UIEventListener spinButtonListener = UIEventListener.Get(startSpinButton);
		spinButtonListener.onClick += startBasicSpin;
		// The helper hint hides while the lever is held down.
		spinButtonListener.onPress+=(GameObject go, bool pressed)=>{startSpinHelper.SetActive(!pressed);};
		UIEventListener.Get(hideObject).onClick += Hide;
		for(int i =0; i < spinners.Length; i++)
		{
			reward[i] = null;
			spinners[i].rotateStop = spinnerStopped;
		}
		winTransform.gameObject.SetActive(false);

		// A collect click is ignored while the prize is still tweening in.
		UIEventListener.Get(winClick.gameObject).onClick += (o)=>{if(!canClick) return; winClick.SetActive(false);winItemClick(null);};
		// A stopped machine with an uncollected prize shows it again in place, and on top of every
		// spinner.
		if(stateData.state == SpinMachineData.SpinMachineState.stopped && (stateData.winData != null))
		{
			setWinData(false);
			winTransform.localPosition = Vector3.zero;
			winTransform.gameObject.SetActive(true);
			for(int i =0; i < spinners.Length; i++)
			{
				spinners[i].setTopSpinner(stateData.winData);
			}
		}
		// A spin saved mid-run is replayed. The state is reset to stopped so startBasicSpin
		// accepts it, and the null sender means nothing is charged and no free spin is used.
		if(stateData.state == SpinMachineData.SpinMachineState.basicSpin || stateData.state == SpinMachineData.SpinMachineState.megaSpin)
		{
			stateData.state = SpinMachineData.SpinMachineState.stopped;
			startBasicSpin(null);
		}

		gameObject.SetActive(false);
	}

	public void Show()
	{
		startSpinHelper.SetActive(true);
		jackpot.startBlick();
		// checkDate may refill free spins before updateCosts shows or hides the free label.
		checkDate();
		updateCosts();
		// The machine starts off to the right at x 2500 and slides to basePosition over 0.25 s.
		Vector3 hidePos = basePosition;
		hidePos.x = 2500.0f;
		transform.localPosition = hidePos;
		TweenPosition.Begin(gameObject, 0.25f, basePosition, 0);
		gameObject.SetActive(true);
		if(stateData.state ==  SpinMachineData.SpinMachineState.stopped)
			for(int i =0; i < leverParticles.Length; i++)leverParticles[i].Play();

		FunSingleton<GuiManager>.Instance.dialogManager.RegisterOpen(this);
	}

	public void Hide(GameObject go)
	{
		FunSingleton<GuiManager>.Instance.dialogManager.RegisterHide(this);
		MinemapSetter.anyPotentialChange();
		Vector3 hidePos = basePosition;
		hidePos.y -= 5000.0f;
		TweenPosition.Begin(gameObject, 0.3f, hidePos, 0).onFinished+=(tw)=>{gameObject.SetActive(false);};
	}

	public void DoClose()
	{
		Hide(null);
	}

	private void winItemClick(object go)
	{
		// If addToInventory returns false, the prize stays shown and the collect target is enabled
		// again for another try.
		if(stateData.winData.addToInventory(true))
		{
			ScreenGuiContainer.MoverSpriteTarget spriteToMove = ScreenGuiContainer.MoverSpriteTarget.Energy;

			// Flying sprites go to the energy counter by default, to the shop for boosters, items
			// and keys, or to the coin or crystal counter.
			if(stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.booster || 
			   stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.item || 
			   stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.WoodenKey || 
			   stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.BronzeKey ||
			   stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.SilverKey ||
			   stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.GoldenKey)spriteToMove = ScreenGuiContainer.MoverSpriteTarget.Shop;

			if(stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.coin)spriteToMove = ScreenGuiContainer.MoverSpriteTarget.Coin;
			if(stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.crystal)spriteToMove = ScreenGuiContainer.MoverSpriteTarget.Crystals;
			Vector3 spriteStart = winItem.cachedTransform.position;
			int spriteCount = stateData.winData.count;
			// Coin amounts map to at most 15 sprites in bands: 120 gives 3, 600 gives 8, 1370
			// gives 11, 3555 gives 14, and fewer than 40 gives none.
			if(stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.coin)
			{
				if(stateData.winData.count < 200) spriteCount = stateData.winData.count/40;
				else if(stateData.winData.count < 1000) spriteCount = 5 + stateData.winData.count/160;
				else if(stateData.winData.count < 2110) spriteCount = 10 + (stateData.winData.count-1000)/370;
				else if(stateData.winData.count < 5000) spriteCount = 13 + (stateData.winData.count-2110)/1445;
				else spriteCount = 15;
			}else if(stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.item)
			{
				// Items send one sprite per three, rounded up, with at least one; a count of 4
				// gives 2.
				spriteCount = Mathf.Max((stateData.winData.count+2)/3, 1);
			}
			for(int i = 0; i < spriteCount; i++)
			{
				ScreenGuiContainer.Instance.setSpriteAndMove(stateData.winData.SpriteName, spriteToMove, spriteStart, stateData.winData.getScale(), stateData.winData.spriteColor, true, 0.2f, 0.05f*i);
			}
			for(int i =0; i < spinners.Length; i++)
			{
				spinners[i].stopBlick();
			}
			winTransform.gameObject.SetActive(false);
			hideCollectButtons();
			// Clearing winData before saving stops the prize from reappearing on the next load.
			stateData.winData = null;
			Save();
		}else
		{
			winClick.SetActive(true);
		}
	}

	private void setWinData(bool particles)
	{
		FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(winItem, stateData.winData.SpriteName, stateData.winData.getScale());
		winItem.color = stateData.winData.spriteColor;
		// Counts above 100000 are shown in thousands through the localized k format, so 250000
		// passes 250. Smaller counts get group separators.
		if(stateData.winData.count > 100000)
			winCount.text = string.Format("x{0}", string.Format( Language.usedCultureInfo, Language.Get("k"), stateData.winData.count/1000) );
		else
			winCount.text = string.Format( Language.usedCultureInfo, "x{0:N0}", stateData.winData.count);

		for(int i =0; i < arrowparticles.Length; i++) arrowparticles[i].startBlick();

		for(int i =0; i < spinners.Length; i++) spinners[i].startBlick(particles);
		winClick.SetActive(true);
	}

	private bool canClick
	{
		get{
			// True when there is no prize tween, when it is disabled, or when the prize is hidden.
			return winItemTweenPosition == null || !winItemTweenPosition.enabled || !winTransform.gameObject.activeSelf;
		}
	}

	private void spinnerStopped(SpinnerItem.SpinnerItemData item, int id)
	{
		starGlows[id].SetActive(false);
		stopped++;
		reward[id] = item;
		// Only the last spinner to stop settles the round.
		if(stopped == spinners.Length)
		{
			checkDate();
			updateCosts();
			FunSingleton<ExplanantionMarks>.Instance.mineMapExplanationMark=true;
			bool win = true;
			// It is a win only when every slot equals this last item under ==; the loop stops at
			// the first mismatch.
			for(int i =0; i < reward.Length && win; win = reward[i]==item, i++);
			ParticlesPlayer.particlePlayer.playSound(win?winSound:lostSound, 1);
			if(win)
			{
				stateData.winData = reward[0].copy();
				
				switch(stateData.winData.rewardType)
				{
				case SpinnerItem.SpinnerItemData.RewardType.coin:
					// Coin price is the base mine multiplier of the furthest unlocked mine, passed
					// through recomputeCost for the last dimension. It is raised to the value
					// built with 250 for the previous dimension if that is higher. The count is
					// then drawn from 70% to 130%, so a price of 1000 gives 700 to 1299.
					int basePrice = 900;
					
					int multi = 10;
					int lastDimension = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
					int price = (int)EquipmentItemData.recomputeCost(basePrice + multi * InGameSerializedSingleton<MineManager>.Instance.getBaseMineMultiplier(InGameSerializedSingleton<MineManager>.Instance.totalyLastUnlockedMine), lastDimension);
					
					if(lastDimension > 1){
						int alt = (int)EquipmentItemData.recomputeCost(basePrice + multi * 250, lastDimension -1);
						if(alt > price) price = alt;
					}
					stateData.winData.count = UnityEngine.Random.Range(Mathf.CeilToInt(price*0.7f), Mathf.CeilToInt(price*1.3f));
					break;
				case SpinnerItem.SpinnerItemData.RewardType.booster:
					// Integer Random.Range excludes its maximum, so boosters give 1 or 2, crystals
					// and keys 5 to 10, and ingredients 1 to 3.
					stateData.winData.count = UnityEngine.Random.Range( 1, 3);
					break;
				case SpinnerItem.SpinnerItemData.RewardType.crystal:
				case SpinnerItem.SpinnerItemData.RewardType.WoodenKey:
				case SpinnerItem.SpinnerItemData.RewardType.BronzeKey:
				case SpinnerItem.SpinnerItemData.RewardType.SilverKey:
				case SpinnerItem.SpinnerItemData.RewardType.GoldenKey:
					stateData.winData.count = UnityEngine.Random.Range( 5, 11);
					break;
				case SpinnerItem.SpinnerItemData.RewardType.item:
					if(stateData.winData.data.isIngredient)
					{
						stateData.winData.count = UnityEngine.Random.Range( 1, 4);
						// Rarity-0 ingredients are tripled to 3, 6 or 9.
						if(stateData.winData.data.itemRarity == 0) stateData.winData.count*=3;
					}else stateData.winData.count = 1;
					break;
				default:
					stateData.winData.count = 1;
					break;
				}

				setWinData(true);
				// The prize appears 175 units up and tweens down to the centre.
				winTransform.localPosition = new Vector3(0, 175, 0);
				winTransform.gameObject.SetActive(true);
				winParticles.Play();
				winItemTweenPosition = TweenPosition.Begin(winTransform.gameObject, 0.4f, Vector3.zero, 0.9f);
			}else{
				winTransform.gameObject.SetActive(false);
				stateData.winData = null;
			}
			// The state is read for the event name here, before it is reset to stopped below. Coin
			// and crystal counts are 0 unless the prize is of that type.
			Dictionary<string, object> analitics = new Dictionary<string, object>();
			analitics.Add("Reward", win?stateData.winData.toTypeString():"NONE");
			analitics.Add("Coins number", win && stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.coin?stateData.winData.count:0);
			analitics.Add("Crystals number", win && stateData.winData.rewardType == SpinnerItem.SpinnerItemData.RewardType.crystal?stateData.winData.count:0);
			analitics.Add("Spin price", stateData.lastCost);
			Dictionary<string, string> analiticsParams = OnlineFeatures.convertDict(analitics);
			string eventId = stateData.state == SpinMachineData.SpinMachineState.megaSpin?"Superspin slot machine":"Spin slot machine";
			FuseSDK.RegisterEvent(eventId, analiticsParams);
			InGameSerializedSingleton<OnlineFeatures>.Instance.sendAnalitics(eventId, analitics);
			stateData.state = SpinMachineData.SpinMachineState.stopped;
			Save();
			for(int i =0; i < leverParticles.Length; i++)leverParticles[i].Play();
		}
		// Every stop restores the lever's scale, undoing the vertical flip set when the spin
		// started.
		startSpinButton.transform.localScale = Vector3.one;
	}
	
	private void startBasicSpin(GameObject go)
	{
		// The call is ignored while the prize tweens or a spin runs. A button press (non-null go)
		// also needs no prize on display, plus either a free spin or 5 crystals.
		if(!canClick||(stateData.state != SpinMachineData.SpinMachineState.stopped) || (go != null && (winTransform.gameObject.activeSelf||(!isFreeSpinn && !SpecialInvetory.Instance.canPayCrystals(5, true)))))
		{
			return;
		
		}
		SpinnerItem.presetIngredients(isFreeSpinn);
		stateData.winData = null;
		stateData.state = SpinMachineData.SpinMachineState.basicSpin;
		winTransform.gameObject.SetActive(false);
		stopped = 0;


		SpinnerItem.SpinnerItemData itemToSet = null;
		
		// Draws under 500 of 1000 for free spins, or under 900 for paid ones, preset one shared
		// item on all spinners; otherwise itemToSet stays null.
		if(UnityEngine.Random.Range(0, 1000) < (isFreeSpinn?500:900))
		{
			itemToSet = SpinnerItem.getRandomItem(null, isFreeSpinn?2:1);

		}
		// Spinner i gets 1200 + 400r + 150i and 0.75 + 0.5i, with one random r from 0 to 1 per
		// round; r = 0.5 gives spinner 2 the values 1700 and 1.75.
		float addStart = UnityEngine.Random.value;

		for(int i =0; i < spinners.Length; i++)
		{
			reward[i] = null;
			spinners[i].startSpinn(1200+addStart*400+i*150, 0.75f+i*0.5f, itemToSet);
			starGlows[i].SetActive(true);
		}
		startSpinButton.transform.localScale = new Vector3(1,-1,1);
		hideCollectButtons();
		for(int i =0; i < leverParticles.Length; i++)
		{
			leverParticles[i].Stop();
			leverParticles[i].Clear();
		}
		// Only a player press charges crystals or uses a free spin; the replay from Awake skips
		// this block.
		if(go != null)
		{
			if(!isFreeSpinn)
			{
				AppsFlyer.trackRichEvent("Slot machine used – paid spin", new Dictionary<string, string>());
				stateData.lastCost = basicSpinCost;
				SpecialInvetory.Instance.Add("slotmachine-spent", basicSpinCost, false);
				SpecialInvetory.Instance.Remove(SpecialInvetory.Instance.DiamondItem, basicSpinCost, true);
				SpecialInvetory.Instance.logSpendCrystals("spin", basicSpinCost);
			}else{
				AppsFlyer.trackRichEvent("Slot machine used – free spin", new Dictionary<string, string>());
				stateData.lastCost = 0;
				// Using a free spin restarts the four-hour refill clock from now.
				stateData.addDate = DateTime.Now;
			}
			stateData.freeSpinsAwailable--;
			stateData.lastUse= DateTime.Now.Date;
			Save();
		}
	}

	private void hideCollectButtons()
	{
		for(int i =0; i < arrowparticles.Length; i++) arrowparticles[i].stopBlick();
	}

	public void checkDate()
	{
		if(!isFreeSpinn)
		{
			DateTime current = DateTime.Now;
			// With no free spins left, passing the four-hour mark refills to 3 and restarts the
			// clock. A fresh state holds MinValue, so it refills at the first check.
			if(current > stateData.addDate.AddHours(freePerHours))
			{
				stateData.freeSpinsAwailable = 3;
				stateData.addDate = current;
				Save();
			}
			FunSingleton<ExplanantionMarks>.Instance.mineMapExplanationMark=true;
		}

		// The label shows the count when more than one spin remains, a free-spin text for exactly
		// one, and otherwise the countdown.
		if(stateData.freeSpinsAwailable > 1)
		{
			freeText.text = string.Format( Language.Get("more_spins_available"), stateData.freeSpinsAwailable);
		}else if(isFreeSpinn)
		{
			freeText.text = Language.Get("free_spin_available");
		}else{
			updateTofreeTime();
		}
	}

	private void updateTofreeTime()
	{
		DateTime end = stateData.addDate.AddHours(freePerHours);
		// Expired timers refresh through checkDate, which sets the label.
		if(end <= DateTime.Now)
		{
			checkDate();
			updateCosts();
			return;
		}
		TimeSpan remaining = end-DateTime.Now;
		freeText.text = string.Format(Language.Get("spin_available_in"), UILabelTime.getFormatedTimeString(remaining, false) );
	}

	public bool isFreeSpinn
	{
		get{ return stateData.freeSpinsAwailable > 0;}
	}

	public void setNotification()
	{
		// Only English and Czech schedule a notification, and only while waiting for a refill; it
		// fires after the remaining seconds.
		if(Language.CurrentLanguage() == LanguageCode.EN || Language.CurrentLanguage() == LanguageCode.CS)
		{
			if(!isFreeSpinn)
			{
				TimeSpan diff = stateData.addDate.AddHours(freePerHours) - DateTime.Now;
				if(diff > TimeSpan.Zero)
				{
					Dictionary<string, string> userInfo = new Dictionary<string, string>(){
						{"freeSpin", "ready"}
					};
					NotificationsManager.Instance.setLocalNotification((float)diff.TotalSeconds, Language.Get("free_spin_ready"), Language.Get("free_spin_available"), Language.Get("free_spin_ready"), userInfo);
				}
			}
		}
	}

	private void updateCosts()
	{
		freeLabel.SetActive(isFreeSpinn);
	}

	void Update()
	{
		// Each frame without free spins refreshes the countdown, which also triggers the refill
		// once it is due.
		if(!isFreeSpinn)
		{
			updateTofreeTime();
		}
	}

	Transform IDialog.transform
	{
		get{ return transform; }
	}

	GameObject IDialog.gameObject
	{
		get{ return gameObject; }
	}
}
