/*
 * Lets dialogs be handled through their Unity transform and GameObject.
 */
using UnityEngine;

public interface IDialog
{
	Transform transform { get; }
	GameObject gameObject { get; }
}
