// Stand-in for the Unity engine: messages by name (SendMessage, the MonoBehaviour messages) and
// coroutines (run at once up to the first yield, then stepped each frame; WaitForSeconds in scaled
// game time, nested coroutines, WWW and other waiting instructions; stopped by name or when their
// object is deactivated or destroyed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		/// <summary>A method by name on the type or its bases, public or private.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(Flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
				if (ms.Length > 0) return ms.OrderBy(m => m.GetParameters().Length).First();
			}
			return null;
		}

		/// <summary>An engine message (Start, Update, ...) declared by the game's own types.</summary>
		internal static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(Flags | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
				if (m != null) { found = m; break; }
			}
			cache[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				// A message written as a coroutine (IEnumerator Start) runs as one.
				if (routine != null && mb != null) Coroutines.Start(mb, routine, null);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToList())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = FindMethod(c.GetType(), methodName);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = new object[ps.Length];
					if (ps.Length >= 1)
						args[0] = hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
					for (int i = 1; i < ps.Length; i++) args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
					Invoke(c, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static void Clear() { running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, name);
			running.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopByName(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner && c.name == name).ToList()) Stop(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner).ToList()) Stop(co);
		}

		static void Stop(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			// Stopping a coroutine here also stops the coroutine it is waiting on, even one that
			// was begun by its own StartCoroutine call and then yielded; in Unity such a child
			// keeps running when the coroutine that yielded it is stopped.
			if (co.child != null && !co.child.done) Stop(co.child);
		}

		/// <summary>Moves the routine on to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (!more || co.done)
				{
					co.done = true;
					running.Remove(co);
					return;
				}
				object current = co.routine.Current;
				co.child = null;
				co.wait = null;
				co.waitUntil = -1f;
				WaitForSeconds w = current as WaitForSeconds;
				if (w != null) { co.waitUntil = Time.time + w.seconds; return; }
				Coroutine c = current as Coroutine;
				if (c != null)
				{
					if (c.done) continue;
					co.child = c;
					return;
				}
				CustomYieldInstruction custom = current as CustomYieldInstruction;
				if (custom != null)
				{
					if (!custom.keepWaiting) continue;
					co.wait = custom;
					return;
				}
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					Coroutine child = Start(co.owner, nested, null);
					if (child == null || child.done) continue;
					co.child = child;
					return;
				}
				co.startFrame = Engine.FrameCount;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.child != null) return co.child.done;
			if (co.wait != null) return !co.wait.keepWaiting;
			if (co.waitUntil >= 0f) return Time.time >= co.waitUntil - 1e-6f;
			return Engine.FrameCount > co.startFrame;
		}

		internal static void Step()
		{
			foreach (Coroutine co in running.ToList())
			{
				if (co.done || !running.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Stop(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}
	}
}

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string name;
		internal bool done;
		internal Coroutine child;
		internal CustomYieldInstruction wait;
		internal float waitUntil = -1f;
		internal int startFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.routine = routine;
			this.name = name;
			startFrame = StandIn.Engine.FrameCount;
		}
	}
}
