// Stand-in for 2D Toolkit (tk2d): UI buttons. A tk2dUIItem is clicked when the mouse goes down and
// then up over its BoxCollider; it then sends SendMessageOnClickMethodName (with itself as the
// argument) to sendMessageTarget. One per-frame check, like tk2d's UI manager, does the picking.
using StandIn;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	static bool hooked;
	static tk2dUIItem pressed;

	static tk2dUIItem()
	{
		Engine.OnReset(() => { hooked = false; pressed = null; });
	}

	void Awake()
	{
		if (hooked) return;
		hooked = true;
		Engine.EarlyUpdate += CheckInput;
	}

	void Click()
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The active, enabled item whose collider is nearest under the pointer, or null.</summary>
	static tk2dUIItem ItemUnderPointer()
	{
		Vector3 p = Input.mousePosition;
		RaycastHit hit;
		if (!Physics.Raycast(new Ray(new Vector3(p.x, p.y, 0f), Vector3.forward), out hit, float.MaxValue)) return null;
		tk2dUIItem item = hit.collider.GetComponent<tk2dUIItem>();
		return item != null && item.isActiveAndEnabled ? item : null;
	}

	static void CheckInput()
	{
		if (Input.GetMouseButtonDown(0)) pressed = ItemUnderPointer();
		if (Input.GetMouseButtonUp(0))
		{
			tk2dUIItem item = pressed;
			pressed = null;
			if (item != null && item == ItemUnderPointer()) item.Click();
		}
	}
}

/// <summary>The base of the controls that work with a tk2dUIItem on the same object.</summary>
public abstract class tk2dUIBaseItemControl : MonoBehaviour
{
}

/// <summary>Scales its button while it is held, a look the device does not draw; the game only
/// switches it on and off.</summary>
public class tk2dUITweenItem : tk2dUIBaseItemControl
{
}
