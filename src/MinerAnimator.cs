/*
 * Runs the miner's idle digging loop by cycling a timer over animTime and posing the lantern,
 * head, necklace, helmet, pickaxe, robot and snake from curves. It also resets the rig for the
 * chosen character and for up or down digging. resetDraw picks per-character sprites and offsets,
 * can register hand, equipment and head sprites with DynamicTextuteMaker, draws the rest pose and
 * then turns the per-frame loop off. On death the MinerPartDieAnimator parts are enabled so they
 * scatter. On restart each part is sent back and reports through finishOne, and the last report
 * calls resetDraw(false). A static accessor exposes one shared instance, set in Awake and cleared
 * in OnDestroy.
 */
using UnityEngine;

public class MinerAnimator : MonoBehaviour {
	public static MinerAnimator _animator;
	/// <summary>
	/// Lazily resolves the shared instance: first any MinerAnimator in the scene, then the
	/// component on the Miner singleton's MinerTransform; if both fail it logs an error and returns
	/// null.
	/// </summary>
	public static MinerAnimator minerAnimator {
		get {
			if (_animator == null) {
				_animator = FindObjectOfType(typeof(MinerAnimator)) as MinerAnimator;
				if (_animator == null) {
					
					Miner minerIstance = FunSingleton<Miner>.Instance;
					if (minerIstance == null) {
						Debug.LogError("MINER IS NULL");
					} else {
						
						_animator = minerIstance.MinerTransform.GetComponent<MinerAnimator>();
						if (_animator == null) {
							Debug.LogError("Animator not found and still null!!!! - 2");
						}
					}
				}
			}

			return _animator;
		}
	}

	/// <summary>
	/// Drops the shared reference so a later accessor call resolves a live instance.
	/// </summary>
	void OnDestroy() {
		_animator = null;
	}
	

	/// <summary>
	/// Hand sprite names per character, chosen in resetDraw and registered under the
	/// miner-hand-base slot; the pickaxe set below goes to miner-hand-pickaxe.
	/// </summary>
	public static string baseHandSpriteNameHuman = "miner-hand";
	public static string baseHandSpriteNameAlien = "alien-hand";
	public static string baseHandSpriteNameSkeleton = "skeleton-hand";
	public static string baseHandSpriteNameVampire = "miner-hand-vampire";
	public static string baseHandSpriteNameCat = "miner-hand-cat";
	public static string baseHandSpriteNameSnowman = "miner-hand-snowman";
	public static string baseHandSpriteNameViking = "viking-hand";
	
	public static string pickaxeHandSpriteNameHuman = "miner-hand-forpickaxe";
	public static string pickaxeHandSpriteNameAlien = "alien-hand-forpickaxe"; 
	public static string pickaxeHandSpriteNameSkeleton = "skeleton-hand-forpickaxe"; 
	public static string pickaxeHandSpriteNameVampire = "miner-hand-forpickaxe-vampire"; 
	public static string pickaxeHandSpriteNameCat = "miner-hand-forpickaxe-cat"; 
	public static string pickaxeHandSpriteNameSnowman = "miner-hand-forpickaxe-snowman"; 
	public static string pickaxeHandSpriteNameViking = "viking-hand-forpickaxe"; 


	/// <summary>
	/// Writes the color back only when alpha actually changes, compared with Mathf.Approximately.
	/// </summary>
	public void setAlphaForHeatDrill(float alpha) {
		Color col = heatDrill.color;
		if (!Mathf.Approximately(col.a, alpha)) {
			col.a = alpha;
			heatDrill.color = col;
		}
	}

	/// <summary>
	/// Copy of Miner.isUpUpUp taken in resetDraw; it selects the pickaxe pose, particle offsets and
	/// gravity sign here and in setParticlesPosition.
	/// </summary>
	private bool isUPUPUP;


	/// <summary>
	/// Each animated transform has a base local position captured in Awake, and updateDraw adds the
	/// curve offset to that base every frame, so the base must be read before anything moves the
	/// part.
	/// </summary>
	public Transform lantern; 
	private Vector3 lanternBasePos;
	public EvaluableCurve lanternCurve;
	public Transform lanternHand;
	private Vector3 lanternHandBasePos;

	public Transform head;
	private Vector3 headBasePos;
	public EvaluableCurve headCurve;

	public Transform helm;
	private Vector3 helmBasePos;
	public EvaluableCurve helmCurve;
	/// <summary>
	/// Helmet tilt in degrees per unit of helmet curve value; random in -16..16 at Awake and
	/// re-rolled to -30..30 at each loop wrap in Update.
	/// </summary>
	private float helmRotation;

	public Transform pickAxe;
	/// <summary>
	/// Pickaxe angle in degrees where the curve gives zero; resetDraw may shift it and negate
	/// pickAxeCurve.YWhatGraphValue_1_EqualsTo when the digging direction changes.
	/// </summary>
	public float startRotation;
	public EvaluableCurve pickAxeCurve;


	private Transform cachedTransform;
	private Transform cachedParent;
	private GameObject pickAxeParent;


	/// <summary>
	/// Set once Awake has run, so resetDraw draws the rest pose only after the base positions
	/// exist.
	/// </summary>
	private bool started;
	public float animTime = 1f;
	/// <summary>
	/// Seconds into the current loop, kept within 0..animTime by Update.
	/// </summary>
	private float actualTime;

	public Transform necklesTransform;
	public AnimationCurve necklescurve;
	private Vector3 necklesBasePos;
	/// <summary>
	/// Necklace swing amplitude in degrees; re-rolled to 10..20 on each loop wrap.
	/// </summary>
	private float necklesRotation = 5f;

	public GameObject[] minerEquipment;

	public ParticleSystem digParticles;
	public ParticleSystem digParticlesDig;

	public Transform particleTransform;//for alien fix
	public Vector3 particleBasePos;
	/// <summary>
	/// particleBasePos, plus particleBasePosAdd when digging upward; tmpVec reuses its y and z for
	/// the burst position.
	/// </summary>
	private Vector3 particleBasePosUse;
	public Vector3 particleBasePosAdd;
	private Vector3 tmpVec;

	public Transform digingTransform;

	public Transform robot;
	public EvaluableCurve robotCurve;
	private Vector3 robotBasePos;

	public Transform snake;
	private Vector3 snakeBasePos;

	/// <summary>
	/// Caches transforms and every base pose, and claims the static instance slot for this object.
	/// </summary>
	void Awake() {
		cachedTransform = transform;
		cachedParent = cachedTransform.parent;
		pickAxeParent = pickAxe.parent.gameObject;

		_animator = this;
		lanternBasePos = lantern.localPosition;
		lanternHandBasePos = lanternHand.localPosition;
		headBasePos = head.localPosition;
		helmBasePos = helm.localPosition;
		helmRotation = ((Random.value - 0.5f) * 32f);
		necklesBasePos = necklesTransform.localPosition;
		robotBasePos = robot.localPosition;
		snakeBasePos = snake.localPosition;
		
		
		started = true;
	}

	public MinerPartDieAnimator[] animParts;
	/// <summary>
	/// Extra helmet lift per character, set in resetDraw; for example 0.2 for Alien and -0.2 for
	/// any type not handled there.
	/// </summary>
	private float helmDiffY;
	public DynamicSprite heatDrill;
	public MinerPartDieAnimator pickaxeHand;

	/// <summary>
	/// Re-enabling the component, as needed after resetDraw turned it off, resumes the loop
	/// unpaused and restarts the dust particles.
	/// </summary>
	void OnEnable() {
		isPaused = false;
		digParticles.Play();
	}
	private bool isPaused;


	/// <summary>
	/// Fades only the die-animation parts; the heat drill has its own setter.
	/// </summary>
	public void setAlpha(float a) {
		for (int i = 0; i < animParts.Length; i++) {
			animParts[i].setAlpha(a);
		}
	}
	/// <summary>
	/// Resets the rig for the current character and direction; needRegister also re-registers hand,
	/// equipment and head sprites.
	/// </summary>
	public void resetDraw(bool needRegister) {// if true => register body
		setAlphaForHeatDrill(0f);

		isUPUPUP = FunSingleton<Miner>.Instance.isUpUpUp;
		// Flips the pickaxe swing only when the direction changed. Example: startRotation 0, field
		// 90, going up: 0 < 90 equals true, so startRotation becomes 90 and the field -90; a
		// second call going up finds 90 < -90 false and leaves both as they are.
		if ((startRotation < pickAxeCurve.YWhatGraphValue_1_EqualsTo) == isUPUPUP) {
			startRotation = startRotation + pickAxeCurve.YWhatGraphValue_1_EqualsTo;
			pickAxeCurve.YWhatGraphValue_1_EqualsTo = -pickAxeCurve.YWhatGraphValue_1_EqualsTo;
		}
		

		if (isUPUPUP) {
			pickAxe.localPosition = new Vector3(0.9847950f, -0.6f, 0f);
			particleBasePosUse = particleBasePos + particleBasePosAdd;
			digParticles.gravityModifier = 0.07f;
		} else {
			pickAxe.localPosition = new Vector3(0.8247951f, -1.225394f, 0f);
			particleBasePosUse = particleBasePos;
			digParticles.gravityModifier = -0.07f;
		}
		tmpVec = particleBasePosUse;
		// pickaxeHand re-reads its current local position as the base it snaps back to when
		// disabled.
		pickaxeHand.updateBasePosition();

		string handSpriteName = baseHandSpriteNameHuman;
		string pickaxeSpriteName = pickaxeHandSpriteNameHuman;
		Vector3 backPackPos = new Vector3(-0.05f, -0.076f, -0.003f);//klapan
		// Human, Vampire, xmasElf and TinyGiant keep the helmet unshifted; Vampire and TinyGiant
		// swap hand sprites, and TinyGiant also moves the backpack.
		if (Settings.Instance.minerChoosen == Settings.CharakterType.Human || Settings.Instance.minerChoosen == Settings.CharakterType.Vampire || 
			Settings.Instance.minerChoosen == Settings.CharakterType.xmasElf || Settings.Instance.minerChoosen == Settings.CharakterType.TinyGiant) {
			helmDiffY = 0f;
			if (Settings.Instance.minerChoosen == Settings.CharakterType.Vampire) {
				handSpriteName = baseHandSpriteNameVampire;
				pickaxeSpriteName = pickaxeHandSpriteNameVampire;
			} 
			if (Settings.Instance.minerChoosen == Settings.CharakterType.TinyGiant) {
				backPackPos.x = 0.123f;
				backPackPos.y = -0.072f;
				handSpriteName = baseHandSpriteNameViking;
				pickaxeSpriteName = pickaxeHandSpriteNameViking;
			}
		} else if (Settings.Instance.minerChoosen == Settings.CharakterType.Alien) {
			helmDiffY = 0.2f;
			handSpriteName = baseHandSpriteNameAlien;
			pickaxeSpriteName = pickaxeHandSpriteNameAlien;
		} else if (Settings.Instance.minerChoosen == Settings.CharakterType.Skeleton) {
			helmDiffY = 0.3f;
			handSpriteName = baseHandSpriteNameSkeleton;
			pickaxeSpriteName = pickaxeHandSpriteNameSkeleton;
		} else if (Settings.Instance.minerChoosen == Settings.CharakterType.Cat) {
			helmDiffY = 0.1f;
			handSpriteName = baseHandSpriteNameCat;
			pickaxeSpriteName = pickaxeHandSpriteNameCat;
		} else if (Settings.Instance.minerChoosen == Settings.CharakterType.Snowman) {
			helmDiffY = 0.45f;
			handSpriteName = baseHandSpriteNameSnowman;
			pickaxeSpriteName = pickaxeHandSpriteNameSnowman;
		} else {
			helmDiffY = -0.2f;
		}
		if (needRegister) {
			DynamicTextuteMaker.instance.registerForMiner("miner-hand-base", handSpriteName, true, CameraAligner.anchorType.center);
			DynamicTextuteMaker.instance.registerForMiner("miner-hand-pickaxe", pickaxeSpriteName, true, CameraAligner.anchorType.center);

			//equipment
			{
				// Walks categories HELMET to RING (0..5), so minerEquipment needs at least six entries.
				for (EquipmentInventory.CATEGORIES itemCat = EquipmentInventory.CATEGORIES.HELMET; itemCat <= EquipmentInventory.CATEGORIES.RING; itemCat ++) {
					if (minerEquipment[(int)itemCat] != null) {
						string spriteName = EquipmentInventory.Instance.getSpriteNameForCategory(itemCat);
						bool hasItem = !string.IsNullOrEmpty(spriteName);
						if (hasItem) {
							string fullName = string.Format("miner/{0}/{1}", itemCat, spriteName);
							// Anchor topRight for the pickaxe, bottom for LANTERN and the categories after it,
							// center for the rest.
							DynamicTextuteMaker.instance.registerForMiner(string.Format("miner-equipment-{0}", itemCat), fullName, false,
								itemCat == EquipmentInventory.CATEGORIES.PICKAXE ? 
								CameraAligner.anchorType.topRight : 
								(itemCat >= EquipmentInventory.CATEGORIES.LANTERN) ? 
								CameraAligner.anchorType.bottom :
								CameraAligner.anchorType.center
							);
						}
						minerEquipment[(int)itemCat].SetActive(hasItem);
					}
				}
			}
			// Head sprite is picked by the character enum's numeric value, so headSprites must
			// follow the CharakterType order.
			DynamicTextuteMaker.instance.registerForMiner("miner-head", MinerEquipmentSetter.headSprites[(int)Settings.Instance.minerChoosen], true, CameraAligner.anchorType.center);

		}

		// Disabling the parts runs their OnDisable, which snaps each back to its base position and
		// rotation.
		for (int i = 0; i < animParts.Length; i++) {
			animParts[i].enabled = false;
		}
		// The backpack is index 1 of minerEquipment; the guard skips a missing or short array.
		if (minerEquipment != null && minerEquipment.Length > 1 && minerEquipment[1] != null) {
			minerEquipment[1].transform.localPosition = backPackPos;
		}
		
		digParticles.Stop();
		digParticlesDig.Stop();




		// Draws frame zero once so the rig shows the rest pose, then turns Update off until the
		// component is enabled again.
		if (started) {
			actualTime = 0f;
			updateDraw();
		}

		enabled = false;
	}

	/// <summary>
	/// Halts the loop and enables every part, whose OnEnable picks a random direction to fly out
	/// along.
	/// </summary>
	public void onMInerKilled() {
		this.setAlphaForHeatDrill(0f);
		this.enabled = false;
		digParticles.Stop();
		digParticlesDig.Stop();
		
		for (int i = 0; i < animParts.Length; i++) {
			animParts[i].enabled = true;
		}
		
		ParticlesPlayer.particlePlayer.playSound(crashSound, 1f);
	}
	public AudioClip crashSound;

	/// <summary>
	/// Sends each part back and counts those still active in the hierarchy; each counted part calls
	/// finishOne when it gets home.
	/// </summary>
	public void onMinerRestarted() {
		for (int i = 0; i < animParts.Length; i++) {
			if (animParts[i].moveBack(this)) {
				notFinished ++;
			}
		}
	}
	private int notFinished;
	
	/// <summary>
	/// The last returning part redraws the rest pose through resetDraw(false), leaving sprite
	/// registrations as they are.
	/// </summary>
	public void finishOne() {
		notFinished --;
		if (notFinished <= 0) {
			resetDraw(false);
		}
	}
	
	public void pause() {
		isPaused = true;
		digParticles.Stop();
	}
	public void unPause() {
		isPaused = false;
		digParticles.Play();
	}

	private float lastFract = 0f;
	/// <summary>
	/// Poses every animated part for the current loop fraction; called each frame by Update and
	/// once by resetDraw with time zero.
	/// </summary>
	void updateDraw() {
		float fract = actualTime / animTime;

		float lanternTarY = lanternCurve.GetYValue(fract);
		Vector3 lanternTar = new Vector3(0f, lanternTarY);
		lantern.localPosition = lanternBasePos + lanternTar;
		// The lantern tilts 60 degrees per unit of its vertical offset, and the holding hand moves
		// up and down with it.
		lantern.localRotation = Quaternion.Euler(0f, 0f, lanternTarY * 60f);
		lanternHand.localPosition = lanternHandBasePos + lanternTar;

		

		float headTarY = headCurve.GetYValue(fract);
		Vector3 headTar = new Vector3(0f, headTarY, 0f);
		head.localPosition = headBasePos + headTar;
		necklesTransform.localPosition = necklesBasePos + headTar;
		// Centered on 0.5: with necklesRotation 15, a curve value of 1 tilts 7.5 degrees and 0
		// tilts -7.5.
		necklesTransform.localRotation = Quaternion.Euler(0f, 0f, (necklescurve.Evaluate(fract) - 0.5f) * necklesRotation);
		
		float helmYval = helmCurve.GetYValue(fract);
		helm.localPosition = helmBasePos + new Vector3(0f, helmYval + helmDiffY, 0f);
		helm.localRotation = Quaternion.Euler(0f, 0f, helmYval * helmRotation);

		pickAxe.localRotation = Quaternion.Euler(0f, 0f, startRotation + pickAxeCurve.GetYValue(fract));

		// Fires the dig burst once per loop, on the frame fract first reaches 0.135. After a wrap
		// lastFract is near 1, so the burst waits until fract climbs past 0.135 again. It is
		// skipped while the pickaxe or its parent is hidden.
		if (fract >= 0.135f && lastFract < 0.135f && pickAxe.gameObject.activeSelf && pickAxeParent.activeSelf) {
			// x is the base x scaled by this object's localScale.z plus the parent's x position; y
			// and z stay as set in resetDraw.
			tmpVec.x = particleBasePosUse.x * cachedTransform.localScale.z + cachedParent.localPosition.x;
			particleTransform.localPosition = tmpVec;
			digParticlesDig.Play();
		}

		//robot & snake
		if (EnergyManagerWithBatteries.Instance.bitingRobot) {
			Vector3 tmpP = robotBasePos;
			tmpP.y += robotCurve.GetYValue(fract);
			robot.localPosition = tmpP;
		} 
		if (EnergyManagerWithBatteries.Instance.bitingSnake) {
			Vector3 tmpP = snakeBasePos;
			tmpP.y += robotCurve.GetYValue(fract);
			snake.localPosition = tmpP;
		}

		lastFract = fract;
	}

	public Vector3 smokeParticlesBasePos;
	public Vector3 smokeParticlesDrillPos;
	/// <summary>
	/// Places the dust emitter at the drill or base spot, raised and turned 180 degrees when
	/// digging upward, using the isUPUPUP value from the last resetDraw.
	/// </summary>
	public void setParticlesPosition(bool drill) {
		if (drill) {
			digParticles.transform.localPosition = smokeParticlesDrillPos + (isUPUPUP ? new Vector3(0f, 8.1f, 0f) : Vector3.zero);
		} else {
			digParticles.transform.localPosition = smokeParticlesBasePos + (isUPUPUP ? new Vector3(0f, 5.4f, 0f) : Vector3.zero);
		}
		if (isUPUPUP) {
			digParticles.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		} else  {
			digParticles.transform.localRotation = Quaternion.identity;
		}
		
	}

	// Update is called once per frame
	void Update () {
		if (isPaused) {
			return;
		}

		actualTime += Time.deltaTime;
		// Subtracting keeps the overshoot: with animTime 1, an actualTime of 1.03 becomes 0.03.
		// Each wrap also re-rolls helmet tilt and necklace amplitude.
		if (actualTime > animTime) {
			actualTime -= animTime;
			helmRotation = ((Random.value - 0.5f) * 60f);
			necklesRotation = Random.value * 10f + 10f;
		}

		updateDraw();
	}
}
