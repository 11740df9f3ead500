/*
 * Shows one experiment slot's result sprite and remaining time each frame, read from
 * ExperimentProgressManager by index. A tap on a slot in use opens that experiment's detail tab
 * and marks the slot selected.
 */
using System;
using UnityEngine;

// One experiment slot: what it makes and the time left.
public class CraftingSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel timeLabel;
	public GameObject selectedMark;
	public string emptySpriteName = "slot-empty";
	public string unknownSpriteName = "unknown";
	[HideInInspector]
	public int index;
	[HideInInspector]
	public CraftingSlots owner;

	public bool canClick
	{
		// True only while the manager reports this slot's index in use.
		get { return InGameSerializedSingleton<ExperimentProgressManager>.Instance.inUse(index); }
	}

	public void clicked(GameObject go)
	{
		if (!canClick)
		{
			return;
		}
		ExperimentProgressManager.ExperimentData exData = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getExperimentData(index);
		ExperimentSwitchingContainer container = owner.SwitchingContainer;
		// Tabs 0 and 1 are the general screen and recipes; slot n is tab n + 2.
		container.tabs.switchToNum(index + 2);
		container.SwitchToGui(container.ExperimentDetail, exData.recipeName, index, exData.equipmentResult);
		// The owner moves the selection mark to this slot alone.
		owner.reselect(index);
	}

	void Update()
	{
		UpdateSlot();
	}

	public void UpdateSlot()
	{
		ExperimentProgressManager.ExperimentData exData = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getExperimentData(index);
		if (exData == null)
		{
			icon.spriteName = emptySpriteName;
			timeLabel.text = string.Empty;
			return;
		}
		// A slot whose result is not yet known shows the unknown sprite.
		icon.spriteName = exData.equipmentResult != null ? exData.equipmentResult.getItem().SpriteName : unknownSpriteName;
		// Once the end time is past, the label shows the done text; before that it shows the time
		// remaining.
		timeLabel.text = exData.endTime <= DateTime.Now ? Language.Get("experiment_done") : UILabelTime.getFormatedTimeString(exData.endTime - DateTime.Now, false);
	}
}
