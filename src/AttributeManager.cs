/*
 * Keeps one saved flag, whether a level-up reward still waits to be added, and refreshes the
 * equipped items' effects at the start of a run.
 */
using System;
using UnityEngine;

public class AttributeManager : InGameSerializedSingleton<AttributeManager>
{
	public bool LevelUpRewardToAdd;

	public override Type SerializeType
	{
		get { return typeof(bool); }
	}

	public override object SerializedObject
	{
		get { return LevelUpRewardToAdd; }
		// A null saved value reads as false.
		set { LevelUpRewardToAdd = value != null && (bool)value; }
	}

	public void saveImmediately()
	{
		Save();
	}

	// The equipped items' effects, taken afresh for the run.
	public void setMinerAttributesForStartGame()
	{
		EquipmentInventory.Instance.cacheItemsEffects();
	}
}
