using UnityEngine;
using System.Collections.Generic;

// A piece of the menus: Show runs ShowStarted on itself and on every FunBehaviour shown with it,
// activates it, then ShowFinished; Hide (of a Gui not already off) runs HideStarted on them, then deactivates it.
public class Gui : PoolableObject
{
	[System.Serializable]
	public class GuiArea
	{
		public Vector2 Size;
	}

	public GuiArea Area = new GuiArea();

	// The ones already started in the running Show, so a Gui shown from inside another's Show starts once.
	private static HashSet<FunBehaviour> starting;

	public bool IsShowed
	{
		get { return gameObject.activeInHierarchy; }
	}

	public virtual void Show()
	{
		bool outer = starting == null;
		if (outer)
		{
			starting = new HashSet<FunBehaviour>();
		}
		try
		{
			foreach (FunBehaviour behaviour in GetComponentsInChildren<FunBehaviour>(true))
			{
				if (ShownWithMe(behaviour) && starting.Add(behaviour))
				{
					behaviour.ShowStarted();
				}
			}
		}
		finally
		{
			if (outer)
			{
				starting = null;
			}
		}
		gameObject.SetActive(true);
		ShowFinished();
	}

	public virtual void Hide()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		foreach (FunBehaviour behaviour in GetComponentsInChildren<FunBehaviour>(true))
		{
			if (ShownWithMe(behaviour))
			{
				behaviour.HideStarted();
			}
		}
		gameObject.SetActive(false);
	}

	// True when nothing between the behaviour and this Gui is switched off.
	private bool ShownWithMe(Component c)
	{
		for (Transform t = c.transform; t != transform; t = t.parent)
		{
			if (!t.gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	public virtual void ShowFinished()
	{
	}

	public virtual void LoadParameters(params object[] Parameters)
	{
	}

	public virtual void UpdateContent()
	{
	}
}
