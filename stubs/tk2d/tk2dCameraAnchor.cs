// Stand-in for 2D Toolkit (tk2d): the camera anchor, which keeps its object at a point of the screen
// (an anchor point plus an offset in pixels) as the camera shows it.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	enum Anchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight,
	}

	[SerializeField] Anchor anchor = Anchor.MiddleCenter;
	[SerializeField] Vector2 offset = Vector2.zero;
	[SerializeField] Camera _anchorCamera;

	public Camera AnchorCamera
	{
		get { return _anchorCamera; }
		set { _anchorCamera = value; UpdateAnchor(); }
	}

	public Vector2 AnchorOffsetPixels
	{
		get { return offset; }
		set { offset = value; UpdateAnchor(); }
	}

	void Start()
	{
		UpdateAnchor();
	}

	/// <summary>Places the object at the anchor point of the camera's view plus the offset; without a
	/// camera it stays where it is.</summary>
	void UpdateAnchor()
	{
		if (_anchorCamera == null) return;
		int i = (int)anchor;
		Vector3 viewport = new Vector3((i % 3) * 0.5f, 1f - (i / 3) * 0.5f, 0f);
		Vector3 p = _anchorCamera.ViewportToWorldPoint(viewport);
		transform.position = new Vector3(p.x + offset.x, p.y + offset.y, transform.position.z);
	}
}
