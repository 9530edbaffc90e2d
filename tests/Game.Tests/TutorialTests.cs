// Tutorials: the first run's (a new guest is taken from the map into stage 1 and guided through its
// first moves) and the later stages' (shown as their stage starts, in play or in the world map's
// stage popup, and ended by the move, item or boost they teach). A step is a prefab under
// UI_Tutorial (in play) or UI_Tutorial_WorldMap (on the map).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		/// <summary>A save and a server kept across launches of the game.</summary>
		sealed class Device : IDisposable
		{
			public readonly GameServer.Server Server = GameServer.Server.Start(0);
			public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

			public Game Launch() { return new Game(saveFolder: Folder, server: Server); }

			/// <summary>A guest whose save is at stage level (the first run's tutorial played), back on the map.</summary>
			public static Game Returning(Device device, int level)
			{
				using (Game first = device.Launch())
				{
					PlayerPrefs.SetInt("PlayTutorial_1", 1);
					first.Do("send BT_Guest Click_GuestMode");
					first.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
					PP_GamePlayDatas.GAMEINFOs.game_level = level.ToString();
					SyncManager.SaveDeviceGameData();
				}
				Game game = device.Launch();
				game.Do("send BT_Guest Click_GuestMode");
				return game;
			}

			public void Dispose()
			{
				Server.Stop();
				Directory.Delete(Folder, true);
			}
		}

		/// <summary>The tutorial steps shown in a container.</summary>
		static string[] Steps(string container)
		{
			Transform t = GameObject.Find(container).transform;
			return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject.name).ToArray();
		}

		static PP_Data_Pudding Tile(int x, int y) { return PP_GamePlayDatas.PuddingTile[x, y]; }

		/// <summary>A drag over the puddings of these cells, by their objects' names.</summary>
		static void Drag(Game game, params int[] xy)
		{
			string[] names = Enumerable.Range(0, xy.Length / 2).Select(i => Tile(xy[2 * i], xy[2 * i + 1]).PuddingGameObject.name).ToArray();
			game.Do("drag " + string.Join(" ", names));
		}

		static string Text(string path) { return GameObject.Find(path).GetComponent<EasyFontTextMesh>().Text; }

		[Fact]
		public void NewGuestIsGuidedThroughStage1sFirstMovesOnce()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Device device = new Device())
			{
				using (Game game = device.Launch())
				{
					game.Do("send BT_Guest Click_GuestMode");
					Assert.Equal("GamePlay", PP_SceneManager.CurrentSceneName);
					Assert.Equal(1, PP_GamePlayDatas.GameStageNum);
					game.Do("wait 2");
					Assert.Equal(new[] { "Tutorial001_1(Clone)" }, Steps("UI_Tutorial"));

					// Step 1 takes only the three yellows of row 4: the reds around them make no chain yet.
					Drag(game, 1, 5, 1, 4, 2, 3);
					Assert.Equal("15", Text("UI/Moves/Label_Moves_Count"));
					Drag(game, 2, 4, 3, 4, 4, 4);
					Assert.Equal(new[] { "Tutorial001_2(Clone)" }, Steps("UI_Tutorial"));
					Assert.Equal("600", Text("UI/Score/Label_Score_Count"));

					Drag(game, 1, 5, 1, 4, 2, 3, 3, 3, 4, 3, 5, 4, 5, 5);
					Assert.Equal(new[] { "Tutorial001_3(Clone)" }, Steps("UI_Tutorial"));
					Assert.Equal("2,250", Text("UI/Score/Label_Score_Count"));
					Assert.Equal("13", Text("UI/Moves/Label_Moves_Count"));

					game.Do("tap BT_OK");
					Assert.Empty(Steps("UI_Tutorial"));
					Assert.Equal(1, TutorialChecker.GetPlayTutorial(1));
					Assert.Equal(TutorialChecker.DefTutorialState.None, TutorialChecker.CurrentTutorialState);
					Assert.Empty(game.Host.Errors);
				}

				// The next launch, still at stage 1, stays on the map.
				using (Game game = device.Launch())
				{
					game.Do("send BT_Guest Click_GuestMode");
					game.Do("wait 2");
					Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
					Assert.Equal("1", PP_GamePlayDatas.GAMEINFOs.game_level);
					Assert.Empty(game.Host.Errors);
				}
			}
		}

		[Fact]
		public void Stage2GuidesASevenChainCellByCellAndItsMagicPuddingIsTakenNext()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Device device = new Device())
			using (Game game = Device.Returning(device, 2))
			{
				game.Do("tap Stage_2");
				game.Do("tap BT_Play");
				game.Do("wait 2.5");
				Assert.Equal(new[] { "Tutorial002_3(Clone)" }, Steps("UI_Tutorial"));

				// A chain cut short of the seven is not made, and the guide starts over.
				Drag(game, 4, 4, 3, 4, 2, 4);
				Assert.Equal("20", Text("UI/Moves/Label_Moves_Count"));
				Assert.Equal(TutorialChecker.DefTutorialState.Tutorial002_4, TutorialChecker.CurrentTutorialState);

				Drag(game, 4, 4, 3, 4, 2, 4, 2, 3, 2, 2, 3, 2, 4, 2);
				game.Do("wait 1");
				Assert.Equal(new[] { "Tutorial002_4(Clone)" }, Steps("UI_Tutorial"));
				Assert.Equal("1,650", Text("UI/Score/Label_Score_Count"));
				Assert.NotEqual(PP_DefType.PUDDING_MAGIC.NORMAL, Tile(1, 4).PuddingMagicType);

				Drag(game, 1, 4, 1, 5, 1, 6);
				Assert.Empty(Steps("UI_Tutorial"));
				Assert.Equal(1, TutorialChecker.GetPlayTutorial(2));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void Stage4sPopupTeachesTheMagicPuddingBoostUntilItIsBought()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Device device = new Device())
			using (Game game = Device.Returning(device, 4))
			{
				game.Do("tap Stage_4");
				Assert.Equal(new[] { "Tutorial004_1(Clone)" }, Steps("UI_Tutorial_WorldMap"));

				game.Do("tap Item_A/Btn_Buy");
				Assert.Empty(Steps("UI_Tutorial_WorldMap"));
				Assert.Equal(1, TutorialChecker.GetPlayTutorial(4));
				Assert.Equal("500", PP_GamePlayDatas.GAMEINFOs.coin);

				// Played, the stage shows no tutorial of its own.
				game.Do("tap BT_Play");
				game.Do("wait 2.5");
				Assert.Equal(4, PP_GamePlayDatas.GameStageNum);
				Assert.Empty(Steps("UI_Tutorial"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void Stage9TeachesTheHammerFromItsButtonToItsBlow()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Device device = new Device())
			using (Game game = Device.Returning(device, 9))
			{
				game.Do("tap Stage_9");
				game.Do("tap BT_Play");
				game.Do("wait 2.5");
				Assert.Equal(new[] { "Tutorial009_1(Clone)" }, Steps("UI_Tutorial"));

				game.Do("tap BT_Itm_hammer");
				Assert.Equal(new[] { "Tutorial009_2(Clone)" }, Steps("UI_Tutorial"));

				game.Do("tap " + Tile(3, 3).PuddingGameObject.name);
				Assert.Empty(Steps("UI_Tutorial"));
				Assert.Equal(1, TutorialChecker.GetPlayTutorial(9));
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
