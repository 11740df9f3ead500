/*
 * The contract for pooled elements: load content, return to the pool, roll up.
 */
using UnityEngine;

public interface IGuiContainable
{
	void LoadFromContent(object content);
	void returnToPool();
	void setRolledUp();
}
