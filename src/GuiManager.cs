/*
 * Holds the GUI layer number and a registry of open dialogs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager : FunSingleton<GuiManager>
{
	public int GUILayer = 5;

	public DialogManager dialogManager = new DialogManager();

	// Keeps the open dialogs, the latest last.
	public class DialogManager
	{
		public List<IDialog> openDialogs = new List<IDialog>();

		public void RegisterOpen(IDialog dialog)
		{
			// Removing first keeps each dialog in the list only once and moves a reopened dialog
			// to the end.
			openDialogs.Remove(dialog);
			openDialogs.Add(dialog);
		}

		public void RegisterHide(IDialog dialog)
		{
			openDialogs.Remove(dialog);
		}
	}
}
