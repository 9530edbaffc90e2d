// The start of the game on this machine: the player plays the device's part. It starts the game
// server stand-in, loads the first scene ("Loader"), runs the frame loop, turns typed commands into
// input and prints what the screen shows.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		const string Usage =
@"usage: Player [--offline] [--fresh] [--save DIR] [--server-data FILE] [--verbose]
  --offline           the device has no internet
  --fresh             start with an empty save folder (a new player)
  --save DIR          the save folder (default ./save)
  --server-data FILE  the data the game server stand-in answers from
  --verbose           print the game's log lines too
Commands, one a line: send OBJECT METHOD [ARG] | tap OBJECT | drag OBJECT OBJECT ... |
  key KEYCODE | wait SECONDS | rotate portrait|landscape | show [OBJECT] | help | quit";

		public static int Main(string[] args)
		{
			Options options = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--offline": options.Offline = true; break;
					case "--fresh": options.Fresh = true; break;
					case "--verbose": options.Verbose = true; break;
					case "--save": options.SaveFolder = args[++i]; break;
					case "--server-data": options.ServerData = args[++i]; break;
					default:
						Console.Error.WriteLine(Usage);
						return args[i] == "--help" || args[i] == "-h" ? 0 : 2;
				}
			}

			using (Host host = new Host(options, Console.Out))
			{
				host.Start();
				Console.WriteLine("The game is running. Type 'help' for the commands.");
				bool interactive = !Console.IsInputRedirected;
				while (!host.Quit)
				{
					if (interactive) Console.Write("> ");
					string line = Console.ReadLine();
					if (line == null) break;
					if (!interactive && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
					if (line.Trim() == "help") { Console.WriteLine(Usage.Substring(Usage.IndexOf("Commands"))); continue; }
					host.Execute(line);
				}
			}
			return 0;
		}
	}
}
