// What every test starts from: the game launched on a fresh device (an empty save folder) with
// its own game server stand-in, driven with the player's commands.
using System;
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Game : IDisposable
	{
		public readonly Host Host;
		public readonly string SaveFolder;
		readonly bool ownsFolder;

		public Game(bool offline = false, string serverData = null, string saveFolder = null, GameServer.Server server = null)
		{
			ownsFolder = saveFolder == null;
			SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Host = new Host(new Options { Offline = offline, SaveFolder = SaveFolder, ServerData = serverData, Server = server }, TextWriter.Null);
			Host.Start();
		}

		public void Do(string command)
		{
			Assert.True(Host.Execute(command), "command failed: " + command);
		}

		public string Screen(string objectName = null) { return Host.Show(objectName); }

		public void Dispose()
		{
			Host.Dispose();
			if (ownsFolder && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
		}
	}
}
