using UnityEngine;

// Sets up the special mine icons of the map and scrolls the map to a mine.
public class MinemapSetter : MonoBehaviour
{
	static MinemapSetter current;

	public Transform scrollRoot;
	public EventMineIco freeSpinIco;
	public EventMineIco[] mineIcos;

	bool changed = true;

	void Awake()
	{
		current = this;
	}

	void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
	}

	// Something the icons show may have changed (free spins, locks, dimension): they reload next frame.
	public static void anyPotentialChange()
	{
		if (current != null)
		{
			current.changed = true;
		}
	}

	// New content for the map (a downloaded bundle): the same reload.
	public static void scrollChanged()
	{
		anyPotentialChange();
	}

	void Update()
	{
		if (!changed)
		{
			return;
		}
		changed = false;
		bool free = InGameSerializedSingleton<spinnMachine>.Instance.isFreeSpinn;
		freeSpinIco.gameObject.SetActive(free);
		if (free)
		{
			freeSpinIco.loadFromData(null, this);
			freeSpinIco.checkParticles();
		}
		for (int i = 0; i < mineIcos.Length; i++)
		{
			mineIcos[i].loadFromData(mineIcos[i].myMine, this);
			mineIcos[i].checkParticles();
		}
	}

	// Centres the map on the mine's icon.
	public void alignToMine(DataForMine mine, bool animate)
	{
		for (int i = 0; i < mineIcos.Length; i++)
		{
			if (mineIcos[i].myMine == mine)
			{
				Vector3 pos = scrollRoot.localPosition;
				pos.y = -mineIcos[i].transform.localPosition.y;
				if (animate)
				{
					SpringPanel.Begin(scrollRoot.gameObject, pos, 8f);
				}
				else
				{
					scrollRoot.localPosition = pos;
				}
			}
		}
	}
}
