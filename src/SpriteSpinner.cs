using System;
using UnityEngine;

// One reel of the slot machine: cells roll by at the given speed for the given time, then the
// reel stops with its item in the top cell and reports it with its index.
public class SpriteSpinner : MonoBehaviour
{
	public int id;
	public SpinnerItem[] cells;
	public float cellHeight = 120;
	public GlowBlicker glow;
	public ParticleSystem blickParticles;

	public Action<SpinnerItem.SpinnerItemData, int> rotateStop;

	private bool spinning;
	private float speed;
	private float timeLeft;
	private float rolled;
	private SpinnerItem.SpinnerItemData result;
	private SpinnerItem.SpinnerItemData[] shown;

	public void startSpinn(float speed, float time, SpinnerItem.SpinnerItemData itemToSet)
	{
		this.speed = speed;
		timeLeft = time;
		rolled = 0;
		result = itemToSet != null ? itemToSet : SpinnerItem.getRandomItem(null, 1);
		if (shown == null)
		{
			shown = new SpinnerItem.SpinnerItemData[cells.Length];
		}
		spinning = true;
		stopBlick();
	}

	public void setTopSpinner(SpinnerItem.SpinnerItemData item)
	{
		if (shown == null)
		{
			shown = new SpinnerItem.SpinnerItemData[cells.Length];
		}
		shown[0] = item;
		cells[0].setItem(item);
	}

	private void roll()
	{
		for (int i = cells.Length - 1; i > 0; i--)
		{
			shown[i] = shown[i - 1];
			if (shown[i] != null) cells[i].setItem(shown[i]);
		}
		setTopSpinner(SpinnerItem.getRandomItem(shown[0], 1));
	}

	void Update()
	{
		if (!spinning)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		rolled += speed * Time.deltaTime;
		for (; rolled >= cellHeight; rolled -= cellHeight)
		{
			roll();
		}
		if (timeLeft <= 0)
		{
			spinning = false;
			setTopSpinner(result);
			rotateStop(result, id);
		}
	}

	public void startBlick(bool particles)
	{
		glow.startBlick();
		if (particles)
		{
			blickParticles.Play();
		}
	}

	public void stopBlick()
	{
		glow.stopBlick();
	}
}
