// Stand-in for the Unity engine: Instantiate's copy of a hierarchy. Every object and component is
// copied; a game component keeps the fields the engine's serializer keeps (public or
// [SerializeField]) and a stand-in component all of its own but [NonSerialized] ones; references to objects inside the copied
// hierarchy point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
			GameObject copy = CopyObjects(source, null, map);
			foreach (KeyValuePair<UnityEngine.Object, UnityEngine.Object> pair in map.ToList())
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform) continue;
				CopyFields(from, (Component)pair.Value, map);
			}
			return copy;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			GameObject copy = GameObject.CreateDetached(source.name, false);
			copy.mActiveSelf = source.mActiveSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.CopyLocalFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AddComponentInternal(nc);
				map[c] = nc;
			}
			if (parent != null)
			{
				copy.transform.parentInternal = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in source.transform.children.ToList())
				if (!child.destroyed) CopyObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static IEnumerable<FieldInfo> FieldsToCopy(Type type)
		{
			if (SceneFile.IsGameType(type)) return SceneFile.SerializedFields(type);
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0));
			return list;
		}

		static void CopyFields(Component from, Component to, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).mEnabled = b.mEnabled;
			foreach (FieldInfo f in FieldsToCopy(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			if (value == null) return null;
			UnityEngine.Object o = value as UnityEngine.Object;
			if (o != null)
			{
				UnityEngine.Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			// Any other reference value, such as an object of a [Serializable] class, is shared
			// with the source here. Unity's Instantiate gives the copy its own object instead.
			return value;
		}
	}
}
