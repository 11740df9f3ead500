using UnityEngine;

public interface IGuiContainable
{
	object GetContent();
	void LoadFromContent(object content);
	Vector2 getMySize();
	void returnToPool();
	void setRolledUp();
}
