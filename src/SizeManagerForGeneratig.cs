/*
 * Holds one public scale value, 1 unless it is changed.
 */
using UnityEngine;

public class SizeManagerForGeneratig : FunSingleton<SizeManagerForGeneratig>
{
	public float myScale = 1f;
}
