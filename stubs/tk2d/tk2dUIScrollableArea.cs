// Stand-in for 2D Toolkit (tk2d): the scrollable area. It keeps its content and visible lengths and
// its scroll value (0..1), and moves the content object to match; its content length follows the
// layout container's size when the container lays out again.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	internal enum Axes { XAxis, YAxis }

	[SerializeField] internal Axes scrollAxes = Axes.YAxis;
	[SerializeField] internal GameObject contentContainer;
	[SerializeField] tk2dUILayoutContainer contentLayoutContainer;
	[SerializeField] float contentLength = 1f;
	[SerializeField] float visibleAreaLength = 1f;
	[SerializeField] float percent;

	/// <summary>A scroll area whose scene file gave it no content gets a blank "Content" child
	/// holding a "Sizer" laid out along the scroll axis, as the engine fills game fields.</summary>
	public tk2dUILayoutContainer ContentLayoutContainer
	{
		get
		{
			if (contentLayoutContainer == null)
			{
				if (contentContainer == null)
				{
					contentContainer = new GameObject("Content");
					contentContainer.transform.SetParent(transform, false);
				}
				tk2dUILayoutContainer[] found = contentContainer.GetComponentsInChildren<tk2dUILayoutContainer>(true);
				if (found.Length > 0) contentLayoutContainer = found[0];
				else
				{
					Debug.LogWarning("tk2dUIScrollableArea " + name + ": no content layout container set; a blank one is used");
					GameObject sizer = new GameObject("Sizer");
					sizer.transform.SetParent(contentContainer.transform, false);
					tk2dUILayoutContainerSizer added = sizer.AddComponent<tk2dUILayoutContainerSizer>();
					added.horizontal = scrollAxes == Axes.XAxis;
					contentLayoutContainer = added;
				}
				if (isActiveAndEnabled) Listen();
			}
			return contentLayoutContainer;
		}
		set
		{
			StopListening();
			contentLayoutContainer = value;
			if (isActiveAndEnabled) Listen();
		}
	}

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; PlaceContent(); }
	}

	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
		set { visibleAreaLength = value; PlaceContent(); }
	}

	public float Value
	{
		get { return Mathf.Clamp01(percent); }
		set { percent = Mathf.Clamp01(value); PlaceContent(); }
	}

	void OnEnable() { Listen(); }
	void OnDisable() { StopListening(); }

	void Listen()
	{
		if (contentLayoutContainer == null) return;
		contentLayoutContainer.OnChangeContent -= ContentLayoutChanged;
		contentLayoutContainer.OnChangeContent += ContentLayoutChanged;
	}

	void StopListening()
	{
		if (!ReferenceEquals(contentLayoutContainer, null)) contentLayoutContainer.OnChangeContent -= ContentLayoutChanged;
	}

	void ContentLayoutChanged()
	{
		Vector2 size = contentLayoutContainer.GetInnerSize();
		ContentLength = scrollAxes == Axes.YAxis ? size.y : size.x;
	}

	/// <summary>The content is scrolled by Value times the part that does not fit: up for a
	/// vertical area, left for a horizontal one.</summary>
	void PlaceContent()
	{
		if (contentContainer == null) return;
		float offset = Value * Mathf.Max(0f, contentLength - visibleAreaLength);
		Vector3 p = contentContainer.transform.localPosition;
		contentContainer.transform.localPosition = scrollAxes == Axes.YAxis ? new Vector3(p.x, offset, p.z) : new Vector3(-offset, p.y, p.z);
	}

	/// <summary>The extent of the layouts under the content object along the scroll axis, from the
	/// content's origin; when there is nothing to measure, 0.9 of the visible length, as tk2d does.</summary>
	public float MeasureContentLength()
	{
		if (contentContainer == null) return visibleAreaLength * 0.9f;
		Transform content = contentContainer.transform;
		float min = 0f, max = 0f;
		bool found = false;
		foreach (tk2dUILayout layout in contentContainer.GetComponentsInChildren<tk2dUILayout>())
		{
			if (layout is tk2dUILayoutContainer) continue;
			Transform t = layout.transform;
			foreach (Vector3 corner in new[] { layout.bMin, layout.bMax })
			{
				Vector3 p = content.InverseTransformPoint(t.TransformPoint(corner));
				float v = scrollAxes == Axes.YAxis ? p.y : p.x;
				min = Mathf.Min(min, v);
				max = Mathf.Max(max, v);
				found = true;
			}
		}
		if (!found)
		{
			Debug.LogError("Unable to measure content length");
			return visibleAreaLength * 0.9f;
		}
		return max - min;
	}
}
