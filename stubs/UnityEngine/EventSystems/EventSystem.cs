// Stand-in for the Unity engine's event system (UnityEngine.EventSystems.EventSystem, with its
// mouse input module and physics raycaster): a scene's EventSystem object turns the mouse into drag
// events. On a press it picks the object under the pointer (Physics.Raycast) and the nearest drag
// handler on it or its parents; when the held pointer moves, that object gets OnBeginDrag once and
// OnDrag, and on release OnEndDrag, each with the pointer's data. One per-frame check does it.
using System;
using System.Linq;
using System.Threading;
using StandIn;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static bool hooked;
		static EventSystem current;
		static GameObject dragObject;
		static bool dragging;
		static Vector2 pressPosition;
		static Vector2 lastPosition;
		static int beginFrame;
		static DateTime beginTime;

		static EventSystem()
		{
			Engine.OnReset(() => { hooked = false; current = null; dragObject = null; dragging = false; });
		}

		void Awake()
		{
			if (hooked) return;
			hooked = true;
			Engine.EarlyUpdate += CheckInput;
		}

		void OnEnable() { current = this; }

		void OnDisable()
		{
			if (current == this) current = null;
		}

		/// <summary>The hit object or its nearest parent with an active drag handler, or null.</summary>
		static GameObject DragHandlerUnderPointer(Vector2 p)
		{
			RaycastHit hit;
			if (!Physics.Raycast(new Ray(new Vector3(p.x, p.y, 0f), Vector3.forward), out hit, float.MaxValue)) return null;
			for (Transform t = hit.collider.transform; t != null; t = t.parent)
				if (Handlers<IDragHandler>(t.gameObject).Any()) return t.gameObject;
			return null;
		}

		static T[] Handlers<T>(GameObject go) where T : class
		{
			return go.GetComponents<MonoBehaviour>().Where(c => c is T && c.isActiveAndEnabled).Cast<T>().ToArray();
		}

		static void Send<T>(Action<T> call) where T : class
		{
			if (dragObject == null) return;
			foreach (T handler in Handlers<T>(dragObject))
			{
				try { call(handler); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static PointerEventData Data(Vector2 p)
		{
			return new PointerEventData { position = p, pressPosition = pressPosition };
		}

		/// <summary>Without an active EventSystem in the scene no event is sent.</summary>
		static void CheckInput()
		{
			if (current == null)
			{
				dragObject = null;
				dragging = false;
				return;
			}
			Vector2 p = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				dragObject = DragHandlerUnderPointer(p);
				dragging = false;
				pressPosition = p;
				lastPosition = p;
			}
			if (dragObject != null && Input.GetMouseButton(0) && p != lastPosition)
			{
				if (!dragging)
				{
					dragging = true;
					Send<IBeginDragHandler>(h => h.OnBeginDrag(Data(p)));
					beginFrame = Engine.FrameCount;
					beginTime = DateTime.UtcNow;
				}
				Send<IDragHandler>(h => h.OnDrag(Data(p)));
				lastPosition = p;
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (dragging)
				{
					// A finger takes as long as the frames it spans; the game may time a drag with the
					// clock (DateTime), so a drag played faster than that is held to that length.
					TimeSpan span = TimeSpan.FromSeconds((Engine.FrameCount - beginFrame) * Engine.FrameTime);
					TimeSpan left = span - (DateTime.UtcNow - beginTime);
					if (left > TimeSpan.Zero) Thread.Sleep(left + TimeSpan.FromMilliseconds(1));
					Send<IEndDragHandler>(h => h.OnEndDrag(Data(p)));
				}
				dragObject = null;
				dragging = false;
			}
		}
	}
}
