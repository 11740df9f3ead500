using UnityEngine;
using System.Collections.Generic;

// Lays the content of contentHandler out top down, each item under the one before (sizes and
// offsets from instantier), and keeps pooled instances only for the items inside the panel's clip
// range (all of them without a panel). Its origin is the top of the first item.
public class UITableWithPooledContent : Gui
{
	public GuiContentHandler contentHandler;
	public GuiInstantier instantier;
	public UIPanel panel;

	private List<object> content = new List<object>();
	private List<Vector3> positions = new List<Vector3>();
	private List<Vector2> sizes = new List<Vector2>();
	private float totalHeight;
	private Dictionary<int, IGuiContainable> displayed = new Dictionary<int, IGuiContainable>();
	private float checkedClipY;

	public override void ShowStarted()
	{
		base.ShowStarted();
		content = contentHandler.GetContentToBeDisplayed();
		positions.Clear();
		sizes.Clear();
		float y = 0;
		foreach (object item in content)
		{
			Vector2 size = instantier.getDimsForItem(item);
			positions.Add(new Vector3(0, -(y + size.y / 2), 0) + instantier.getOffset(item));
			sizes.Add(size);
			y += size.y;
		}
		totalHeight = y;
		checkDisplayed(true);
	}

	// The top of the table in the panel's space.
	private float OriginY
	{
		get { return panel.cachedTransform.InverseTransformPoint(transform.position).y; }
	}

	private bool IsVisible(int index)
	{
		if (panel == null)
		{
			return true;
		}
		Vector4 clip = panel.clipRange;
		float center = OriginY + positions[index].y;
		return center - sizes[index].y / 2 < clip.y + clip.w / 2 && center + sizes[index].y / 2 > clip.y - clip.w / 2;
	}

	// Returns the items that left the clip range to the pool and places the ones that came in;
	// forced, the ones that stay are loaded and placed again too.
	public void checkDisplayed(bool force)
	{
		if (panel != null)
		{
			checkedClipY = panel.clipRange.y;
		}
		foreach (int index in new List<int>(displayed.Keys))
		{
			if (index >= content.Count || !IsVisible(index))
			{
				displayed[index].returnToPool();
				displayed.Remove(index);
			}
		}
		for (int i = 0; i < content.Count; i++)
		{
			if (!IsVisible(i))
			{
				continue;
			}
			IGuiContainable item;
			if (!displayed.TryGetValue(i, out item))
			{
				item = instantier.CreateFor(content[i]);
				displayed[i] = item;
			}
			else if (force)
			{
				item.LoadFromContent(content[i]);
			}
			else
			{
				continue;
			}
			Transform t = ((Component)item).transform;
			t.parent = transform;
			t.localPosition = positions[i];
			item.setRolledUp();
		}
	}

	// Scrolls the panel so the item's top meets the clip's top, as far as the content reaches;
	// with spring, the panel springs there with that strength.
	public void alignToIndex(int index, bool spring, float strength)
	{
		float originY = OriginY;
		Vector4 clip = panel.clipRange;
		float clipTop = clip.y + clip.w / 2;
		float itemTop = originY + positions[index].y + sizes[index].y / 2;
		float minMove = clipTop - originY;
		float maxMove = Mathf.Max(minMove, clip.y - clip.w / 2 - (originY - totalHeight));
		float move = Mathf.Min(Mathf.Max(clipTop - itemTop, minMove), maxMove);
		Vector3 target = panel.cachedTransform.localPosition + new Vector3(0, move, 0);
		if (spring)
		{
			SpringPanel.Begin(panel.gameObject, target, strength);
			return;
		}
		panel.cachedTransform.localPosition = target;
		clip.y -= move;
		panel.clipRange = clip;
		checkDisplayed(false);
	}

	// Follows the panel while it is dragged or springs.
	void LateUpdate()
	{
		if (panel != null && Mathf.Abs(panel.clipRange.y - checkedClipY) > 1f)
		{
			checkDisplayed(false);
		}
	}
}
