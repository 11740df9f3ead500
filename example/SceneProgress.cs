/*
 * Builds the progress and social part of a scene in code. It gives a new game 20 crystals, then
 * makes the beaten-friend banner and a button that fires it, the Facebook login and share buttons,
 * the missions screen (which it opens) and the slot machine. Each builder creates named objects
 * with Make, Label or Child and fills the component's fields with the parts it just made. Missions
 * and SlotMachine first return an instance that Found already sees, so calling them twice gives no
 * duplicate. SlotState goes through SlotMachine, so it writes its saved data onto that same
 * instance.
 */
using System;
using System.IO;
using UnityEngine;

// Progress and social: the beaten-friend banner, the Facebook buttons, the share button, the
// missions screen (shown) and the slot machine (opened by the mine map's icons).
public static partial class Scene
{
	public static void BuildProgress(bool newGame = true)
	{
		// A saved game's crystals: enough for a mission skip and paid spins.
		if (newGame) SpecialInvetory.Instance.Add(SpecialInvetory.Instance.DiamondItem, 20, true);
		// The banner is made first because the button's click handler below keeps a reference to
		// it.
		BeatInGame beat = Banner();
		// The run's check of a friend's score, which calls the banner, is not in the game's code:
		// this button stands in for it, passing the next of three names.
		UILabel friend = Label("BeatFriend", null, "beat a friend");
		string photo = Path.Combine(Application.persistentDataPath, "friend.png");
		// Writes the file that the banner's photo URL points at, replacing any earlier one, so the
		// path passed to setBeated names an existing file.
		File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
		string[] names = { "Anna", "Bob", "Carl" };
		int next = 0;
		// The closure keeps next between clicks, so the names cycle: clicks 1 to 4 pass Anna, Bob,
		// Carl, then Anna again.
		UIEventListener.Get(friend.gameObject).onClick += go => beat.setBeated(names[next++ % names.Length], "file://" + photo);
		friend.gameObject.SetActive(true);
		FacebookButtons();
		ShareButton();
		Missions().Show();
		SlotMachine();
	}

	/// <summary>
	/// Makes a UILabel object under parent and sets its text; most buttons in this scene are such
	/// labels.
	/// </summary>
	public static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// Starts hidden; setBeated shows it.
	public static BeatInGame Banner()
	{
		BeatInGame beat = Make<BeatInGame>("Banner");
		beat.title = Label("Title", beat.transform, "Beaten by");
		beat.title.transform.localScale = new Vector3(10, 20, 1);
		beat.playerName = Make<UILabel>("FriendName", beat.transform);
		beat.playerName.transform.localScale = new Vector3(10, 20, 1);
		beat.bg = Make<UISprite>("BannerBg", beat.transform);
		beat.bg.spriteName = "menu-beaten-bg";
		beat.fotoLoader = Make<FotoLoader>("Photo", beat.transform);
		// Each banner gets a fresh material for the photo its loader fills.
		beat.fotoLoader.photoMaterial = new Material();
		beat.fotoLoader.transform.localScale = new Vector3(50, 50, 1);
		beat.timeIn = 0.5f;
		beat.timeOut = 0.5f;
		beat.delay = 1f;
		return beat;
	}

	public static FBLoginButton FacebookButtons()
	{
		FBLoginButton b = Make<FBLoginButton>("Facebook");
		// The login and logout buttons are the game objects of two labels under the Facebook
		// object.
		b.loginButton = Label("FBLogin", b.transform, "LOG IN").gameObject;
		b.logoutButton = Label("FBLogout", b.transform, "LOG OUT").gameObject;
		b.gameObject.SetActive(true);
		return b;
	}

	public static FBshareButton ShareButton()
	{
		FBshareButton s = Make<FBshareButton>("FBShare");
		s.textLabel = Make<UILabel>("ShareText", s.transform);
		s.ico = Make<UISprite>("ShareIcon", s.transform);
		s.bg = Make<UISprite>("ShareBg", s.transform);
		// ByTextSizeChanger sets the background's width at Start to the label's x scale times its
		// relative width plus a 60 border: scale 20 and relative width 5 give 160.
		s.bg.gameObject.AddComponent<ByTextSizeChanger>().label = s.textLabel;
		s.waitingObject = Child("ShareWaiting", s.transform);
		s.scaler = s.gameObject.AddComponent<UIButtonScale>();
		s.gameObject.SetActive(true);
		return s;
	}

	// The missions screen, hidden until shown, one entry per mission.
	public static GuiContainerMain_Missions Missions()
	{
		// An existing screen is returned as it is, with its entries kept.
		GuiContainerMain_Missions gui = Found<GuiContainerMain_Missions>();
		if (gui != null) return gui;
		gui = Make<GuiContainerMain_Missions>("Missions");
		// One entry per mission that MissionManager counts.
		gui.missionElements = new GuiElement_Mission[MissionManager.missionsCount];
		for (int i = 0; i < gui.missionElements.Length; i++)
		{
			gui.missionElements[i] = MissionElement("Mission" + (i + 1), gui.transform);
			// Entries stack downward 200 units apart: with three missions they sit at y 200, 0 and
			// -200.
			gui.missionElements[i].transform.localPosition = new Vector3(0, 200 - 200 * i, 0);
		}
		return gui;
	}

	// One entry; its skip button is named NAME + "Skip".
	public static GuiElement_Mission MissionElement(string name, Transform parent)
	{
		GuiElement_Mission el = Make<GuiElement_Mission>(name, parent);
		Transform t = el.transform;
		el.UISpriteBackground = el.gameObject.AddComponent<UISprite>();
		el.UISpriteBackground.spriteName = "menu-quest-bg";
		el.missionDescription = Make<UILabel>("Desc", t);
		el.missionCompleteFiller = Make<UISprite>("Progress", t);
		el.missionCompleteFiller.spriteName = "menu-quest-progress";
		// The giver object holds the head and helmet sprites made next.
		el.gicerObject = Child(name + "Giver", t);
		el.missionGiver = Make<UISprite>("Head", el.gicerObject.transform);
		el.giverHelmet = Make<UISprite>("Helmet", el.gicerObject.transform);
		el.missionReward = Make<MissionRewardLoader>(name + "Reward", t);
		el.missionReward.itemSprite = Make<UISprite>("Item", el.missionReward.transform);
		el.missionReward.x2 = Make<UILabel>("Count", el.missionReward.transform).gameObject;
		el.collectParticles = Make<ParticleSystem>("Particles", t);
		// The skip label gets a BoxCollider, which the entry keeps as its ButtonCollider.
		el.ButtonCollider = Label(name + "Skip", t, "SKIP").gameObject.AddComponent<BoxCollider>();
		return el;
	}

	// The slot machine dialog, set up once (its Awake hides it); Show opens it.
	public static spinnMachine SlotMachine()
	{
		// As with Missions, an existing machine is reused, so its reels are not built twice.
		spinnMachine m = Found<spinnMachine>();
		if (m != null) return m;
		m = Make<spinnMachine>("SlotMachine");
		Transform t = m.transform;
		m.hideObject = Label("SlotClose", t, "X").gameObject;
		m.startSpinButton = Label("SlotLever", t, "SPIN").gameObject;
		m.startSpinHelper = Child("SlotLeverHint", t);
		// Three reels of three cells each, with one star glow per reel, filled by the loop below.
		m.spinners = new SpriteSpinner[3];
		m.starGlows = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			SpriteSpinner reel = Make<SpriteSpinner>("Reel" + (i + 1), t);
			// Reel ids run from 0 to 2 in the order the reels are made.
			reel.id = i;
			reel.cells = new SpinnerItem[3];
			for (int c = 0; c < reel.cells.Length; c++)
			{
				reel.cells[c] = Make<SpinnerItem>("Cell" + (c + 1), reel.transform);
				reel.cells[c].sprite = reel.cells[c].gameObject.AddComponent<UISprite>();
			}
			reel.glow = Glow("Glow", reel.transform);
			reel.blickParticles = Make<ParticleSystem>("Blick", reel.transform);
			m.spinners[i] = reel;
			m.starGlows[i] = Child("Star" + (i + 1), t);
		}
		m.winTransform = Child("SlotWin", t).transform;
		m.winItem = Make<UISprite>("WinItem", m.winTransform);
		m.winCount = Make<UILabel>("WinCount", m.winTransform);
		m.winClick = Label("SlotCollect", t, "COLLECT").gameObject;
		m.freeLabel = Label("FreeSpin", t, "FREE").gameObject;
		m.freeText = Make<UILabel>("FreeSpinsText", t);
		// The arrow glows and the lever particles are arrays holding one element each.
		m.arrowparticles = new GlowBlicker[] { Glow("Arrows", t) };
		m.jackpot = Glow("Jackpot", t);
		m.leverParticles = new ParticleSystem[] { Make<ParticleSystem>("LeverParticles", t) };
		m.winParticles = Make<ParticleSystem>("WinParticles", t);
		m.gameObject.SetActive(true);
		return m;
	}

	// A saved slot machine: its free spins and when they were last refilled.
	public static spinnMachine SlotState(int free, DateTime addDate)
	{
		spinnMachine m = SlotMachine();
		// Replaces the machine's saved data with the given free spins and refill time; Save then
		// stores it, so it must come after this assignment.
		m.SerializedObject = new spinnMachine.SpinMachineData { freeSpinsAwailable = free, addDate = addDate };
		m.Save();
		return m;
	}

	public static GlowBlicker Glow(string name, Transform parent)
	{
		GlowBlicker g = Make<GlowBlicker>(name, parent);
		g.glow = g.gameObject.AddComponent<UISprite>();
		g.glow.spriteName = "menu-glow";
		// Each glow starts hidden.
		g.gameObject.SetActive(false);
		return g;
	}
}
