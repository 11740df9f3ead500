/*
 * Base for factories that make containable GUI instances. For each item, it reports a size and an
 * offset, which is zero by default.
 */
using UnityEngine;

public abstract class GuiInstantier : MonoBehaviour
{
	public abstract Vector2 getDimsForItem(object item);

	public virtual Vector3 getOffset(object item)
	{
		return Vector3.zero;
	}

	protected abstract IGuiContainable CreateContainableInstance();

	// A pooled instance showing item.
	public IGuiContainable CreateFor(object item)
	{
		IGuiContainable instance = CreateContainableInstance();
		instance.LoadFromContent(item);
		return instance;
	}
}
