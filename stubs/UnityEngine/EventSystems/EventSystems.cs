// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): the drag handler
// interfaces and the pointer data the scene's EventSystem (EventSystem.cs) hands them on a drag.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
	}
}

namespace UnityEngine.UI
{
	/// <summary>Only here so that the game's `using UnityEngine.UI;` lines find the namespace; no UI type of it is used.</summary>
	internal static class NamespaceMarker { }
}
