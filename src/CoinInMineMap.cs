/*
 * Pooled, animated coin on the mine map. setFor gives it an index and a random start frame, and
 * Update cycles through eight sprite frames. A click reports the index, flies the coin to a screen
 * target and then frees it back to the pool.
 */
using UnityEngine;
using System;

public class CoinInMineMap : PoolableObject {

	public UISprite mySpritre;
	public BoxCollider boxCollider;

	public string spriteNameFormated = "mince_{0:00}";
	private const int maxFrame = 8;
	private const float frameTime = 0.08f;
	private int myIndex;

	private float timer;
	private int useFrame;

	public Action<int> onClick;

	protected override void Awake()
	{
		base.Awake ();
		UIEventListener.Get(gameObject).onClick+=clicked;
	}


	private TweenPositionGlobal tp;
	private void clicked(GameObject go)
	{
		if(onClick != null)
		{
			onClick(myIndex);
		}
		boxCollider.enabled=false;
		gameObject.SetActive(false);
		// The coin moves under the front panel and its local z is zeroed before it tweens toward
		// targets[1], keeping its own world z.
		transform.parent = ScreenGuiContainer.Instance.frontPanel;
		gameObject.SetActive(true);
		Vector3 localPos = transform.localPosition;
		localPos.z= 0;
		transform.localPosition = localPos;

		Vector3 target = ScreenGuiContainer.Instance.targets[1].position;
		target.z = transform.position.z;
		tp = TweenPositionGlobal.Begin(gameObject, 0.5f, target, 0);
		tp.onFinished+=(tw)=>{MarkAsPoolFree();};
	}

	public void setFor(int index)
	{
		if(tp != null)
		{
			tp.enabled = false;
		}
		myIndex = index;
		// The timer starts between one and two frame times, so the first updateSprite call always
		// advances at least one frame.
		timer = UnityEngine.Random.Range(0, frameTime)+frameTime;
		useFrame = UnityEngine.Random.Range(0, maxFrame);
		updateSprite();
		boxCollider.enabled = true;
	}

	private void updateSprite()
	{
		int frame = useFrame;
		// One frame is advanced for each elapsed frameTime, wrapping over 0..7; names use frame+1,
		// so frame 7 gives mince_08.
		while(timer >= frameTime)
		{
			timer-=frameTime;
			frame=(frame+1)%maxFrame;
		}
		if(frame != useFrame)
		{
			mySpritre.spriteName = string.Format(spriteNameFormated, frame+1);
			useFrame = frame;
		}
	}
	
	void Update()
	{
		timer+=Time.deltaTime;
		updateSprite();

	}
}
