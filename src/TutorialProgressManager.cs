/*
 * Keeps the crafting tutorial's progress as one enum value, which is itself the object the
 * serializing base class saves and loads.
 */
using System;
using UnityEngine;

public class TutorialProgressManager : InGameSerializedSingleton<TutorialProgressManager>
{
	public enum CraftingTutorialState
	{
		notStarted,
		alreadyStarted,
		finished
	}

	public CraftingTutorialState craftTutorialState;

	public override Type SerializeType
	{
		get { return typeof(CraftingTutorialState); }
	}

	public override object SerializedObject
	{
		get { return craftTutorialState; }
		// Null gives notStarted; any other value must be a CraftingTutorialState, or the cast
		// throws.
		set { craftTutorialState = value == null ? CraftingTutorialState.notStarted : (CraftingTutorialState)value; }
	}

	// The slot machine opens once the crafting tutorial is done.
	public bool isSlotmachineAllowed
	{
		get { return craftTutorialState == CraftingTutorialState.finished; }
	}
}
