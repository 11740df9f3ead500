// Stands in for NGUI's UIDragPanelContents: hands presses and drags on an item to its draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) changeDraggablePanel();
	}

	public void changeDraggablePanel()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIDraggablePanel found = t.GetComponent<UIDraggablePanel>();
			if (found != null)
			{
				draggablePanel = found;
				return;
			}
		}
	}

	void OnPress(bool pressed)
	{
		if (draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (draggablePanel != null) draggablePanel.Drag(delta);
	}
}
