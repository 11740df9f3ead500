using UnityEngine;

// The experiment slots of the crafting screen; a tap on a slot in use opens its detail.
public class CraftingSlots : FunBehaviour
{
	public CraftingSlot[] Slots;
	public ExperimentSwitchingContainer SwitchingContainer;
	public int selected = -1;

	public override void InitialiseObject()
	{
		base.InitialiseObject();
		for (int i = 0; i < Slots.Length; i++)
		{
			Slots[i].index = i;
			Slots[i].owner = this;
			UIEventListener.Get(Slots[i].gameObject).onClick = Slots[i].clicked;
		}
	}

	public void startShow()
	{
		foreach (CraftingSlot slot in Slots)
		{
			slot.UpdateSlot();
		}
	}

	// -1 selects none.
	public void reselect(int index)
	{
		selected = index;
		for (int i = 0; i < Slots.Length; i++)
		{
			Slots[i].selectedMark.SetActive(i == index);
		}
	}
}
