using UnityEngine;

public class FunBehaviour : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	public virtual void InitialiseObject()
	{
	}

	public virtual void FreeResources()
	{
	}

	public virtual void ShowStarted()
	{
	}

	public virtual void HideStarted()
	{
	}

	// The cached one while it lives, else the one in the scene.
	protected static T FindOrCreate<T>(ref T cached) where T : Component
	{
		if (cached == null)
		{
			cached = FindOrCreate<T>();
		}
		return cached;
	}

	// The one in the scene, inactive ones too, else a new one on its own GameObject.
	protected static T FindOrCreate<T>() where T : Component
	{
		foreach (Object found in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			return (T)found;
		}
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
