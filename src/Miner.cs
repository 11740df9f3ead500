using UnityEngine;

// The miner in a run: digs down (up when isUpUpUp) at CurrentDestinationSpeed, poses its animator,
// clone, mouth and status icons, and takes or meets what it touches (trigger messages).
public class Miner : FunSingleton<Miner>
{
	public Transform MinerTransform;
	public Transform mainHeadTransform;
	public Transform snapRoot;
	public GameObject DrillGraphics;
	public MinerStateDisplayer stateDisplayer;
	public UILabel energyLabel;
	public MinerMouthInGame mouth;
	public MinerCopy minerCopy;

	public bool isUpUpUp;
	public bool IsAlive = true;
	public bool realDrilling;
	public bool isSpeedup;
	public bool isSlowdown;
	public bool isPerfectDrill;
	public bool slugSpeedup;
	public float baseSpeed;

	private bool catchedByRoot;
	private float labelTime;

	public float CurrentDestinationSpeed
	{
		get
		{
			if (!IsAlive || catchedByRoot)
			{
				return 0f;
			}
			float speed = baseSpeed;
			if (isSpeedup)
			{
				speed *= 2f;
			}
			if (isSlowdown || slugSpeedup)
			{
				speed *= 0.5f;
			}
			return speed;
		}
	}

	public bool IsMinerMoving
	{
		get { return CurrentDestinationSpeed > 0f; }
	}

	// False when the miner is already held or dead.
	public bool catchByRoot(int col)
	{
		if (catchedByRoot || !IsAlive)
		{
			return false;
		}
		catchedByRoot = true;
		stateDisplayer.startControl();
		return true;
	}

	public void uncatchByRoot()
	{
		catchedByRoot = false;
		stateDisplayer.stopControl();
	}

	void Start()
	{
		stateDisplayer.reset();
		mouth.resetShow();
		MinerAnimator.minerAnimator.resetDraw(true);
		MinerAnimator.minerAnimator.enabled = true;
		minerCopy.preset();
		minerCopy.gameObject.SetActive(true);
	}

	public void die()
	{
		IsAlive = false;
		MinerAnimator.minerAnimator.onMInerKilled();
		mouth.lockInState(MinerMouthInGame.MouthState.bad);
	}

	// Shows the energy change in a label beside the miner for a second.
	public void onEnemyCollision(int energyChange, Vector3 labelOffset)
	{
		energyLabel.text = energyChange.ToString();
		energyLabel.cachedTransform.position = transform.position + labelOffset;
		energyLabel.gameObject.SetActive(true);
		labelTime = 1f;
		mouth.updateMouth(MinerMouthInGame.MouthState.bad, 1f);
	}

	void Update()
	{
		if (labelTime > 0f)
		{
			labelTime -= Time.deltaTime;
			if (labelTime <= 0f)
			{
				energyLabel.gameObject.SetActive(false);
			}
		}
		transform.position += (isUpUpUp ? Vector3.up : Vector3.down) * CurrentDestinationSpeed * Time.deltaTime;
	}

	// Slime sets slugSpeedup in each physics step it touches the miner, after this.
	void FixedUpdate()
	{
		slugSpeedup = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Enemy owner = other.GetComponentInParent<Enemy>();
		TakeableObject item = other.GetComponent<TakeableObject>();
		if (owner != null && owner.subcollider == other)
		{
			owner.someSubcollide();
		}
		else if (item != null)
		{
			Enemy enemy = item as Enemy;
			if (enemy != null)
			{
				enemy.HasCollidedSinceInstatiation = true;
			}
			item.OnMinerCollision();
			if (enemy == null)
			{
				mouth.updateMouth(MinerMouthInGame.MouthState.good, 1f);
			}
		}
	}
}
