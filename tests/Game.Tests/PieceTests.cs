// Board pieces and obstacles: each family played through its stage of the server data (stages
// 25-38, past MOBILE_MAX_LEVEL, started as the stage popup's Play does). Their boards are red
// puddings (every pudding that drops in is red too) around the pieces, so chains are known: a move
// next to a piece, then the piece's rule on the board once the turn is over.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using T = PP_DefType.PUDDING_TYPE;
using static Game.Tests.Board;

namespace Game.Tests
{
	public class PieceTests
	{
		/// <summary>A guest's stage, started with PP_GameStartManager.GameStart, the goals slide closed.</summary>
		sealed class Stage : IDisposable
		{
			public readonly Game Game;

			public Stage(int number, Action beforeStart = null)
			{
				Game = new Game();
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				Game.Do("send BT_Guest Click_GuestMode");
				if (beforeStart != null) beforeStart();
				GameObject.Find("GameStartManager").GetComponent<PP_GameStartManager>().GameStart(number);
				Game.Do("wait 2.5");
			}

			/// <summary>A drag over these cells' puddings, then game time until the turn is over (the
			/// fall, the refill and every piece's turn).</summary>
			public void Move(params int[] xy)
			{
				Drag(Game, xy);
				Settle();
			}

			public void Settle()
			{
				PP_Pudding_Mover mover = GameObject.Find("PuddingMover").GetComponent<PP_Pudding_Mover>();
				for (int i = 0; i < 40 && !(mover.AllowUseItem && mover.IsMove()); i++) Game.Do("wait 0.25");
				Assert.True(mover.AllowUseItem, "the turn does not end");
			}

			/// <summary>What the piece at this cell shows: its active parts, with their sprites and
			/// labels, as `show` prints them.</summary>
			public string Look(int x, int y) { return Game.Screen(Name(x, y)); }

			public void Do(string command) { Game.Do(command); }
			public string Screen(string name) { return Game.Screen(name); }
			public void Dispose() { Game.Dispose(); }
		}

		/// <summary>The cells holding a piece of this type, as "x,y".</summary>
		static List<string> Cells(T type)
		{
			List<string> cells = new List<string>();
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
					if (Tile(x, y).PuddingType == type) cells.Add(x + "," + y);
			return cells;
		}

		static int[] Cell(T type) { return Assert.Single(Cells(type)).Split(',').Select(int.Parse).ToArray(); }

		/// <summary>The goal label, "done / goal".</summary>
		static string Goal() { return Text("UI/Goal/Label_Break_Count") + " / " + Text("UI/Goal/Label_Purpose_Count"); }

		static void AssertNoErrors(Stage game) { Assert.Empty(game.Game.Host.Errors); }

		[Fact]
		public void TargetsLoseAShieldPerClearBesideThemAndBreakingTwoWinsTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			// Stages 3, 5 and 7 opened, so the map the stage returns to shows their missions' balls.
			using (Stage game = new Stage(25, () => PP_GamePlayDatas.GAMEINFOs.game_level = "9"))
			{
				Assert.Equal("0 / 2", Goal());
				Assert.True(Shown("UI/Goal/Goal_Candy"));
				Assert.Contains("[Candy_Ice_3]", game.Look(3, 0));

				// Under the chain: the bare target breaks, the others lose one shield each.
				game.Move(0, 1, 1, 1, 2, 1);
				Assert.Equal("1 / 2", Goal());
				Assert.Equal(new[] { T.TARGET, T.TARGET_SHIELD_1, T.TARGET_SHIELD_3 }, new[] { Tile(1, 0), Tile(2, 0), Tile(3, 0) }.Select(t => t.PuddingType));
				Assert.Equal(T.NORMAL, Tile(0, 0).PuddingType);
				Assert.Equal(3 * 200 + 3 * 200, Score());
				Assert.Contains("[Candy]", game.Look(1, 0));
				// The thrown candy has reached the goal and is gone.
				game.Do("wait 1");
				Assert.DoesNotContain(GameObject.Find("Board/PuddingEffectCanvas").transform.Cast<Transform>(), t => t.gameObject.activeSelf);

				game.Move(1, 1, 2, 1, 3, 1);
				Assert.Equal("2 / 2", Goal());
				Assert.Equal(new[] { T.TARGET, T.TARGET_SHIELD_2 }, new[] { Tile(2, 0), Tile(3, 0) }.Select(t => t.PuddingType));

				game.Do("wait 12");
				Assert.Contains("Img_star01_full", game.Screen("Slide_LevelComp"));
				Assert.Equal(1, PP_GamePlayDatas.Is_Success_GamePlay);
				game.Do("wait 5");
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Contains("[levelball_collect]", game.Screen("Stage_3"));
				Assert.Contains("[levelball_chocolate]", game.Screen("Stage_5"));
				Assert.Contains("[levelball_bringdown]", game.Screen("Stage_7"));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TraysReachingTheBottomRowAreBroughtDownNewOnesDropInAndTheLastWinsTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(26))
			{
				Assert.Equal("0 / 4", Goal());
				Assert.True(Shown("UI/Goal/Goal_Icecream"));
				Assert.Equal(new[] { "0,1", "1,1", "6,1" }, Cells(T.BRING));
				Assert.Equal(7, GameObject.Find("Board/BringDownPointCanvas").transform.childCount);

				// The two trays above the chain drop onto the bottom row and are taken to the goal.
				// Two are still to bring with one on the board, so a new one drops in at the top.
				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal("2 / 4", Goal());
				List<string> trays = Cells(T.BRING);
				Assert.Equal(2, trays.Count);
				Assert.Equal("6,1", trays[1]);
				Assert.EndsWith(",8", trays[0]);

				// One to bring and one on the board: none drops in.
				game.Move(4, 0, 5, 0, 6, 0);
				Assert.Equal("3 / 4", Goal());
				Assert.Equal(trays[0], Assert.Single(Cells(T.BRING)));

				// The puddings under the last tray cleared, three at a time.
				for (int i = 0; i < 4 && Cells(T.BRING).Count > 0; i++)
				{
					int[] tray = Cell(T.BRING);
					int x = tray[0], y = tray[1], side = x < 6 ? x + 1 : x - 1;
					if (y >= 3) game.Move(x, y - 1, x, y - 2, x, y - 3);
					else if (y == 2) game.Move(x, 1, x, 0, side, 0);
					else game.Move(x, 0, side, 0, side, 1);
				}
				Assert.Equal("4 / 4", Goal());
				game.Do("wait 12");
				Assert.Contains("Img_star01_full", game.Screen("Slide_LevelComp"));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void ChocolateLosesALayerPerPuddingClearedOnItTheHammerBreaksBareChocolateAndTheLastWins()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(27))
			{
				Func<int, PP_DefType.TARGET_CHOCOLATE> choco = x => PP_GamePlayDatas.ExternalTile[x, 0].TargetChocolate;
				Assert.Equal("0 / 4", Goal());
				Assert.True(Shown("UI/Goal/Goal_Chocolate"));
				Assert.Equal(T.EMPTY_2, Tile(6, 0).PuddingType);

				// Bare chocolate: the hammer hits it where no pudding covers it.
				game.Do("send PP_BT_Itm_hammer Click_Item");
				game.Do("tap " + PP_GamePlayDatas.ExternalTile[6, 0].PuddingGameObject.name);
				game.Settle();
				Assert.Equal(PP_DefType.TARGET_CHOCOLATE.NORMAL, choco(6));
				Assert.Equal("1 / 4", Goal());

				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal("2 / 4", Goal());
				Assert.Equal(new[] { PP_DefType.TARGET_CHOCOLATE.NORMAL, PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1, PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 }, new[] { choco(0), choco(1), choco(2) });
				Assert.Contains("[Chocolate_2]", game.Screen("Board/ChocolateCanvas/" + PP_GamePlayDatas.ExternalTile[2, 0].PuddingGameObject.name));

				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal("3 / 4", Goal());
				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal("4 / 4", Goal());
				Assert.Equal(0, GameObject.Find("Board/ChocolateCanvas").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<Chocolate>() != null));
				game.Do("wait 12");
				Assert.Contains("Img_star01_full", game.Screen("Slide_LevelComp"));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void IceThawsInTheChainSnowMeltsBesideItAndASnowBombHitThreeTimesFreezesItsNeighbours()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(28))
			{
				string ice = Name(0, 0);
				Assert.Contains("Img_Ice", game.Look(0, 0));
				game.Move(0, 0, 1, 0, 2, 0);
				// The iced puddings only lose their ice; the snow ice and snow beside the chain melt.
				Assert.Equal(ice, Name(0, 0));
				Assert.Equal(new[] { T.NORMAL, T.NORMAL, T.NORMAL }, new[] { Tile(0, 0), Tile(1, 0), Tile(3, 0) }.Select(t => t.PuddingType));
				Assert.DoesNotContain("Img_Ice", game.Look(0, 0));
				Assert.Empty(Cells(T.SNOW).Concat(Cells(T.SNOWICE)));
				Assert.Equal(200, Score());

				PP_Pudding bomb = Tile(6, 4).PuddingClass;
				Assert.Equal(1, bomb.SnowBombCount);
				game.Move(3, 4, 4, 4, 5, 4);
				game.Move(3, 4, 4, 4, 5, 4);
				Assert.Equal(3, bomb.SnowBombCount);
				Assert.Contains("Ob_Snowman_idle_3", game.Look(6, 4));
				Assert.Empty(Cells(T.ICE));
				game.Move(3, 4, 4, 4, 5, 4);
				Assert.Equal(1, bomb.SnowBombCount);
				Assert.Equal(new[] { "5,3", "5,4", "5,5", "6,3", "6,5" }, Cells(T.ICE));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void CheeseAndMoldLoseALayerPerClearBesideThem()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(29))
			{
				Assert.Contains("[Cheese_1]", game.Look(0, 0));
				Assert.Contains("[Cheese_2]", game.Look(1, 0));
				game.Move(0, 1, 1, 1, 2, 1);
				// The cheese gets bitten, the half cheese and the thin mold go (200 each).
				Assert.Equal(new[] { T.CHEESE, T.NORMAL, T.NORMAL, T.MOLD_2, T.MOLD_3 }, Enumerable.Range(0, 5).Select(x => Tile(x, 0).PuddingType));
				Assert.Equal(2, Tile(0, 0).PuddingLevel);
				Assert.Contains("[Cheese_2]", game.Look(0, 0));
				Assert.Equal(3 * 200 + 2 * 200, Score());

				game.Move(2, 1, 3, 1, 4, 1);
				Assert.Equal(new[] { T.MOLD_1, T.MOLD_2 }, new[] { Tile(3, 0), Tile(4, 0) }.Select(t => t.PuddingType));
				Assert.Contains("[Mold]", game.Look(3, 0));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void AGermBesideAClearGoesGermsSpreadAndTheDishMakesOneWhenNoneIsLeft()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(30))
			{
				game.Move(0, 0, 1, 0, 2, 0);
				// Cleared beside the chain, so none spreads and the dish waits this turn.
				Assert.Empty(Cells(T.BACTERIA));
				Assert.Equal(0, PP_GamePlayDatas.BacteriaPuddingCount);

				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Contains(Assert.Single(Cells(T.BACTERIA)), new[] { "5,8", "6,7" });

				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal(2, Cells(T.BACTERIA).Count);
				Assert.Equal(2, PP_GamePlayDatas.BacteriaPuddingCount);
				Assert.Equal(new[] { "6,8" }, Cells(T.BACTERIADISH));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void InkBlackensAPuddingTheCandyDishMakesACandyAndTheChameleonTakesAColourOfThePool()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(31))
			{
				Assert.Equal(PP_DefType.PUDDING_COLOR.PURPLE, Tile(6, 8).PuddingColor);
				Assert.Contains("[Hat]", game.Look(6, 8));
				// The chain passes under the candy dish and beside the ink pot.
				game.Move(0, 0, 1, 0, 2, 0);
				int[] candy = Cell(T.TARGET);
				Assert.Contains("[Candy]", game.Look(candy[0], candy[1]));
				int[] black = Cells(T.NORMAL).Select(c => c.Split(',').Select(int.Parse).ToArray()).Single(c => Tile(c[0], c[1]).PuddingColor == PP_DefType.PUDDING_COLOR.BLACK);
				Assert.Contains("[Pudding_Black]", game.Look(black[0], black[1]));
				Assert.Equal(T.CHAMELEON, Tile(6, 8).PuddingType);
				Assert.Equal(PP_DefType.PUDDING_COLOR.RED, Tile(6, 8).PuddingColor);
				Assert.Contains("[Pudding_Red]", game.Look(6, 8));
				Assert.Equal(new[] { "0,1" }, Cells(T.CANDYDISH));
				Assert.Equal(new[] { "3,0" }, Cells(T.INK));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TheSpiderHopsLeavingAWebAChainTearsWebsAndAClearBesideTheSpiderStunsIt()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(32))
			{
				string webbed = Name(0, 0);
				game.Move(0, 0, 1, 0, 2, 0);
				// The webbed pudding stays, freed; the spider hops to a pudding beside it.
				Assert.Equal(webbed, Name(0, 0));
				Assert.Equal(T.NORMAL, Tile(0, 0).PuddingType);
				Assert.DoesNotContain("Web", game.Look(0, 0));
				int[] spider = Cell(T.SPIDER);
				Assert.Contains(spider[0] + "," + spider[1], new[] { "5,8", "5,7", "6,7" });
				Assert.Equal(new[] { "6,8" }, Cells(T.SPIDER_WEB));
				Assert.Contains("web_normal", game.Look(6, 8));

				game.Move(spider[0], spider[1] - 1, spider[0], spider[1] - 2, spider[0], spider[1] - 3);
				Assert.Equal(spider, Cell(T.SPIDER));
				Assert.Equal(SpiderManager.SpiderState.WaitTrun, Tile(spider[0], spider[1]).PuddingClass.CurSpiderState);
				Assert.Contains("spider_stun", game.Look(spider[0], spider[1]));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TheGhostEatsATargetTheNinjaShootsOneAndAClearBesideTheGhostStunsIt()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(33))
			{
				string ghost = Name(0, 0);
				game.Move(2, 4, 3, 4, 4, 4);
				// Neither target counts for the goal.
				Assert.Empty(Cells(T.TARGET));
				Assert.Equal("0 / 2", Goal());
				Assert.Equal(new[] { "1,0" }, Cells(T.GHOST));
				Assert.Equal(ghost, Name(1, 0));
				Assert.Equal(new[] { "6,0" }, Cells(T.NINJA));

				game.Move(2, 0, 3, 0, 4, 0);
				Assert.Equal(new[] { "1,0" }, Cells(T.GHOST));
				Assert.Equal(1, Tile(1, 0).GhostIsStun);
				Assert.Contains("Ghost_Stun", game.Look(1, 0));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void CannonsFireOnTheirTurnAndTheThreeTurnCannonClearsItsRow()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(34))
			{
				string ice = Name(5, 4);
				// Moves on the top row leave the cannons' rows where they are.
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Contains("cannon_1turn_idle", game.Look(0, 4));
				Assert.Contains("cannon_1turn_idle", game.Look(0, 6));
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Contains("cannon_2turn_idle", game.Look(0, 4));
				Assert.Contains("cannon_idle", game.Look(0, 6));
				Assert.Equal(T.MOLD_1, Tile(3, 4).PuddingType);
				Assert.Equal(2 * 600, Score());

				// The row is cleared: the mold goes, the ice thaws, and the magic pudding in it
				// clears its column too (50 a pudding, 200 for itself).
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Contains("cannon_idle", game.Look(0, 4));
				Assert.Empty(Cells(T.MOLD_1));
				Assert.Empty(Cells(T.ICE));
				Assert.Equal(T.NORMAL, GameObject.Find(ice).GetComponent<PP_Pudding>().GetPuddingType());
				Assert.Equal(3 * 600 + 8 * 50 + 200, Score());
				Assert.Equal(new[] { T.CANNON_3, T.CANNON_2 }, new[] { Tile(0, 4), Tile(0, 6) }.Select(t => t.PuddingType));
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Contains("cannon_1turn_idle", game.Look(0, 4));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TheTimeBombGoesOffOnItsFifthTurnClearingTheCellsAroundIt()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(35))
			{
				string ice = Name(4, 3), above = Name(3, 5), aboveLeft = Name(2, 5);
				for (int turn = 2; turn <= 5; turn++)
				{
					game.Move(4, 8, 5, 8, 6, 8);
					Assert.Equal(turn, Tile(3, 3).PuddingLevel);
					Assert.Contains("[Cloud_" + turn + "]", game.Look(3, 3));
				}
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Contains("[Cloud_1]", game.Look(3, 3));
				Assert.Equal(T.TIME_BOMB, Tile(3, 3).PuddingType);
				// The puddings around it are gone, those above dropped in; the ice only thawed.
				Assert.Equal(above, Name(3, 4));
				Assert.Equal(aboveLeft, Name(2, 2));
				Assert.Equal(ice, Name(4, 2));
				Assert.Empty(Cells(T.ICE));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TimePuddingsCountDownAndGoOffWhenTheCountRunsOutLosingTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(36))
			{
				Assert.Contains("TimePudding_Count  \"2\"", game.Screen(Name(0, 0)));
				// One of the two cleared in the chain; the other counts down.
				game.Move(3, 4, 4, 4, 5, 4);
				Assert.Equal(new[] { "0,0" }, Cells(T.TIME_NORMAL));
				Assert.Equal(1, PP_GamePlayDatas.TimePudding_Current_PuddingCount);
				Assert.Contains("TimePudding_Count  \"1\"", game.Screen(Name(0, 0)));
				Assert.False(Shown("Slide_BombExplode/Switch"));

				game.Move(4, 8, 5, 8, 6, 8);
				game.Do("wait 1");
				Assert.Equal(0, PP_GamePlayDatas.TimePudding_Current_ScoreCount);
				Assert.Contains("Label_ConditionInfo_1_1  \"0\"", game.Screen("Slide_BombExplode"));
				Assert.Equal(18, GameObject.Find("GameMoveManager").GetComponent<PP_GameMoveManager>().CurrentMoves);

				game.Do("tap Slide_BombExplode/Switch/Main/BT_Close");
				game.Do("wait 2");
				Assert.Equal(-3, PP_GamePlayDatas.Is_Success_GamePlay);
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Contains("You did not remove", game.Screen("Popup_RankAndStage"));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void TheRotatorTurnsItsNeighboursOneStepClockwiseEachTurn()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(37))
			{
				// Its ring from the upper left, clockwise.
				int[][] ring = { new[] { 2, 5 }, new[] { 3, 5 }, new[] { 4, 5 }, new[] { 4, 4 }, new[] { 4, 3 }, new[] { 3, 3 }, new[] { 2, 3 }, new[] { 2, 4 } };
				string[] before = ring.Select(c => Name(c[0], c[1])).ToArray();
				game.Move(4, 8, 5, 8, 6, 8);
				Assert.Equal(before.Skip(7).Concat(before.Take(7)), ring.Select(c => Name(c[0], c[1])));
				Assert.Equal(PP_DefType.PUDDING_COLOR.YELLOW, Tile(3, 5).PuddingColor);
				Assert.Equal(new Vector2(264, 440), (Vector2)Tile(3, 5).PuddingGameObject.transform.localPosition);
				Assert.Equal(new[] { "3,4" }, Cells(T.ROTATOR));
				AssertNoErrors(game);
			}
		}

		[Fact]
		public void AMagicBlastChasesAButterflyOffOthersFlyOnAndAWarpHoleCarriesPuddingsThrough()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Stage game = new Stage(38))
			{
				string caught = Name(0, 0);
				Assert.Contains("ButterFly_Idle", game.Look(0, 0));
				// The chain ends on the magic pudding, whose blast clears column 0.
				game.Move(2, 3, 1, 3, 0, 3);
				Assert.Equal(caught, Name(0, 0));
				Assert.Equal(T.NORMAL, Tile(0, 0).PuddingType);
				Assert.DoesNotContain("ButterFly", game.Look(0, 0));
				Assert.Contains(Assert.Single(Cells(T.BUTTERFLY)), new[] { "5,0", "6,1" });
				Assert.Equal(1, PP_GamePlayDatas.ButterFlyCount);
				Assert.Equal(T.NORMAL, Tile(6, 0).PuddingType);

				// Column 3 drops by one: the pudding at the warp in comes out at the warp out.
				string[] column = Enumerable.Range(0, 9).Select(y => y == 4 ? null : Name(3, y)).ToArray();
				game.Move(2, 0, 3, 0, 4, 0);
				Assert.Equal(new[] { column[1], column[2], column[3], column[5], column[6] }, new[] { 0, 1, 2, 3, 5 }.Select(y => Name(3, y)));
				Assert.Equal(T.EMPTY_1, Tile(3, 4).PuddingType);
				Assert.Equal(2, GameObject.Find("Board/WarpHoleCanvas").transform.childCount);

				// The blast's mark went with its turn: a chain through the pudding it freed scores 200 each.
				int score = Score();
				game.Move(0, 0, 1, 0, 2, 0);
				Assert.Equal(score + 3 * 200, Score());
				AssertNoErrors(game);
			}
		}
	}
}
