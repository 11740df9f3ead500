/*
 * Gives each saved subclass one shared instance, found or created on first access.
 */
using UnityEngine;

public class InGameSerializedSingleton<T> : InGameSerializedObject where T : Component
{
	private static T instance;

	public static T Instance
	{
		get { return FindOrCreate(ref instance); }
	}
}
