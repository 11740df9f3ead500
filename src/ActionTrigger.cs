using System;
using UnityEngine;

// Raises Triggered when the miner enters it.
public class ActionTrigger : MonoBehaviour
{
	public event Action Triggered;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Miner" && Triggered != null)
		{
			Triggered();
		}
	}
}
