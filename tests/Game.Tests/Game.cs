// What every test starts from: the game launched on a fresh device (an empty save folder) with
// its own game server stand-in, driven with the player's commands.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Player;
using UnityEngine;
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

		/// <summary>A guest on the map past the first run's tutorial; onTitle runs on the title first.</summary>
		public static Game Guest(Action onTitle = null, string serverData = null)
		{
			Game game = new Game(serverData: serverData);
			PlayerPrefs.SetInt("PlayTutorial_1", 1);
			if (onTitle != null) onTitle();
			game.Do("send BT_Guest Click_GuestMode");
			game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
			return game;
		}

		/// <summary>The server stand-in's data (data.xml) as change makes it, in a file of its own.</summary>
		public static string Data(Action<XElement> change)
		{
			XDocument doc = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "data.xml"));
			change(doc.Root);
			string file = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N") + ".xml");
			doc.Save(file);
			return file;
		}

		public void Dispose()
		{
			Host.Dispose();
			if (ownsFolder && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
		}
	}

	/// <summary>The board of a running stage and its labels, as the gameplay tests read them.</summary>
	public static class Board
	{
		public static PP_Data_Pudding Tile(int x, int y) { return PP_GamePlayDatas.PuddingTile[x, y]; }

		public static string Name(int x, int y) { return Tile(x, y).PuddingGameObject.name; }

		/// <summary>A drag over the puddings of these cells, by their objects' names, as a player names them.</summary>
		public static void Drag(Game game, params int[] xy)
		{
			game.Do("drag " + string.Join(" ", Enumerable.Range(0, xy.Length / 2).Select(i => Name(xy[2 * i], xy[2 * i + 1]))));
		}

		public static string Text(string path) { return GameObject.Find(path).GetComponent<EasyFontTextMesh>().Text; }

		public static bool Shown(string path) { return GameObject.Find(path) != null; }

		public static int Moves() { return GameObject.Find("GameMoveManager").GetComponent<PP_GameMoveManager>().CurrentMoves; }

		public static int Score() { return (int)GameObject.Find("GameScoreManager").GetComponent<PP_GameScoreManager>().CurrentScore; }

		/// <summary>The colour of row y on the boards of rows (stages 21-24): red, yellow, orange from the bottom up.</summary>
		public static PP_DefType.PUDDING_COLOR Stripe(int y)
		{
			return new[] { PP_DefType.PUDDING_COLOR.RED, PP_DefType.PUDDING_COLOR.YELLOW, PP_DefType.PUDDING_COLOR.ORANGE }[y % 3];
		}

		/// <summary>Stage 1 given the level data of stage levelOf (its board, moves and goals).</summary>
		public static void GiveStage1TheLevelOf(int levelOf)
		{
			PP_GAME first = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[0], data = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[levelOf - 1];
			first.board_data = data.board_data;
			first.moves = data.moves;
			first.star_point_1 = data.star_point_1;
			first.star_point_2 = data.star_point_2;
			first.star_point_3 = data.star_point_3;
		}
	}
}
