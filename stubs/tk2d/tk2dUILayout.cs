// Stand-in for 2D Toolkit (tk2d): UI layouts. A layout is a box (bMin..bMax, local units); a
// container sizer holds layouts as children and lines them up one after another, left to right or
// top to bottom, and reports its new content size to a scrollable area.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUILayout : MonoBehaviour
{
	[SerializeField] internal Vector3 bMin = new Vector3(0f, -1f, 0f);
	[SerializeField] internal Vector3 bMax = new Vector3(1f, 0f, 0f);

	/// <summary>The items in order (kept per object: a copy starts with none).</summary>
	public readonly List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

	public int ItemCount { get { return layoutItems.Count; } }
}

/// <summary>A layout's place in a container; the sizer never stretches its items, so every item
/// keeps its layout's own size.</summary>
public class tk2dUILayoutItem
{
	internal tk2dUILayout layout;

	public static tk2dUILayoutItem FixedSizeLayoutItem()
	{
		return new tk2dUILayoutItem();
	}
}

public abstract class tk2dUILayoutContainer : tk2dUILayout
{
	// Kept per object: a copy of the container starts with no listeners.
	readonly List<Action> changeHandlers = new List<Action>();

	/// <summary>Raised after the items were laid out again.</summary>
	internal event Action OnChangeContent
	{
		add { changeHandlers.Add(value); }
		remove { changeHandlers.Remove(value); }
	}

	internal Vector2 innerSize = Vector2.zero;

	/// <summary>Parents the layout's object under this container, adds the item last and lays out.</summary>
	public void AddLayout(tk2dUILayout layout, tk2dUILayoutItem item)
	{
		AddLayoutAtIndex(layout, item, layoutItems.Count);
	}

	public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		item.layout = layout;
		layoutItems.Insert(index, item);
		layout.transform.parent = transform;
		Refresh();
	}

	internal Vector2 GetInnerSize() { return innerSize; }

	internal void Refresh()
	{
		DoChildLayout();
		foreach (Action changed in changeHandlers.ToArray()) changed();
	}

	internal abstract void DoChildLayout();
}

public class tk2dUILayoutContainerSizer : tk2dUILayoutContainer
{
	[SerializeField] internal bool horizontal;
	[SerializeField] internal float spacing;
	[SerializeField] internal Vector2 margin = Vector2.zero;

	/// <summary>Each item's box starts where the one before ended (plus spacing): rightwards from
	/// margin.x, or downwards from -margin.y; across, every box starts at the margin (its top at
	/// -margin.y, or its left at margin.x). Items whose object is gone are skipped.</summary>
	internal override void DoChildLayout()
	{
		float cursor = horizontal ? margin.x : -margin.y;
		float across = 0f;
		int placed = 0;
		foreach (tk2dUILayoutItem item in layoutItems)
		{
			if (item.layout == null) continue;
			if (placed++ > 0) cursor += horizontal ? spacing : -spacing;
			Transform t = item.layout.transform;
			Vector3 size = item.layout.bMax - item.layout.bMin;
			Vector3 p = t.localPosition;
			if (horizontal)
			{
				t.localPosition = new Vector3(cursor - item.layout.bMin.x, -margin.y - item.layout.bMax.y, p.z);
				cursor += size.x;
				across = Mathf.Max(across, size.y);
			}
			else
			{
				t.localPosition = new Vector3(margin.x - item.layout.bMin.x, cursor - item.layout.bMax.y, p.z);
				cursor -= size.y;
				across = Mathf.Max(across, size.x);
			}
		}
		innerSize = horizontal ? new Vector2(cursor + margin.x, across) : new Vector2(across, -cursor + margin.y);
	}
}
