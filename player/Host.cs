// The device the game runs on: a save folder, the network (the game server stand-in on this
// machine), the frame loop, the screen (printed by `show`) and the input (typed commands). The
// tests drive the game through this class too, with the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;

namespace Player
{
	public class Options
	{
		public bool Offline;
		public bool Fresh;
		public bool Verbose;
		public string SaveFolder;
		public string ServerData;
		/// <summary>A running server to use instead of starting one (a test that restarts the game keeps its server).</summary>
		public GameServer.Server Server;
	}

	public class Host : IDisposable
	{
		/// <summary>Game time run after each input command, for the game to answer it.</summary>
		public const float Settle = 1f;

		readonly Options options;
		readonly TextWriter output;
		bool ownsServer;

		public GameServer.Server Server { get; private set; }
		public bool Quit { get { return Engine.QuitRequested; } }
		public readonly List<string> Errors = new List<string>();
		public readonly List<string> Log = new List<string>();

		public Host(Options options, TextWriter output)
		{
			this.options = options;
			this.output = output ?? TextWriter.Null;
		}

		/// <summary>Starts the game as a fresh launch of the app: the game's static state as the
		/// program starts, the engine empty, then the Loader scene.</summary>
		public void Start()
		{
			string save = options.SaveFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
			if (options.Fresh && Directory.Exists(save)) Directory.Delete(save, true);
			Directory.CreateDirectory(save);

			Relaunch.ResetGameStatics();
			Engine.Reset();
			Application.persistentDataPath = save;
			Application.internetReachability = options.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.platform = RuntimePlatform.Android;
			Screen.orientation = ScreenOrientation.Portrait;

			if (options.Server != null) Server = options.Server;
			else
			{
				Server = GameServer.Server.Start(0, options.ServerData);
				ownsServer = true;
			}
			ServerSettings.ServerURL = Server.Url;
			// The server knows the people of the Facebook stand-in by their tokens, as the real one
			// would ask Facebook.
			foreach (Facebook.Unity.FacebookUser user in Facebook.Unity.FB.Users)
				Server.RegisterFacebookUser(Facebook.Unity.AccessToken.TokenOf(user.Id), user.Id, user.Name);

			Engine.Logged += OnLog;
			Engine.LoadSceneNow("Loader");
			Engine.Run(Settle);
		}

		void OnLog(string line, bool error)
		{
			Log.Add(line);
			if (error)
			{
				Errors.Add(line);
				Console.Error.WriteLine("error: " + line);
			}
			else if (options.Verbose) Console.Error.WriteLine("log: " + line);
		}

		public void Dispose()
		{
			Engine.Logged -= OnLog;
			if (ownsServer && Server != null) Server.Stop();
		}

		// ---- commands ----

		/// <summary>Runs one command line; what it prints goes to the output. Returns false on a bad command.</summary>
		public bool Execute(string line)
		{
			string[] words = Split(line);
			if (words.Length == 0) return true;
			try
			{
				switch (words[0])
				{
					case "send": Need(words, 3); Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
					case "tap": Need(words, 2); Tap(words[1]); break;
					case "drag": Need(words, 3); Drag(words.Skip(1).ToArray()); break;
					case "key": Need(words, 2); Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
					case "wait": Need(words, 2); Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "rotate": Need(words, 2); Rotate(words[1]); break;
					case "show": output.Write(Show(words.Length > 1 ? words[1] : null)); break;
					case "quit": Application.Quit(); break;
					default: throw new ArgumentException("unknown command '" + words[0] + "'");
				}
				return true;
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is InvalidOperationException)
			{
				output.WriteLine("error: " + e.Message);
				return false;
			}
		}

		static string[] Split(string line)
		{
			return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		static void Need(string[] words, int count)
		{
			if (words.Length < count) throw new ArgumentException("'" + words[0] + "' needs more words (type 'help')");
		}

		/// <summary>An object the player can see: active, by name or path.</summary>
		static GameObject Visible(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				GameObject any = Engine.FindAny(name);
				throw new ArgumentException(any == null ? "no object '" + name + "'" : "'" + name + "' is not on the screen");
			}
			return go;
		}

		/// <summary>A button press: the message the button's tk2dUIItem sends to its target.</summary>
		public void Send(string objectName, string method, string arg)
		{
			GameObject go = Visible(objectName);
			if (arg == null) go.SendMessage(method);
			else
			{
				MethodInfo m = go.GetComponents<MonoBehaviour>()
					.Select(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					.FirstOrDefault(x => x != null && x.GetParameters().Length > 0);
				if (m == null) throw new ArgumentException("'" + objectName + "' has no " + method + " that takes an argument");
				Type pt = m.GetParameters()[0].ParameterType;
				object value = pt.IsEnum ? Enum.Parse(pt, arg) : Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
				go.SendMessage(method, value);
			}
			Engine.Run(Settle);
		}

		/// <summary>A touch on the object: press and release where it is on the screen.</summary>
		public void Tap(string objectName)
		{
			Vector3 p = Visible(objectName).transform.position;
			Input.HostMove(p);
			Input.HostPress();
			Engine.Tick();
			Input.HostRelease();
			Engine.Tick();
			Engine.Run(Settle);
		}

		/// <summary>Press on the first object, move through the others, release on the last.</summary>
		public void Drag(string[] objectNames)
		{
			Vector3[] points = objectNames.Select(n => Visible(n).transform.position).ToArray();
			Input.HostMove(points[0]);
			Input.HostPress();
			Engine.Tick();
			for (int i = 1; i < points.Length; i++)
			{
				const int steps = 3;
				for (int s = 1; s <= steps; s++)
				{
					Input.HostMove(Vector3.Lerp(points[i - 1], points[i], s / (float)steps));
					Engine.Tick();
				}
			}
			Input.HostRelease();
			Engine.Tick();
			Engine.Run(Settle);
		}

		/// <summary>Turns the device: "portrait" or "landscape" (the screen's long side across).</summary>
		public void Rotate(string orientation)
		{
			switch (orientation)
			{
				case "portrait": Screen.orientation = ScreenOrientation.Portrait; break;
				case "landscape": Screen.orientation = ScreenOrientation.LandscapeLeft; break;
				default: throw new ArgumentException("rotate portrait|landscape");
			}
			Engine.Run(Settle);
		}

		public void Key(KeyCode key)
		{
			Input.HostKey(key);
			Engine.Tick();
			Engine.Run(Settle);
		}

		// ---- the screen ----

		/// <summary>The active hierarchy (of one object, or of all), each object with its labels' text and sprites' names.</summary>
		public string Show(string objectName = null)
		{
			StringBuilder b = new StringBuilder();
			if (objectName != null) Print(Visible(objectName), 0, b);
			else foreach (GameObject root in Engine.Roots) if (root.activeInHierarchy) Print(root, 0, b);
			return b.ToString();
		}

		static void Print(GameObject go, int depth, StringBuilder b)
		{
			b.Append(new string(' ', depth * 2)).Append(go.name);
			foreach (string part in Describe(go)) b.Append("  ").Append(part);
			b.Append('\n');
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject child = go.transform.GetChild(i).gameObject;
				if (child.activeSelf) Print(child, depth + 1, b);
			}
		}

		/// <summary>What a player sees of an object: label texts in quotes, sprite names in brackets, and
		/// where a touch reaches it (@x,y on the screen) when it can be touched.</summary>
		public static IEnumerable<string> Describe(GameObject go)
		{
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box != null && box.enabled)
			{
				Vector3 p = go.transform.position;
				yield return string.Format(CultureInfo.InvariantCulture, "@{0:0},{1:0}", p.x, p.y);
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is tk2dTextMesh) yield return Quote(((tk2dTextMesh)c).text);
				else if (c is EasyFontTextMesh) yield return Quote(((EasyFontTextMesh)c).Text);
				else if (c is tk2dBaseSprite && !string.IsNullOrEmpty(((tk2dBaseSprite)c).CurrentSpriteName))
					yield return "[" + ((tk2dBaseSprite)c).CurrentSpriteName + "]";
			}
		}

		static string Quote(string s) { return "\"" + (s ?? "").Replace("\n", "\\n") + "\""; }
	}
}
