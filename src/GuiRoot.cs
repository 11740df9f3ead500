/*
 * A Gui with no members of its own, used as a root type.
 */
using UnityEngine;

public class GuiRoot : Gui
{
}
