// The items and controls of a running stage: hammer, wand, swap, friend help, boosters bought with
// jewels, five more moves or bomb turns, undo, pause, the in-game settings (retry, exit) and the
// speed button. Each test plays stage 1 with the board of stage 21 of the server data: rows of one
// colour (red, yellow, orange from the bottom up) and a red magic pudding at (3, 3).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Board;

namespace Game.Tests
{
	/// <summary>
	/// The tests touch the board only through the Board helpers. Cell coordinates run (x, y) over
	/// seven columns and nine rows, with y = 0 as the bottom row.
	/// </summary>
	public class ItemTests
	{
		/// <summary>
		/// These are short aliases for the three colours of the striped board.
		/// </summary>
		const PP_DefType.PUDDING_COLOR Red = PP_DefType.PUDDING_COLOR.RED;
		const PP_DefType.PUDDING_COLOR Yellow = PP_DefType.PUDDING_COLOR.YELLOW;
		const PP_DefType.PUDDING_COLOR Orange = PP_DefType.PUDDING_COLOR.ORANGE;

		/// <summary>A guest who has reached stage 20, so the hammer, wand and swap are open, plays
		/// stage 1 from the map (its popup's Play), the stage given stage 21's board, moves and goal,
		/// then what level changes. A Facebook player's map opens with its own popups over the stages,
		/// so the stage starts as Play starts it (PP_GameStartManager.GameStart).</summary>
		static Game Play(bool facebook = false, Action<PP_GAME> level = null)
		{
			Game game = new Game();
			PlayerPrefs.SetInt("PlayTutorial_1", 1);
			// The facebook flag picks which login button gets the click.
			game.Do(facebook ? "send BT_Facebook Click_Button" : "send BT_Guest Click_GuestMode");
			// The level is set after the login has filled GAMEINFOs and before stage 1's data is
			// replaced.
			PP_GamePlayDatas.GAMEINFOs.game_level = "20";
			GiveStage1TheLevelOf(21);
			// level receives GAMEs[0], stage 1's entry, after it has been given stage 21's data.
			// Its changes therefore override stage 21's values.
			if (level != null) level(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[0]);
			if (facebook) GameObject.Find("GameStartManager").GetComponent<PP_GameStartManager>().GameStart(1);
			else
			{
				// The guest path goes through the map: it closes the new-stage popup, then taps
				// the stage and Play.
				game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
				game.Do("tap Stage_1");
				game.Do("tap BT_Play");
			}
			// The caller owns the returned game and disposes of it in its own using block.
			game.Do("wait 2.5");
			return game;
		}

		/// <summary>
		/// First throws InvalidOperationException if no item has the given iid. The count comes
		/// back as text.
		/// </summary>
		static string Stock(string iid) { return PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.First(i => i.iid == iid).leftCount; }

		/// <summary>
		/// This writes the client's own copy of the stock, with no server call.
		/// </summary>
		static void SetStock(string iid, string count) { PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.First(i => i.iid == iid).leftCount = count; }

		/// <summary>
		/// Every one of the 7 x 9 = 63 cells is walked, and each cell whose magic type is not
		/// NORMAL is counted. The friend-help test compares this count before and after the help.
		/// </summary>
		static int MagicCount()
		{
			int n = 0;
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 9; y++)
					if (Tile(x, y).PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL) n++;
			return n;
		}

		// ---- hammer ----

		[Fact]
		public void HammerArmedByItsButtonDestroysTheTappedPuddingAndSpendsOne()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				// The starting hammer stock of 3 is shown on the button.
				Assert.Equal("3", Text("BT_Itm_hammer/CountBg/Label_ItemCount02"));
				game.Do("tap BT_Itm_hammer");
				Assert.True(Shown("PP_BT_Itm_hammer/Mask"));
				// The name above the target is kept, to check later that this piece falls into the
				// emptied cell.
				string above = Name(5, 1);
				game.Do("tap " + Name(5, 0));
				game.Do("wait 1");

				Assert.Equal("2", Stock("5"));
				Assert.Equal("2", Text("BT_Itm_hammer/CountBg/Label_ItemCount02"));
				Assert.False(Shown("PP_BT_Itm_hammer/Mask"));
				Assert.Equal(above, Name(5, 0));
				// (5, 0) now holds the yellow piece that was at (5, 1).
				Assert.Equal(Yellow, Tile(5, 0).PuddingColor);
				// Moves stays at 20, so the hammer does not cost a move.
				Assert.Equal(20, Moves());
				Assert.Equal(1, PP_GamePlayDatas.mGameEndLogData.ingameitem1);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void FacebookPlayersHammerTakesATicketAndSpendsTheServersStock()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play(true))
			{
				game.Do("tap BT_Itm_hammer");
				game.Do("tap " + Name(5, 0));
				game.Do("wait 1");

				string[] asked = game.Host.Server.Requests.ToArray();
				// IndexOf takes the first ticket request and LastIndexOf the last use request, so
				// the ticket has to come before the use.
				Assert.True(Array.IndexOf(asked, "m_ticket.php") < Array.LastIndexOf(asked, "m_xml_use_item.php"));
				Assert.Equal("2", Stock("5"));
				Assert.Equal(Yellow, Tile(5, 0).PuddingColor);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void WithNoStockTheItemOffersThreeForJewels()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				// With a stock of 0, the tap opens the booster shop instead of arming the hammer.
				SetStock("5", "0");
				game.Do("tap BT_Itm_hammer");
				Assert.False(Shown("PP_BT_Itm_hammer/Mask"));
				Assert.Contains("Label_ItemName  \"Magic Hammer\"", game.Screen("Popup_BuyBooster"));
				// The buy popup lists the hammer's three-pack at 20 jewels.
				Assert.Contains("Label_RubyCount  \"20\"", game.Screen("Popup_BuyBooster"));

				game.Do("tap Popup_BuyBooster/Switch/Main/BT_Buy");
				Assert.False(Shown("Popup_BuyBooster/Switch"));
				Assert.Equal("3", Stock("5"));
				// The 20 jewels are taken from the guest's count, leaving "10".
				Assert.Equal("10", PP_GamePlayDatas.GAMEINFOs.jewel);
				Assert.Equal("3", Text("BT_Itm_hammer/CountBg/Label_ItemCount02"));

				// The bought hammer is used at once.
				game.Do("tap BT_Itm_hammer");
				Assert.True(Shown("PP_BT_Itm_hammer/Mask"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void WithTooFewJewelsBuyingOpensTheJewelShop()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				SetStock("6", "0");
				// 11 jewels is too few for the wand, so Buy sends the player to the jewel shop.
				PP_GamePlayDatas.GAMEINFOs.jewel = "11";
				game.Do("tap BT_Itm_wand");
				game.Do("tap Popup_BuyBooster/Switch/Main/BT_Buy");

				Assert.Contains("Label  \"1,450\"", game.Screen("Popup_Ruby"));
				// The booster popup stays open underneath the jewel shop.
				Assert.True(Shown("Popup_BuyBooster/Switch"));
				Assert.Equal("0", Stock("6"));
				// A failed purchase changes neither the stock nor the jewel count.
				Assert.Equal("11", PP_GamePlayDatas.GAMEINFOs.jewel);
				game.Do("tap Popup_Ruby/Switch/Main/BT_Close");
				Assert.False(Shown("Popup_Ruby/Switch"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void FacebookPlayerBuysABoosterFromTheServer()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play(true))
			{
				// Only the client's stock is zeroed. The count afterwards comes from the server's
				// reply, as the comment below says.
				SetStock("7", "0");
				game.Do("tap BT_Itm_swap");
				game.Do("tap Popup_BuyBooster/Switch/Main/BT_Buy");

				Assert.Contains("m_xml_exchange_jewel.php", game.Host.Server.Requests);
				Assert.False(Shown("Popup_BuyBooster/Switch"));
				// The server's stock: three at the start and three bought.
				Assert.Equal("6", Stock("7"));
				// The jewel count afterwards is also the server's.
				Assert.Equal("12", PP_GamePlayDatas.GAMEINFOs.jewel);
				Assert.Empty(game.Host.Errors);
			}
		}

		// ---- wand and swap ----

		[Fact]
		public void WandClearsEveryPieceOfTheTappedColour()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				game.Do("tap BT_Itm_wand");
				// Row 1 of the board is yellow, so the wand is aimed at yellow.
				game.Do("tap " + Name(2, 1));
				game.Do("wait 2");

				Assert.Equal("2", Stock("6"));
				Assert.Equal(20, Moves());
				// The yellow rows 1, 4 and 7 are gone: red and orange rows fell in their place.
				for (int x = 0; x < 7; x++)
					for (int y = 0; y < 6; y++)
						Assert.Equal(y % 2 == 0 ? Red : Orange, Tile(x, y).PuddingColor);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void SwapExchangesTheTwoTappedPieces()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				string red = Name(4, 0), yellow = Name(4, 1);
				game.Do("tap BT_Itm_swap");
				game.Do("tap " + red);
				// The first pick is only marked: the stock is still 3 until the second tap.
				Assert.True(Shown("ItemEffects/Item_Select_A"));
				Assert.Equal("3", Stock("7"));
				game.Do("tap " + yellow);

				Assert.Equal("2", Stock("7"));
				Assert.Equal(yellow, Name(4, 0));
				Assert.Equal(red, Name(4, 1));
				Assert.Equal(Yellow, Tile(4, 0).PuddingColor);
				// Cells are 88 units apart, so the red piece now at (4, 1) must sit at (352, 88).
				Assert.Equal(new Vector2(4 * 88, 88), (Vector2)GameObject.Find(red).transform.localPosition);
				Assert.False(Shown("ItemEffects/Item_Select_A"));
				Assert.Equal(20, Moves());
				Assert.Empty(game.Host.Errors);
			}
		}

		// ---- friend help ----

		[Fact]
		public void FriendHelpShowsAtSixMovesLeftAndGivesAMagicPudding()
		{
			if (Isolated.Elsewhere(this)) return;
			// Friend help comes from MAGIC_PUDDING_LEVEL on.
			using (Game game = Play(true, g => { g.moves = "7"; PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs.First(o => o.option == "MAGIC_PUDDING_LEVEL").value = "1"; }))
			{
				Assert.False(Shown("BT_Itm_question"));
				// The drag runs over three cells of the red bottom row, which makes a match and
				// costs a move.
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(6, Moves());
				Assert.True(Shown("BT_Itm_question"));
				int magic = MagicCount();
				game.Do("tap BT_Itm_question");
				game.Do("wait 2");

				Assert.Equal(magic + 1, MagicCount());
				Assert.True(PP_BT_Itm_question.isUse);
				Assert.False(Shown("BT_Itm_question"));
				// The used help is recorded as "Use" under the helping friend's uid.
				Assert.Equal("Use", PP_PreferenceManager.GetSupportMagicPudding(PP_BT_Itm_question.supportUid));
				Assert.Empty(game.Host.Errors);
			}
		}

		// ---- more moves and bomb turns ----

		[Fact]
		public void OutOfMovesFiveMoreForJewelsAndTheStageGoesOn()
		{
			if (Isolated.Elsewhere(this)) return;
			// With a single move, the first drag empties the moves and brings up the no-more-moves
			// slide.
			using (Game game = Play(level: g => g.moves = "1"))
			{
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.True(Shown("Slide_NoMoreMoves/Switch"));
				// Boost03 is checked to be unlocked on the slide.
				Assert.False(Shown("Slide_NoMoreMoves/Switch/Main/Boost03/BoostLock"));
				// The slide's hammer with none in stock only offers some.
				SetStock("5", "0");
				game.Do("tap Slide_NoMoreMoves/Switch/Main/Boost01");
				game.Do("tap Popup_BuyBooster/Switch/Main/BT_Close");
				game.Do("tap Slide_NoMoreMoves/Switch/Main/BT_Plus5");

				Assert.False(Shown("Slide_NoMoreMoves/Switch"));
				Assert.Equal(5, Moves());
				// The moves label is updated along with the count.
				Assert.Equal("5", Text("UI/Moves/Label_Moves_Count"));
				Assert.Equal("11", PP_GamePlayDatas.GAMEINFOs.jewel);
				// The hammer armed later from its button and cancelled leaves the slide shut.
				SetStock("5", "3");
				// The second tap on the button disarms the hammer, and the slide must not come
				// back.
				game.Do("tap BT_Itm_hammer");
				Assert.True(Shown("PP_BT_Itm_hammer/Mask"));
				game.Do("tap BT_Itm_hammer");
				Assert.False(Shown("Slide_NoMoreMoves/Switch"));
				Drag(game, 0, 0, 1, 0, 2, 0);
				// Play carries on from the five bought moves: 5 becomes 4.
				Assert.Equal(4, Moves());
				Assert.Equal("GamePlay", PP_SceneManager.CurrentSceneName);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void BombRunOutFiveMoreTurnsForJewelsAndTheStageGoesOn()
		{
			if (Isolated.Elsewhere(this)) return;
			// A red time pudding with one turn on the top row (cell 3, 8).
			using (Game game = Play(level: g => { g.bomb_limit_count = "1"; g.board_data = g.board_data.Remove(2 * (8 * 7 + 3), 2).Insert(2 * (8 * 7 + 3), "61"); }))
			{
				Assert.Equal(PP_DefType.PUDDING_TYPE.TIME_NORMAL, Tile(3, 8).PuddingType);
				Drag(game, 0, 0, 1, 0, 2, 0);
				game.Do("wait 1");
				Assert.Contains("BT_Plus5", game.Screen("Slide_BombExplode"));
				Assert.False(Shown("Slide_BombExplode/Switch/Main/Boost03/BoostLock"));
				game.Do("tap Slide_BombExplode/Switch/Main/BT_Plus5");

				Assert.False(Shown("Slide_BombExplode/Switch"));
				// The time pudding's count is reset to 5 both in the data and on its label.
				Assert.Equal(5, PP_GamePlayDatas.TimePudding_Current_ScoreCount);
				Assert.Equal("5", Tile(3, 8).PuddingClass.TimePudding_Count.Text);
				Assert.Equal("11", PP_GamePlayDatas.GAMEINFOs.jewel);
				Drag(game, 0, 0, 1, 0, 2, 0);
				// Two drags from 20 leave 18 moves, and the extra drag brings the time count from
				// 5 down to 4.
				Assert.Equal(18, Moves());
				Assert.Equal(4, PP_GamePlayDatas.TimePudding_Current_ScoreCount);
				Assert.Empty(game.Host.Errors);
			}
		}

		// ---- undo, pause, settings, speed ----

		[Fact]
		public void UndoKeyPutsTheBoardAndMovesBackAsBeforeTheMove()
		{
			if (Isolated.Elsewhere(this)) return;
			// Chocolate under the red pudding at (0, 0), which the move breaks.
			using (Game game = Play(level: g => g.board_data = "11" + g.board_data.Substring(2)))
			{
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(19, Moves());
				Assert.Equal(Yellow, Tile(0, 0).PuddingColor);
				// The move has broken the chocolate, so none is left on its canvas.
				Assert.DoesNotContain("[Chocolate", game.Screen("Board/ChocolateCanvas"));
				// The S key is the undo.
				game.Do("key S");
				Assert.Contains("@-264,-380  [Chocolate_1]", game.Screen("Board/ChocolateCanvas"));

				Assert.Equal(20, Moves());
				Assert.Equal("20", Text("UI/Moves/Label_Moves_Count"));
				for (int x = 0; x < 7; x++)
					for (int y = 0; y < 9; y++)
					{
						// Stripe(y) is the colour row y had before the move, checked across every
						// cell.
						Assert.Equal(Stripe(y), Tile(x, y).PuddingColor);
						// Every piece is back at its cell position, 88 units per step.
						Assert.Equal(new Vector2(x * 88, y * 88), (Vector2)Tile(x, y).PuddingGameObject.transform.localPosition);
					}
				Assert.Equal(PP_DefType.PUDDING_MAGIC.VERTICAL, Tile(3, 3).PuddingMagicType);
				// All 63 cells (7 x 9) must have an active pudding object again after the undo.
				Assert.Equal(63, Enumerable.Range(0, GameObject.Find("Board/PuddingCanvas").transform.childCount).Count(i => GameObject.Find("Board/PuddingCanvas").transform.GetChild(i).gameObject.activeSelf));
				// The board plays on.
				Drag(game, 0, 1, 1, 1, 2, 1);
				// The board still accepts moves after the undo: 20 becomes 19.
				Assert.Equal(19, Moves());
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void PauseHoldsTheBoardUntilContinueAndExitFailsTheStage()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play(true))
			{
				game.Do("tap BT_Pause");
				Assert.True(Shown("PopUp_GamePause/Img_Background"));
				// A second tap on the pause button leaves the board held, and the drag after it
				// must not spend a move.
				game.Do("tap BT_Pause");
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(20, Moves());
				game.Do("tap PopUp_GamePause/Img_Background/BT_Continue");
				Assert.False(Shown("PopUp_GamePause/Img_Background"));
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(19, Moves());

				game.Do("tap BT_Pause");
				// Exiting from the pause popup sends the game-end request with a failed result.
				game.Do("tap PopUp_GamePause/Img_Background/BT_Exit");
				game.Do("wait 1");
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Contains("m_xml_game_end.php", game.Host.Server.Requests);
				Assert.Equal("fail", PP_Protocol_GameEnd.Result);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void SettingsRetryGoesBackThroughTheMapAndStartsTheStageAgainForAHeart()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				int hearts = PP_PreferenceManager.GetHeartCount();
				Drag(game, 0, 0, 1, 0, 2, 0);
				game.Do("tap BT_Setting");
				// Retry counts as a failed game and returns to the map's rank popup.
				game.Do("tap Popup_Setting_Ingame/Switch/Main/BT_Retry");
				game.Do("wait 1");

				Assert.Equal("fail", PP_Protocol_GameEnd.Result);
				Assert.Contains("\"You quit the game\"", game.Screen("Popup_RankAndStage"));
				game.Do("tap Popup_RankAndStage/Switch/Main/Fail_Panel/BT_Retry");
				// From the rank popup's retry, Play starts stage 1 again with its full 20 moves.
				game.Do("tap BT_Play");
				game.Do("wait 2.5");

				Assert.Equal("GamePlay", PP_SceneManager.CurrentSceneName);
				Assert.Equal(1, PP_GamePlayDatas.GameStageNum);
				Assert.Equal(20, Moves());
				// The restart costs exactly one heart.
				Assert.Equal(hearts - 1, PP_PreferenceManager.GetHeartCount());
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void SettingsContinueClosesAndExitFailsTheStageToTheMap()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				game.Do("tap BT_Setting");
				Assert.Contains("BT_Retry", game.Screen("Popup_Setting_Ingame"));
				// The drag that follows, made while the settings popup is open, must not count:
				// only the drag after Continue spends a move.
				game.Do("tap BT_Pause");
				Drag(game, 0, 0, 1, 0, 2, 0);
				game.Do("tap Popup_Setting_Ingame/Switch/Main/BT_Continue");
				// Continue must leave neither the settings popup nor the pause popup up.
				Assert.False(Shown("Popup_Setting_Ingame/Switch") || Shown("PopUp_GamePause/Img_Background"));
				Drag(game, 0, 0, 1, 0, 2, 0);
				Assert.Equal(19, Moves());

				game.Do("tap BT_Setting");
				game.Do("tap Popup_Setting_Ingame/Switch/Main/BT_Exit");
				game.Do("wait 1");
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Equal(2, PP_GamePlayDatas.Is_Success_GamePlay);
				Assert.Equal("fail", PP_Protocol_GameEnd.Result);
				// Unlike Retry, Exit goes straight to the map without the rank popup.
				Assert.False(Shown("Popup_RankAndStage/Switch"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void SpeedButtonStepsTheGameSpeedDownAndBack()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Play())
			{
				game.Do("tap PopUp_SpeedChange/BT_Speed");
				// The first tap halves the speed, and the label and Time.timeScale change
				// together.
				Assert.Equal("Speed x 0.5", Text("PopUp_SpeedChange/BT_Speed/Label"));
				Assert.Equal(0.5f, Time.timeScale);
				// At half speed the hammer's swing (1.1 s of game time) still shows 1.6 s after the tap.
				game.Do("tap BT_Itm_hammer");
				game.Do("tap " + Name(5, 0));
				game.Do("wait 0.6");
				Assert.True(Shown("ItemEffects/Item_Hammer"));

				game.Do("tap PopUp_SpeedChange/BT_Speed");
				game.Do("tap PopUp_SpeedChange/BT_Speed");
				// Two more taps reach 0.1, compared to three decimals because timeScale is a
				// float.
				Assert.Equal(0.1f, Time.timeScale, 3);
				game.Do("tap PopUp_SpeedChange/BT_Speed");
				// A fourth tap completes the cycle and restores normal speed.
				Assert.Equal("Speed x 1", Text("PopUp_SpeedChange/BT_Speed/Label"));
				Assert.Equal(1f, Time.timeScale);
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
