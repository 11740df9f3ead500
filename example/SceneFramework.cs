using UnityEngine;

public static partial class Scene
{
	public static void BuildFramework()
	{
	}
}
