// Stand-in for the Unity engine (UnityEngine): the application, log, game time, input from the
// host's commands, PlayerPrefs kept in a file, Resources from the scene files, and picking with
// Physics.Raycast against box colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97,
		I = 105,
		S = 115,
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Application
	{
		/// <summary>The device this build plays: an Android phone.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		/// <summary>The host sets it to NotReachable to play offline.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		static string dataFolder;

		/// <summary>The save folder: GAME_DATA_DIR, else ./save under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataFolder = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env;
				}
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set { dataFolder = value; PlayerPrefs.Reload(); }
		}

		public static string dataPath { get { return SceneFile.Root; } }
		public static string streamingAssetsPath { get { return Path.Combine(SceneFile.Root, "StreamingAssets"); } }

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit");
			Engine.QuitRequested = true;
		}

		/// <summary>Opens a web or store address; the host only records it.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			LastOpenedURL = url;
		}

		public static string LastOpenedURL { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString(), false); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Engine.Log(message == null ? "Null" : message.ToString(), true); }
		public static void LogException(Exception e) { Engine.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get { return Engine.FrameCount; } }

		internal static void Reset()
		{
			timeScale = 1f;
			time = 0f;
			deltaTime = 0f;
		}

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	/// <summary>Mouse and keys as the host's commands set them; a press or release lasts one frame.</summary>
	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>Host: puts the pointer at a screen point (screen and world x, y are the same).</summary>
		public static void HostMove(Vector3 position) { mousePosition = new Vector3(position.x, position.y, 0f); }
		public static void HostPress() { held = true; down = true; }
		public static void HostRelease() { held = false; up = true; }
		public static void HostKey(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame()
		{
			down = false;
			up = false;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			held = false;
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>Saved as "key=type:value" lines in PlayerPrefs.txt of the save folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
						}
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 'n' ? '\n' : n == 'e' ? '=' : n);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "=" + Escape(kv.Value)));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			int i;
			if (Values.TryGetValue(key, out v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), out i)) return i;
			return defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			if (Values.TryGetValue(key, out v) && v.StartsWith("s:")) return v.Substring(2);
			return defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value; Save(); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; Save(); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}
	}

	public static class Resources
	{
		/// <summary>A prefab from scenes/PATH.txt, else a blank texture where scenes/PATH.texture stands, else null.</summary>
		public static Object Load(string path)
		{
			return SceneFile.LoadResource(path);
		}
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public static class Physics
	{
		/// <summary>The nearest (smallest z) active, enabled box collider whose box holds the ray's x, y; the
		/// camera is orthographic and sees everything, so the distance is not checked.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			BoxCollider best = null;
			float bestZ = float.MaxValue;
			foreach (GameObject go in Engine.AllActiveObjects())
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled || box.destroyed) continue;
					Vector3 center = go.transform.TransformPoint(box.center);
					Vector3 s = go.transform.lossyScale;
					float hw = Math.Abs(box.size.x * s.x) / 2f, hh = Math.Abs(box.size.y * s.y) / 2f;
					if (Math.Abs(ray.origin.x - center.x) > hw || Math.Abs(ray.origin.y - center.y) > hh) continue;
					float z = center.z - Math.Abs(box.size.z * s.z) / 2f;
					if (z < bestZ) { bestZ = z; best = box; }
				}
			if (best == null) return false;
			hitInfo.collider = best;
			return true;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
	}

	/// <summary>The on-screen keyboard: it opens with the text given; no one types on this device.</summary>
	public sealed class TouchScreenKeyboard
	{
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			return new TouchScreenKeyboard { text = text };
		}
	}
}
