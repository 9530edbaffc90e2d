// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects with their
// components and transform hierarchy, activation with OnEnable/OnDisable, deferred Destroy, and
// Instantiate that clones a whole hierarchy and remaps the references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		string mName = "";

		internal bool destroyed;
		internal bool destroyQueued;

		public virtual string name
		{
			get { return mName; }
			set { mName = value ?? ""; }
		}

		public int GetInstanceID() { return id; }

		internal bool IsAlive { get { return !destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame: the object then compares equal to null.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyQueued) return;
			obj.destroyQueued = true;
			Engine.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllActiveObjects())
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Cloner.Clone(source);
			clone.name = source.name + "(Clone)";
			Engine.AddRoot(clone);
			Engine.Activate(clone);
			if (original is GameObject) return clone;
			return clone.components[source.components.IndexOf((Component)original)];
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// Marks the root even when given a child, unlike Unity, which only keeps root objects
			// and warns for others.
			Engine.MarkPersistent(go.transform.root.gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool mActiveSelf = true;
		/// <summary>Prefab assets loaded from scene files are templates: they get no messages.</summary>
		internal bool isAsset;

		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		/// <summary>A new object at the top of the scene.</summary>
		public GameObject(string name) : this(name, false)
		{
			Engine.AddRoot(this);
		}

		GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			AddComponentInternal(new Transform());
		}

		/// <summary>An object of a scene or prefab file being read, or of a copy being made: not in the scene yet.</summary>
		internal static GameObject CreateDetached(string name, bool asset)
		{
			return new GameObject(name, asset);
		}

		internal static GameObject CreateAsset(string name) { return CreateDetached(name, true); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentInternal)
					if (!t.gameObject.mActiveSelf) return false;
				return !isAsset && !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			mActiveSelf = value;
			bool nowActive = activeInHierarchy;
			if (!wasActive && nowActive) Engine.Activate(this);
			else if (wasActive && !nowActive) Engine.Deactivate(this);
		}

		internal Component AddComponentInternal(Component c)
		{
			c.attachedTo = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AddComponentInternal(c);
			if (activeInHierarchy) Engine.ActivateComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in transform.SelfAndDescendants())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject go in transform.SelfAndDescendants().ToList())
				if (go.activeInHierarchy) Messages.Send(go, methodName, null, false, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Active objects only. A name with '/' is a path of names ('/A/B' from a root).</summary>
		public static GameObject Find(string name)
		{
			return Engine.Find(name, false);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here; Unity throws.
			return Engine.AllActiveObjects().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo == null ? null : attachedTo.transform; } }

		public override string name
		{
			get { return attachedTo == null ? base.name : attachedTo.name; }
			set { if (attachedTo != null) attachedTo.name = value; }
		}

		public string tag
		{
			get { return attachedTo.tag; }
			set { attachedTo.tag = value; }
		}

		public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }
		public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
		public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return attachedTo.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { attachedTo.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { attachedTo.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { attachedTo.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { attachedTo.BroadcastMessage(methodName, options); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (attachedTo != null && attachedTo.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}

		public bool isActiveAndEnabled { get { return mEnabled && attachedTo != null && attachedTo.activeInHierarchy; } }
	}

	/// <summary>Position, rotation and scale relative to the parent, and the child list.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();

		Vector3 mLocalPosition = Vector3.zero;
		Vector3 mLocalEuler = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return mLocalEuler; }
			set { mLocalEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); mLocalRotation = Quaternion.Euler(value); }
		}

		static float Wrap(float d)
		{
			d = d % 360f;
			return d < 0 ? d + 360f : d;
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; mLocalEuler = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return parentInternal == null ? mLocalRotation : parentInternal.rotation * mLocalRotation; }
			set { localRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return parentInternal == null ? mLocalEuler : rotation.eulerAngles; }
			set
			{
				if (parentInternal == null) localEulerAngles = value;
				else rotation = Quaternion.Euler(value);
			}
		}

		public Vector3 lossyScale
		{
			get { return parentInternal == null ? mLocalScale : Vector3.Scale(parentInternal.lossyScale, mLocalScale); }
		}

		public Vector3 position
		{
			get { return parentInternal == null ? mLocalPosition : parentInternal.TransformPoint(mLocalPosition); }
			set { mLocalPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 world = rotation * Vector3.Scale(lossyScale, p);
			return world + position;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentInternal) return;
			for (Transform t = newParent; t != null; t = t.parentInternal)
				if (t == this) throw new InvalidOperationException("A transform cannot be parented to its own child.");
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;

			if (parentInternal != null) parentInternal.children.Remove(this);
			else Engine.RemoveRoot(gameObject);
			parentInternal = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				if (newParent.gameObject.isAsset) gameObject.isAsset = true;
			}
			else Engine.AddRoot(gameObject);

			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				mLocalScale = new Vector3(ps.x == 0 ? 0 : worldScale.x / ps.x, ps.y == 0 ? 0 : worldScale.y / ps.y, ps.z == 0 ? 0 : worldScale.z / ps.z);
			}

			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) Engine.Activate(gameObject);
			else if (wasActive && !nowActive) Engine.Deactivate(gameObject);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentInternal != null) t = t.parentInternal;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject go in c.SelfAndDescendants())
					yield return go;
		}

		internal void CopyLocalFrom(Transform other)
		{
			mLocalPosition = other.mLocalPosition;
			mLocalEuler = other.mLocalEuler;
			mLocalRotation = other.mLocalRotation;
			mLocalScale = other.mLocalScale;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnableSent;
		internal bool startQueued;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			IEnumerator routine = (IEnumerator)m.Invoke(this, args);
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.StopByName(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
