// Stand-in for the Unity engine: the player loop. It keeps the loaded objects, sends the
// MonoBehaviour messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), steps coroutines,
// destroys at the end of the frame and loads scene files. Game time moves in fixed frames so a run
// repeats; a frame waits for the network requests in flight before it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace StandIn
{
	public static class Engine
	{
		/// <summary>Game time of one frame, in seconds.</summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>Longest real time a frame waits for a network reply before the request fails.</summary>
		public static TimeSpan NetworkTimeout = TimeSpan.FromSeconds(30);

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly HashSet<GameObject> persistent = new HashSet<GameObject>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
		static readonly List<Task> network = new List<Task>();
		static string pendingScene;

		/// <summary>Runs before Update each frame (UI input).</summary>
		public static event Action EarlyUpdate;
		/// <summary>Runs after the coroutines each frame (tweens, clips).</summary>
		public static event Action LateFrame;
		/// <summary>Every line the game logs (Debug.Log, errors, exceptions).</summary>
		public static event Action<string, bool> Logged;

		public static string ActiveScene { get; private set; } = "";
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }

		/// <summary>Forgets every object and setting, for a fresh start (each test begins here).</summary>
		public static void Reset()
		{
			// The last run's objects compare equal to null, as after a restart of the app (a
			// static reference the game kept, like a singleton's, then finds the new ones).
			foreach (GameObject root in roots)
				foreach (GameObject go in root.transform.SelfAndDescendants())
				{
					go.destroyed = true;
					foreach (Component c in go.components) c.destroyed = true;
				}
			roots.Clear();
			persistent.Clear();
			pendingStart.Clear();
			destroyQueue.Clear();
			lock (network) network.Clear();
			Coroutines.Clear();
			pendingScene = null;
			ActiveScene = "";
			FrameCount = 0;
			QuitRequested = false;
			EarlyUpdate = null;
			LateFrame = null;
			Time.Reset();
			Input.Reset();
			SceneFile.ClearCache();
			UnityEngine.Random.InitState(1);
			foreach (Action a in resetHooks) a();
		}

		static readonly List<Action> resetHooks = new List<Action>();

		/// <summary>A stand-in with static state registers here to be cleared by Reset.</summary>
		public static void OnReset(Action a) { resetHooks.Add(a); }

		static readonly object logLock = new object();

		internal static void Log(string line, bool error)
		{
			lock (logLock)
			{
				Action<string, bool> h = Logged;
				if (h != null) h(line, error);
			}
		}

		// ---- the object registry ----

		internal static void AddRoot(GameObject go)
		{
			if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static void MarkPersistent(GameObject go) { persistent.Add(go); }

		public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

		internal static IEnumerable<GameObject> SceneRoots { get { return roots.Where(r => !r.destroyed && !persistent.Contains(r)).ToList(); } }

		internal static IEnumerable<GameObject> AllActiveObjects()
		{
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in root.transform.SelfAndDescendants())
					if (go.activeInHierarchy) yield return go;
		}

		internal static GameObject Find(string name, bool includeInactive)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.Split('/').Where(p => p.Length > 0).ToArray();
				foreach (GameObject root in roots.ToList())
				{
					if (root.destroyed || root.name != parts[0]) continue;
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
				}
				if (name.StartsWith("/")) return null;
				foreach (GameObject root in roots.ToList())
					foreach (GameObject go in root.transform.SelfAndDescendants())
					{
						if (go.destroyed || go.name != parts[0]) continue;
						Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
						if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in root.transform.SelfAndDescendants())
					if (go.name == name && !go.destroyed && (includeInactive || go.activeInHierarchy)) return go;
			return null;
		}

		/// <summary>Finds an object by name or path, active or not (for the host's commands).</summary>
		public static GameObject FindAny(string name) { return Find(name, true); }

		// ---- messages ----

		static void Call(Component c, string message, params object[] args)
		{
			MethodInfo m = Messages.FindMessage(c.GetType(), message, args.Length);
			if (m == null) return;
			Messages.Invoke(c, m, args);
		}

		internal static void ActivateComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.mEnabled && !mb.onEnableSent)
			{
				mb.onEnableSent = true;
				Call(mb, "OnEnable");
			}
			if (mb.mEnabled && !mb.started && !mb.startQueued)
			{
				mb.startQueued = true;
				pendingStart.Add(mb);
			}
		}

		/// <summary>An object became active in the hierarchy: Awake and OnEnable go down its subtree.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToList())
				{
					if (!g.activeInHierarchy) break;
					ActivateComponent(c);
				}
			}
		}

		/// <summary>An object became inactive: OnDisable goes down its subtree and its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
			{
				foreach (Component c in g.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					Coroutines.StopAll(mb);
					if (mb.onEnableSent)
					{
						mb.onEnableSent = false;
						Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			if (value) ActivateComponent(mb);
			else if (mb.onEnableSent)
			{
				mb.onEnableSent = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void QueueDestroy(UnityEngine.Object obj) { destroyQueue.Add(obj); }

		internal static void DestroyNow(UnityEngine.Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = go.transform.SelfAndDescendants().ToList();
				if (go.activeInHierarchy) Deactivate(go);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToList())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null)
						{
							Coroutines.StopAll(mb);
							if (mb.awoken) Call(mb, "OnDestroy");
						}
					}
				Transform p = go.transform.parentInternal;
				if (p != null) p.children.Remove(go.transform);
				roots.Remove(go);
				persistent.Remove(go);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				return;
			}
			Component comp = (Component)obj;
			if (comp is Transform) throw new InvalidOperationException("Can't destroy Transform component.");
			MonoBehaviour m = comp as MonoBehaviour;
			if (m != null)
			{
				Coroutines.StopAll(m);
				if (m.onEnableSent) { m.onEnableSent = false; Call(m, "OnDisable"); }
				if (m.awoken) Call(m, "OnDestroy");
			}
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		// ---- network ----

		/// <summary>A request in flight; the next frame waits for it.</summary>
		public static void TrackNetwork(Task t)
		{
			lock (network) network.Add(t);
		}

		static void WaitForNetwork()
		{
			Task[] tasks;
			lock (network) { tasks = network.ToArray(); network.Clear(); }
			foreach (Task t in tasks)
			{
				try { t.Wait(NetworkTimeout); } catch (AggregateException) { }
			}
		}

		// ---- the frame ----

		/// <summary>Runs one frame of game time.</summary>
		public static void Tick()
		{
			WaitForNetwork();
			Time.Advance(FrameTime);
			FrameCount++;

			RunPendingStarts();

			Action early = EarlyUpdate;
			if (early != null) Guard(early);

			foreach (GameObject go in AllActiveObjects().ToList())
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.started || !mb.mEnabled || mb.destroyed || !go.activeInHierarchy) continue;
					Call(mb, "Update");
				}

			Coroutines.Step();

			Action late = LateFrame;
			if (late != null) Guard(late);

			EndOfFrame();
			Input.EndFrame();
		}

		static void Guard(Action a)
		{
			foreach (Action h in a.GetInvocationList())
			{
				try { h(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static void RunPendingStarts()
		{
			while (pendingStart.Count > 0)
			{
				List<MonoBehaviour> batch = pendingStart.ToList();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started) continue;
					if (!mb.mEnabled || !mb.gameObject.activeInHierarchy) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				List<UnityEngine.Object> batch = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (UnityEngine.Object o in batch) DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				try { LoadSceneNow(scene); }
				catch (Exception e) when (e is IOException || e is FormatException) { Debug.LogException(e); }
			}
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Tick();
		}

		// ---- scenes ----

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Unloads the scene's objects (not those kept across loads) and loads scenes/NAME.txt.</summary>
		public static void LoadSceneNow(string name)
		{
			List<GameObject> loaded = SceneFile.LoadScene(name);
			foreach (GameObject root in roots.ToList())
				if (!persistent.Contains(root)) DestroyNow(root);
			ActiveScene = name;
			foreach (GameObject go in loaded) AddRoot(go);
			foreach (GameObject go in loaded) Activate(go);
		}

		/// <summary>Sends OnApplicationPause or OnApplicationQuit to every active behaviour.</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (GameObject go in AllActiveObjects().ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour) Call(c, message, args);
		}
	}
}
