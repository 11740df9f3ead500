using UnityEngine;

// An owned ingredient on the crafting screen's tables.
public class ExperimentInvetoryItem : GuiElementItemWithButton
{
}
