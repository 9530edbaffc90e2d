// Each test plays its own launches of the game in a fresh load of the game's assemblies, as each
// run of the app on a device starts the program anew (static fields as at start, types initialised
// when first used). A test method begins with `if (Isolated.Elsewhere(this)) return;`: run from
// the test runner, it plays the same method again in a new load context and reports its result.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
	public static class Isolated
	{
		static readonly string[] own = { "Game", "Stubs", "GameServer", "Player", "Game.Tests" };

		class Context : AssemblyLoadContext
		{
			readonly string folder;

			public Context(string folder) : base("test", true) { this.folder = folder; }

			protected override Assembly Load(AssemblyName name)
			{
				if (Array.IndexOf(own, name.Name) < 0) return null;
				return LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll"));
			}
		}

		/// <summary>True when the test has been played in a fresh load (the caller then returns); false inside that load.</summary>
		public static bool Elsewhere(object test, [CallerMemberName] string method = null)
		{
			Assembly here = typeof(Isolated).Assembly;
			if (AssemblyLoadContext.GetLoadContext(here) != AssemblyLoadContext.Default) return false;
			Context context = new Context(Path.GetDirectoryName(here.Location));
			try
			{
				Assembly copy = context.LoadFromAssemblyName(here.GetName());
				Type type = copy.GetType(test.GetType().FullName);
				object instance = Activator.CreateInstance(type);
				try { type.GetMethod(method).Invoke(instance, null); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				finally { (instance as IDisposable)?.Dispose(); }
			}
			finally
			{
				context.Unload();
			}
			return true;
		}
	}
}
