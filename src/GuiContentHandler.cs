/*
 * Base for components that supply the list of objects a view displays.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GuiContentHandler : MonoBehaviour
{
	public abstract List<object> GetContentToBeDisplayed();
}
