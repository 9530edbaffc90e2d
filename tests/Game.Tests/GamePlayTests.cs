// Playing a stage: the GamePlay scene built from the stage's level data, chains dragged over the
// puddings, the fall and refill, and the ends of a stage (win, out of moves, no chain left).
// Stages 21-24 of the server data have boards whose chains are known: rows of one colour each
// (red, yellow, orange from the bottom row up), so every row is a chain of 7 and no two rows join.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Board;

namespace Game.Tests
{
	public class GamePlayTests
	{
		const PP_DefType.PUDDING_COLOR Red = PP_DefType.PUDDING_COLOR.RED;
		const PP_DefType.PUDDING_COLOR Yellow = PP_DefType.PUDDING_COLOR.YELLOW;
		const PP_DefType.PUDDING_COLOR Orange = PP_DefType.PUDDING_COLOR.ORANGE;

		/// <summary>A stage being played, the goals slide closed; Errors holds what was logged since
		/// it started.</summary>
		sealed class Stage : IDisposable
		{
			public readonly Game Game;
			readonly int errorsBefore;

			Stage(Game game)
			{
				Game = game;
				errorsBefore = game.Host.Errors.Count;
			}

			/// <summary>As a new guest plays: title, guest, the map, stage 1's popup, Play; stage 1
			/// given the level data of stage levelOf first. Stage 1's tutorial counts as played.</summary>
			public static Stage FromMap(int levelOf = 1)
			{
				Game game = Game.Guest();
				GiveStage1TheLevelOf(levelOf);
				Stage stage = new Stage(game);
				game.Do("tap Stage_1");
				game.Do("tap BT_Play");
				game.Do("wait 2.5");
				return stage;
			}

			/// <summary>Guest (or Facebook) on the map, then the stage started as the stage popup's
			/// Play does (PP_GameStartManager.GameStart): for the stages past the map's last, or
			/// stage 1 given the level data of stage levelOf.</summary>
			public static Stage Play(int number, bool facebook = false, string wait = "2.5", int levelOf = 1)
			{
				Game game = new Game();
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do(facebook ? "send BT_Facebook Click_Button" : "send BT_Guest Click_GuestMode");
				if (number == 1) GiveStage1TheLevelOf(levelOf);
				Stage stage = new Stage(game);
				GameObject.Find("GameStartManager").GetComponent<PP_GameStartManager>().GameStart(number);
				game.Do("wait " + wait);
				return stage;
			}

			public List<string> Errors { get { return Game.Host.Errors.Skip(errorsBefore).ToList(); } }

			/// <summary>Back on the world map, its stage popup showing the stage's end.</summary>
			public void AssertBackOnTheMap(string panel)
			{
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Contains(panel, Game.Screen("Popup_RankAndStage"));
			}

			public void Do(string command) { Game.Do(command); }
			public string Screen(string name) { return Game.Screen(name); }
			public void Dispose() { Game.Dispose(); }
		}

		/// <summary>The board is still: every cell of the 7 x 9 board holds a shown pudding at its place.</summary>
		static void AssertBoardFull()
		{
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
				{
					PP_Data_Pudding t = Tile(x, y);
					Assert.Equal(PP_DefType.PUDDING_TYPE.NORMAL, t.PuddingType);
					Assert.True(t.PuddingGameObject.activeInHierarchy, "no pudding at " + x + "," + y);
					Assert.Equal(new Vector3(x * 88, y * 88, -(x * 10 + y) / 1000f), t.PuddingGameObject.transform.localPosition);
				}
		}

		[Fact]
		public void ChainIsClearedThePuddingsAboveFallAndNewOnesDropIn()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.FromMap(21))
			{
				Assert.True(PP_GamePlayDatas.IsGamePlay);
				for (int x = 0; x < 7; x++)
					for (int y = 0; y < 9; y++)
						Assert.Equal(Stripe(y), Tile(x, y).PuddingColor);
				Assert.Equal("[Pudding_Red]", Player.Host.Describe(Tile(0, 0).PuddingGameObject.transform.Find("Img_Pudding").gameObject).Single());
				Assert.Equal(PP_DefType.PUDDING_MAGIC.VERTICAL, Tile(3, 3).PuddingMagicType);
				Assert.Equal("20", Text("UI/Moves/Label_Moves_Count"));
				Assert.Equal("0", Text("UI/Score/Label_Score_Count"));
				Assert.Equal("0 / 1", Text("UI/Goal/Label_Break_Count") + " " + Text("UI/Goal/Label_Slash") + " " + Text("UI/Goal/Label_Purpose_Count"));
				Assert.False(Shown("Slide_Goals/Switch"));

				string above = Tile(1, 1).PuddingGameObject.name;
				float squash = 1;
				Action watch = () => squash = Math.Min(squash, GameObject.Find(above).transform.localScale.y);
				Engine.LateFrame += watch;
				Drag(game.Game, 0, 0, 1, 0, 2, 0);
				Engine.LateFrame -= watch;

				Assert.Equal("19", Text("UI/Moves/Label_Moves_Count"));
				Assert.Equal("600", Text("UI/Score/Label_Score_Count"));
				AssertBoardFull();
				Assert.Equal(above, Tile(1, 0).PuddingGameObject.name);
				// It landed with the squash of PlayAnim_PuddingDown and is back to its full size.
				Assert.Equal(0.7f, squash, 2);
				Assert.Equal(Vector3.one, GameObject.Find(above).transform.localScale);
				for (int x = 0; x < 7; x++)
					for (int y = 0; y < 8; y++)
						Assert.Equal(Stripe(x < 3 ? y + 1 : y), Tile(x, y).PuddingColor);
				Assert.Contains(Tile(0, 8).PuddingColor, new[] { Red, Yellow, Orange });
				Assert.True(((PP_Pudding_Mover)UnityEngine.Object.FindObjectOfType(typeof(PP_Pudding_Mover))).AllowUseItem);
				Assert.False(Shown("Slide_LevelComp/Switch") || Shown("Slide_NoMoreMoves/Switch") || Shown("Slide_GameFailed/Switch"));
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void GoalsSlideShowsTheStagesScoreAtTheStart()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(21, wait: "1"))
			{
				Assert.Contains("\"SCORE 50000 POINTS!\"", game.Screen("Slide_Goals"));
				Assert.False(Shown("Slide_Goals/Switch/Main/Condition_2"));
				game.Do("wait 1.5");
				Assert.False(Shown("Slide_Goals/Switch"));
			}
		}

		/// <summary>Three same-coloured neighbours on the board, in drag order.</summary>
		static int[] FindChain()
		{
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
					foreach (int[] b in Around(x, y, Tile(x, y).PuddingColor))
						foreach (int[] c in Around(b[0], b[1], Tile(x, y).PuddingColor))
							if (c[0] != x || c[1] != y) return new[] { x, y, b[0], b[1], c[0], c[1] };
			return null;
		}

		static IEnumerable<int[]> Around(int x, int y, PP_DefType.PUDDING_COLOR color)
		{
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
					if ((dx != 0 || dy != 0) && PP_GamePlayDatas.IsValidPuddingTilePos(x + dx, y + dy) && Tile(x + dx, y + dy).PuddingColor == color)
						yield return new[] { x + dx, y + dy };
		}

		[Fact]
		public void ReachingTheGoalWinsTheStageWithItsStarsAndAHeartBack()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.FromMap(24))
			{
				int hearts = PP_PreferenceManager.GetHeartCount();
				Drag(game.Game, FindChain());

				Assert.Contains("Img_star01_full", game.Screen("Slide_LevelComp"));
				Assert.DoesNotContain("Img_star02_full", game.Screen("Slide_LevelComp"));
				game.Do("wait 3");
				Assert.Contains("Label_Score  \"600\"", game.Screen("Slide_LevelComp"));
				Assert.Equal(1, PP_PreferenceManager.GetStarCount(1));
				Assert.Equal(2, PP_PreferenceManager.GetLastClearStageNum());
				Assert.Equal(hearts + 1, PP_PreferenceManager.GetHeartCount());
				Assert.Equal("2", PP_GamePlayDatas.GAMEINFOs.game_level);
				Assert.Equal(1, PP_GamePlayDatas.Is_Success_GamePlay);
				Assert.Equal(1, game.Game.Host.Server.LogCount("m_stage_success_nf"));
				Assert.DoesNotContain("m_xml_game_end.php", game.Game.Host.Server.Requests);

				game.Do("wait 1.5");
				game.AssertBackOnTheMap("Success_Panel");
				// One star pays the stage's star_reward_1 (10 coins).
				Assert.Contains("RewardCoin  \"10\"", game.Screen("Success_Panel"));
				Assert.Equal("1010", PP_GamePlayDatas.GAMEINFOs.coin);
				game.Do("tap Popup_RankAndStage/Switch/Main/Success_Panel/BT_Continue");
				game.Do("wait 2");
				Assert.Contains("1Star  [stage_star_1]", game.Screen("Stage_1"));
				Assert.Contains("LevelBall  [levelball_score]", game.Screen("Stage_2"));
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void FacebookPlayersWinIsSentToTheServer()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(1, facebook: true, levelOf: 24))
			{
				Drag(game.Game, FindChain());
				Assert.Contains("m_xml_game_end.php", game.Game.Host.Server.Requests);
				Assert.Contains("Img_star01_full", game.Screen("Slide_LevelComp"));
				Assert.Equal("2", PP_GamePlayDatas.GAMEINFOs.game_level);
				Assert.Equal(1, PP_PreferenceManager.GetStarCount(1));
				Assert.Equal(0, game.Game.Host.Server.LogCount("m_stage_success_nf"));
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void OutOfMovesShowsNoMoreMovesAndClosingItFailsTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.FromMap(22))
			{
				Drag(game.Game, 0, 0, 1, 0, 2, 0);

				Assert.Equal(0, Moves());
				string slide = game.Screen("Slide_NoMoreMoves");
				Assert.Contains("Label_ConditionInfo_1_1  \"0\"", slide);
				Assert.Contains("icn_X", slide);
				Assert.Contains("Label_RubyCount  \"20\"", slide);

				game.Do("tap Slide_NoMoreMoves/Switch/Main/BT_Close");
				Assert.Equal(-1, PP_GamePlayDatas.Is_Success_GamePlay);
				game.AssertBackOnTheMap("You ran out of moves");
				Assert.Equal("1", PP_GamePlayDatas.GAMEINFOs.game_level);
				Assert.Equal(1, game.Game.Host.Server.LogCount("m_stage_fail_nf"));
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void FailPopupShowsNoGoalOfAStagePlayedBefore()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(3))
			{
				game.Do("tap BT_Pause");
				game.Do("tap PopUp_GamePause/Img_Background/BT_Exit");
				GiveStage1TheLevelOf(22);
				GameObject.Find("GameStartManager").GetComponent<PP_GameStartManager>().GameStart(1);
				game.Do("wait 2.5");
				Drag(game.Game, 0, 0, 1, 0, 2, 0);
				game.Do("tap Slide_NoMoreMoves/Switch/Main/BT_Close");
				game.AssertBackOnTheMap("LEVEL 1");
				Assert.False(Shown("Popup_RankAndStage/Switch/Main/Fail_Panel/checkBox_2"));
			}
		}

		[Fact]
		public void NoChainLeftShowsGameFailedWhichClosesByItselfAndFailsTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(23))
			{
				Drag(game.Game, 0, 0, 1, 0, 2, 0);

				Assert.Equal(4, Moves());
				Assert.Contains("Label_ConditionInfo_1_1  \"0\"", game.Screen("Slide_GameFailed"));
				Assert.Equal(0, PP_GamePlayDatas.Is_Success_GamePlay);
				game.Do("wait 3");
				Assert.Equal(-2, PP_GamePlayDatas.Is_Success_GamePlay);
				game.AssertBackOnTheMap("Fail_Panel");
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void ChainOfTwoDoesNothingAndDraggingBackShortensTheChain()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(21))
			{
				Drag(game.Game, 0, 0, 1, 0);
				Assert.Equal(20, Moves());
				Assert.Equal(0, Score());
				AssertBoardFull();
				Assert.Equal(Red, Tile(0, 0).PuddingColor);

				string fourth = Tile(3, 0).PuddingGameObject.name;
				Drag(game.Game, 0, 0, 1, 0, 2, 0, 3, 0, 2, 0);
				Assert.Equal(19, Moves());
				Assert.Equal(600, Score());
				Assert.Equal(fourth, Tile(3, 0).PuddingGameObject.name);
				Assert.Equal(Red, Tile(3, 0).PuddingColor);
				Assert.Equal(Yellow, Tile(2, 0).PuddingColor);
				Assert.Empty(game.Errors);
			}
		}

		[Fact]
		public void SkippedCellsOfTheColourJoinTheChainAndSevenMakeAMagicPudding()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(21))
			{
				// The drag moves in three steps from one end of the red bottom row to the other,
				// touching every other cell: the path between them is found.
				Drag(game.Game, 0, 0, 6, 0);
				Assert.Equal(19, Moves());
				Assert.Equal(3 * 200 + 3 * 250 + 300, Score());
				game.Do("wait 0.5"); // the last landings' bounce
				AssertBoardFull();
				for (int x = 0; x < 7; x++) Assert.Equal(Yellow, Tile(x, 0).PuddingColor);
				int magic = 0;
				for (int x = 0; x < 7; x++)
					for (int y = 0; y < 9; y++)
						if (Tile(x, y).PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL) magic++;
				Assert.Equal(2, magic);

				// A cell of the colour that no same-coloured path reaches does not join.
				Drag(game.Game, 0, 0, 0, 3);
				Assert.Equal(19, Moves());
				Assert.Empty(game.Errors);
			}
		}

		/// <summary>The path PathFindManager finds between two red cells of a board drawn top row
		/// first ('#' red, '.' yellow), or "none".</summary>
		static string Path(string picture, int x0, int y0, int x1, int y1)
		{
			string[] rows = picture.Split('/');
			PP_GamePlayDatas.InitTiles();
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
				{
					PP_Data_Pudding t = Tile(x, y);
					t.PosX = x;
					t.PosY = y;
					t.AllowTouch = true;
					t.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
					t.PuddingColor = rows[8 - y][x] == '#' ? Red : Yellow;
				}
			GameObject go = new GameObject("PathFindManager");
			PathFindManager finder = go.AddComponent<PathFindManager>();
			finder.mPP_PuddingDragManager = go.AddComponent<PP_PuddingDragManager>();
			List<Data_PuddingPos> path = finder.FindShortestDistance(x0, y0, x1, y1);
			return path == null ? "none" : string.Join(" ", path.Select(p => p.PosX + "," + p.PosY));
		}

		[Fact]
		public void PathFindingFollowsTheColourAroundOtherColours()
		{
			if (Isolated.Elsewhere(this)) return;
			using (new Game())
			{
				const string empty = "......./......./......./......./......./";
				Assert.Equal("0,0 1,0 2,0", Path(empty + "......./......./......./###....", 0, 0, 2, 0));
				Assert.Equal("0,0 1,0 2,1 1,2 0,2", Path(empty + "......./###..../..#..../###....", 0, 0, 0, 2));
				Assert.Equal("0,0 0,1 0,2 1,3 2,3 3,3 4,2 4,1 5,0 6,0", Path(empty + "#####../#...#../#...#../#...###", 0, 0, 6, 0));
				Assert.Equal("none", Path(empty + "......./......./......./#.#....", 0, 0, 2, 0));
			}
		}

		[Fact]
		public void MagicPuddingAtTheChainsEndClearsItsColumn()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(21))
			{
				Drag(game.Game, 1, 3, 2, 3, 3, 3);
				// Three chained (200 each, the magic one included) and the other eight of column 3 (50 each).
				Assert.Equal(3 * 200 + 8 * 50, Score());
				Assert.Equal(19, Moves());
				game.Do("wait 0.5");
				AssertBoardFull();
				Assert.Empty(game.Errors);
			}
		}

		static List<string> Hinted()
		{
			List<string> hinted = new List<string>();
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
					if (Tile(x, y).PuddingClass.Img_Eye.gameObject.activeSelf) hinted.Add(x + "," + y);
			return hinted;
		}

		[Fact]
		public void AfterFiveSecondsWithoutAMoveAChainIsHinted()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(21))
			{
				Assert.Empty(Hinted());
				game.Do("wait 2.6");
				Assert.Equal(new[] { "0,0", "1,0", "2,0", "3,0", "4,0", "5,0", "6,0" }, Hinted());

				// A move starts the five seconds again.
				Drag(game.Game, 0, 1, 1, 1);
				game.Do("wait 3.5");
				Assert.Empty(Hinted());
				game.Do("wait 0.8");
				Assert.NotEmpty(Hinted());
			}
		}

		[Fact]
		public void WinWithMovesLeftPlaysTheParadeBeforeTheStars()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = Stage.Play(24))
			{
				Drag(game.Game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(4, Moves());
				game.Do("wait 12");
				Assert.Equal(0, Moves());
				Assert.True(Score() >= 1500, "score " + Score());
				string slide = game.Screen("Slide_LevelComp");
				Assert.Contains("Img_star03_full", slide);
				Assert.Equal(3, PP_PreferenceManager.GetStarCount(24));
				// Not the player's top stage: the reached stage stays.
				Assert.Equal("1", PP_GamePlayDatas.GAMEINFOs.game_level);
				Assert.Equal(1, PP_PreferenceManager.GetLastClearStageNum());
				Assert.Empty(game.Errors);
			}
		}
	}
}
