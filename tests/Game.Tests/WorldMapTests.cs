// The world map: chapters and stages, scrolling, the stage popup, boosts, starting a stage, lives,
// settings. Played from the title screen as a guest past the first run's tutorial (PlayTutorial_1
// set), or as a returning guest whose save is further on.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WorldMapTests
	{
		/// <summary>
		/// A guest coming back to a save at game_level/level_zone (a first run saves it), on a server
		/// whose MOBILE_MAX_LEVEL is maxLevel. The second run is returned, on the title.
		/// </summary>
		sealed class Returning : IDisposable
		{
			public readonly Game Game;
			readonly GameServer.Server server;
			/// <summary>
			/// A new GUID-named temporary folder per instance, so each Returning gets its own save
			/// and the two runs inside it share only that folder; Dispose deletes it recursively.
			/// </summary>
			readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			readonly string data;

			/// <summary>
			/// Two runs on one server and one save folder. The first run goes through the title as
			/// a guest, writes level and zone into the save and is disposed. The second run is left
			/// unstarted on the title, so each test sends BT_Guest again itself.
			/// </summary>
			public Returning(int level, int zone, int maxLevel = 20, Action onFirstMap = null)
			{
				// The stages past the data's are copies of its last stage.
				data = Game.Data(root =>
				{
					root.Element("GAMEOPTION").Elements().First(o => (string)o.Attribute("option") == "MOBILE_MAX_LEVEL").SetAttributeValue("value", maxLevel);
					XElement games = root.Element("GAMEINFO");
					XElement last = games.Elements("GAME").Last();
					// Starts one past the number of GAME entries in the data and adds none when
					// there are already maxLevel or more; with maxLevel 60 every stage past the
					// data's last gets a copy whose gid and game_level equal its position.
					for (int n = games.Elements("GAME").Count() + 1; n <= maxLevel; n++)
					{
						XElement copy = new XElement(last);
						copy.SetAttributeValue("gid", n);
						copy.SetAttributeValue("game_level", n);
						games.Add(copy);
					}
				});
				// The one server is passed to both runs, so any state the first run leaves on it
				// is seen by the second.
				server = GameServer.Server.Start(0, data);
				using (Game first = new Game(saveFolder: folder, server: server))
				{
					// Set before the guest click, so the first run skips the first-run tutorial
					// and lands on the map.
					PlayerPrefs.SetInt("PlayTutorial_1", 1);
					first.Do("send BT_Guest Click_GuestMode");
					first.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
					// GAMEINFOs holds these as strings, so the numbers are written with ToString
					// before SaveDeviceGameData writes them to the save the second run reads.
					PP_GamePlayDatas.GAMEINFOs.game_level = level.ToString();
					PP_GamePlayDatas.GAMEINFOs.level_zone = zone.ToString();
					SyncManager.SaveDeviceGameData();
					// Runs on the first run's map after the save and before that run is disposed;
					// tests use it to seed stars and flags the second run must see.
					if (onFirstMap != null) onFirstMap();
				}
				Game = new Game(saveFolder: folder, server: server);
			}

			public void Dispose()
			{
				// Disposed in reverse of creation: game, then server, then the save folder, then
				// the generated data file.
				Game.Dispose();
				server.Stop();
				Directory.Delete(folder, true);
				File.Delete(data);
			}
		}

		/// <summary>
		/// GameObject.Find returns null when nothing active has the name, so Assert.Null(On(...))
		/// also passes for a popup that exists but is hidden.
		/// </summary>
		static GameObject On(string name) { return GameObject.Find(name); }
		/// <summary>
		/// These helpers throw NullReferenceException when the object or component is missing
		/// rather than returning null, so a missing name fails the test at once.
		/// </summary>
		static string Text(string name) { return On(name).GetComponent<tk2dTextMesh>().text; }
		static string EasyText(string name) { return On(name).GetComponent<EasyFontTextMesh>().Text; }
		static string Sprite(string name) { return On(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }
		static float PanelY { get { return On("Panel_Stage").transform.localPosition.y; } }

		/// <summary>The only error a move to "GamePlay" may log while that scene is not in scenes/ yet.</summary>
		static void AssertNoErrorsButMissingGamePlay(Game game)
		{
			// Without the scene file exactly one error may be logged, and only its first line is
			// compared, so the stack trace that follows it is ignored.
			if (File.Exists(Path.Combine(SceneFile.Root, "GamePlay.txt"))) Assert.Empty(game.Host.Errors);
			else Assert.Equal("FileNotFoundException: Scene 'GamePlay' is not in scenes/", Assert.Single(game.Host.Errors).Split('\n')[0]);
		}

		[Fact]
		public void MapComesUpWithChaptersAndSavedStars()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Returning r = new Returning(12, 2, onFirstMap: () =>
			{
				PP_PreferenceManager.SetStarCount(1, 3);
				PP_PreferenceManager.SetStarCount(10, 2);
				PP_PreferenceManager.SetNewChapterPopupFlag(false);
			}))
			{
				Game game = r.Game;
				game.Do("send BT_Guest Click_GuestMode");

				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Null(On("PP_SceneManager/Loading"));
				// Only children named Chapter_ are kept, so other objects under Panel_Stage don't
				// affect the list. A save at level 12, zone 2 expects chapters 1 and 2 loaded.
				Assert.Equal(new[] { "Chapter_1", "Chapter_2" }, On("Panel_Stage").transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("Chapter_")));
				Assert.Equal(-609f, PanelY);
				Assert.NotNull(On("Stage_1/Img/3Star"));
				Assert.NotNull(On("Stage_10/Img/2Star"));
				// Stage 12, the saved level, shows the chocolate ball; stage 13, one past it,
				// shows grey, and the user spot sits at stage 12's x.
				Assert.Equal("12", Text("Stage_12/Img/ball/Label_levelNo"));
				Assert.Equal("levelball_chocolate", Sprite("Stage_12/Img/ball/LevelBall"));
				Assert.Equal("levelball_grey", Sprite("Stage_13/Img/ball/LevelBall"));
				Assert.Equal(On("Stage_12").transform.position.x, On("UserSpot").transform.position.x);
				Assert.Equal("1,000", EasyText("Label_CoinCount"));
				Assert.Equal("5", Text("Label_HeartCount"));
				// Stages 1 and 10 are both chapter 1's, so its stars are 3 + 2 = 5; with ten
				// stages at three stars each the maximum is 30.
				Assert.Equal("5/30", EasyText("ChapterNavi_1/Label_Star"));
				Assert.NotNull(On("ChapterNavi_2/Img_Current"));

				// The start point's queue: the new-chapters notice, then the logs; the map waits for it.
				Assert.NotNull(On("PopupNewStageUpdate/Switch"));
				// IsTouch is expected true while the notice is up and false once it is closed;
				// later tests check it is false again after each popup they close.
				Assert.True(PP_ChapterMover.IsTouch());
				game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
				Assert.Null(On("PopupNewStageUpdate/Switch"));
				Assert.False(PP_ChapterMover.IsTouch());

				// Stage 7 lies clear of chapter 2's key boxes.
				Assert.NotNull(On("Keybox_4"));
				// Tapping a key box would open a different popup, so the tap goes to stage 7,
				// which the Popup_RankAndStage check relies on.
				game.Do("tap Stage_7");
				Assert.Contains("Label_StageNum  \"LEVEL 7\"", game.Screen("Popup_RankAndStage"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void PlayingAStageKeepsItsChapterForTheMapsHome()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Returning r = new Returning(12, 2, onFirstMap: () => PP_PreferenceManager.SetNewChapterPopupFlag(false)))
			{
				Game game = r.Game;
				game.Do("send BT_Guest Click_GuestMode");
				game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
				// Stage 10 is chapter 1's last.
				game.Do("tap Stage_10");
				game.Do("tap BT_Play");

				Assert.Equal(10, PP_GamePlayDatas.GameStageNum);
				// The saved zone is 2, but stage 10 lies in chapter 1, so the expected last
				// chapter is 1, taken from the stage rather than the save.
				Assert.Equal(1, PP_ChapterMover.LastPalyedChapter);

				// Back on the map, the navigator lists the chapters again.
				game.Do("tap BT_Pause");
				game.Do("tap PopUp_GamePause/Img_Background/BT_Exit");
				// Gives the move back from GamePlay to WorldMap time to finish before the scene
				// name and labels are read.
				game.Do("wait 1");
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				// This run sets no stars, so chapter 1 reads 0 out of its 30.
				Assert.Equal("0/30", EasyText("ChapterNavi_1/Label_Star"));
				Assert.NotNull(On("ChapterNavi_2/Img_Current"));
				AssertNoErrorsButMissingGamePlay(game);
			}
		}

		[Fact]
		public void StageOfChapter56PlaysOnTheLastBackground()
		{
			if (Isolated.Elsewhere(this)) return;
			// maxLevel 560 makes the loop in Returning copy the last stage up to 560, so stage 560
			// exists in chapter 56.
			using (Returning r = new Returning(560, 56, maxLevel: 560))
			{
				Game game = r.Game;
				game.Do("send BT_Guest Click_GuestMode");
				game.Do("tap Stage_560");
				game.Do("tap BT_Play");
				game.Do("wait 2.5");
				Assert.Equal("ingame028", On("Img_Background").GetComponent<SpriteRenderer>().sprite.name);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void DragScrollsAndLoadsChaptersHomeAndNavigatorGoBack()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Returning r = new Returning(41, 5, maxLevel: 60))
			{
				Game game = r.Game;
				game.Do("send BT_Guest Click_GuestMode");
				// This test expects -2436 for a save in chapter 5, and the later checks expect
				// -1218 for chapter 3 and 0 at the top; the first test expects -609 for chapter 2.
				Assert.Equal(-2436f, PanelY);
				Assert.Null(On("Chapter_1"));
				Assert.Null(On("BT_Home"));

				// Pulling the map up shows the chapters below; near chapter 2 the first one is loaded.
				game.Do("drag UI_Bottom UI_Top");
				// One drag moves the panel more than 1000 units but not yet near chapter 2, so
				// Chapter_1 stays unloaded while BT_Home appears as soon as the map leaves home.
				Assert.True(PanelY > -2436f + 1000f);
				Assert.Null(On("Chapter_1"));
				Assert.NotNull(On("BT_Home"));
				game.Do("drag UI_Bottom UI_Top");
				Assert.Equal(0f, PanelY);
				Assert.NotNull(On("Chapter_1"));

				game.Do("tap BT_Home");
				Assert.Equal(-2436f, PanelY);
				Assert.Null(On("BT_Home"));

				// The navigator slides in, jumps to chapter 3 and slides out; the map ignores drags meanwhile.
				game.Do("tap ButtonNavigator");
				// The last argument is the precision: the x is compared rounded to one decimal
				// place, allowing for the slide's float arithmetic.
				Assert.Equal(-275f, On("NaviMain").transform.localPosition.x, 1);
				// Same drag as before, but with the navigator open PanelY must not change.
				game.Do("drag UI_Bottom UI_Top");
				Assert.Equal(-2436f, PanelY);
				game.Do("tap ChapterNavi_3");
				Assert.Equal(-1218f, PanelY);
				Assert.Equal(0f, On("NaviMain").transform.localPosition.x, 1);
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void StageOpensItsPopupUnlessLocked()
		{
			if (Isolated.Elsewhere(this)) return;
			// A fresh guest starts at level 1, so stage 2 is locked and its tap opens no popup.
			using (Game game = Game.Guest())
			{
				game.Do("tap Stage_2");
				Assert.Null(On("Popup_RankAndStage/Switch"));

				game.Do("tap Stage_1");
				string popup = game.Screen("Popup_RankAndStage");
				Assert.Contains("Label_StageNum  \"LEVEL 1\"", popup);
				Assert.Contains("Label  \"SCORE 2,500 POINTS!\"", popup);
				Assert.DoesNotContain("star01_full", popup);
				Assert.NotNull(On("Item_A/Btn_Lock"));
				Assert.Null(On("Item_A/Btn_Buy"));
				Assert.Equal("1", EasyText("BonusMove/Label_Count"));
				Assert.Null(On("BT_Home"));

				game.Do("tap Popup_RankAndStage/Switch/Main/BT_Close");
				Assert.Null(On("Popup_RankAndStage/Switch"));
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void BoostsTakeCoinsAndGiveThemBack()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Returning r = new Returning(41, 5, maxLevel: 60))
			{
				Game game = r.Game;
				game.Do("send BT_Guest Click_GuestMode");
				game.Do("tap Stage_41");
				// Level 41 unlocks the paid boosts: A costs 500 and B 700 against the starting
				// 1,000 coins.
				Assert.Equal("500", EasyText("Item_A/Btn_Buy/Label_Price"));
				Assert.Equal("700", EasyText("Item_B/Btn_Buy/Label_Price"));

				game.Do("tap Item_A/Btn_Buy");
				Assert.Equal("500", PP_GamePlayDatas.GAMEINFOs.coin);
				Assert.Equal("500", EasyText("Label_CoinCount"));
				Assert.NotNull(On("Item_A/Selected"));

				// 700 coins are more than the 500 left: the coin shop opens instead.
				game.Do("tap Item_B/Btn_Buy");
				Assert.NotNull(On("Popup_BuyCoins/Switch"));
				Assert.Null(On("Item_B/Selected"));
				Assert.Equal("500", PP_GamePlayDatas.GAMEINFOs.coin);
				game.Do("tap Popup_BuyCoins/Switch/Main/BT_Close");

				// Tapping a chosen boost again deselects it and refunds its price: 500 + 500 =
				// 1000.
				game.Do("tap Item_A/Btn_Buy");
				Assert.Equal("1000", PP_GamePlayDatas.GAMEINFOs.coin);
				Assert.Null(On("Item_A/Selected"));

				// Bonus moves use the one the player owns, and no coins; its count shows it taken.
				game.Do("tap BonusMove");
				Assert.NotNull(On("BonusMove/Selected"));
				Assert.True(PP_GamePlayDatas.Is_Item_BonusMoves);
				Assert.Equal("1000", PP_GamePlayDatas.GAMEINFOs.coin);
				// The owned bonus move is counted as used while selected (1 to 0) and comes back
				// when deselected.
				Assert.Equal("0", EasyText("BonusMove/Label_Count"));
				game.Do("tap BonusMove");
				Assert.Equal("1", EasyText("BonusMove/Label_Count"));

				// Closing the popup gives back the coins of a boost still chosen.
				game.Do("tap Item_C/Btn_Buy");
				// 1000 - 400 left means Item_C costs 600 here; closing the popup with it chosen
				// refunds the full 600.
				Assert.Equal("400", PP_GamePlayDatas.GAMEINFOs.coin);
				game.Do("tap Popup_RankAndStage/Switch/Main/BT_Close");
				Assert.Equal("1000", PP_GamePlayDatas.GAMEINFOs.coin);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void PlayUsesAHeartAndMovesToGamePlay()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest())
			{
				game.Do("tap Stage_1");
				game.Do("tap BT_Play");

				Assert.Equal("GamePlay", PP_SceneManager.CurrentSceneName);
				Assert.Equal(1, PP_GamePlayDatas.GameStageNum);
				// A guest's session key is the fixed "100"; the Facebook test expects a different
				// key from the server's start call.
				Assert.Equal("100", PP_GamePlayDatas.Session_Key);
				Assert.Equal(4, PP_PreferenceManager.GetHeartCount());
				// Exactly one play-count log is sent on a successful start; the no-hearts test
				// expects none.
				Assert.Equal(1, game.Host.Server.LogCount("m_playcount_nf"));
				AssertNoErrorsButMissingGamePlay(game);
			}
		}

		[Fact]
		public void FacebookPlayerStartsAStageThroughTheServer()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				// Facebook starts through the Facebook button, with no guest click, and the game
				// state must say so before any popup is handled.
				Assert.Equal(SyncManager.DefCurrentGameState.Facebook, SyncManager.CurrentGameState);

				// After the title a Facebook player's queue shows the free spin, the daily bonus
				// (it closes itself) and the friend invitation.
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
				Assert.NotNull(On("Popup_DailyBonus/Switch"));
				// The daily bonus popup closes on its own within this wait; only the invitation
				// needs a tap.
				game.Do("wait 3");
				game.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");
				Assert.False(PP_ChapterMover.IsTouch());

				game.Do("tap Stage_1");
				game.Do("tap BT_Play");
				// Only the last request is checked, so a Facebook start must end with the server's
				// game-start call, whose answer sets GID to 1.
				Assert.Equal("m_xml_game_start.php", game.Host.Server.Requests.Last());
				Assert.Equal("GamePlay", PP_SceneManager.CurrentSceneName);
				Assert.NotEqual("100", PP_GamePlayDatas.Session_Key);
				Assert.Equal("1", PP_GamePlayDatas.GID);
				Assert.Equal(4, PP_PreferenceManager.GetHeartCount());
				AssertNoErrorsButMissingGamePlay(game);
			}
		}

		[Fact]
		public void PlayWithoutHeartsOpensTheLivesShop()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest(() =>
			{
				PP_PreferenceManager.SetHeartCount(0);
				// The last heart time is now, so no refill has come due at start-up and the count
				// stays at 0.
				PP_PreferenceManager.SetLastHeartTime(DateTime.UtcNow);
			}))
			{
				Assert.Equal("0", Text("Label_HeartCount"));
				game.Do("tap Stage_1");
				game.Do("tap BT_Play");

				Assert.NotNull(On("Popup_BuyLives/Switch"));
				Assert.Equal("WorldMap", PP_SceneManager.CurrentSceneName);
				Assert.Equal(0, game.Host.Server.LogCount("m_playcount_nf"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void HeartsRefillOnePerPeriodUpToTheMaximum()
		{
			if (Isolated.Elsewhere(this)) return;
			int period = HeartManager.FeedHeartTimeSec;
			using (Game game = Game.Guest(() =>
			{
				PP_PreferenceManager.SetHeartCount(1);
				// Three whole periods plus 50 seconds have passed, so three hearts are added: 1 +
				// 3 = 4. The next one is due one period less 50 seconds later, which the pattern
				// expects to show as 14 minutes and some seconds.
				PP_PreferenceManager.SetLastHeartTime(DateTime.UtcNow.AddSeconds(-(3 * period + 50)));
			}))
			{
				Assert.Equal("4", Text("Label_HeartCount"));
				Assert.Equal(4, PP_PreferenceManager.GetHeartCount());
				Assert.Matches("^14:[0-5][0-9]$", EasyText("Label_HeartTime"));
				Assert.Empty(game.Host.Errors);
			}
			using (Game game = Game.Guest(() =>
			{
				PP_PreferenceManager.SetHeartCount(4);
				// Same elapsed time from 4 hearts: 4 + 3 would be 7, but the count stops at 5 and
				// the timer reads Full.
				PP_PreferenceManager.SetLastHeartTime(DateTime.UtcNow.AddSeconds(-(3 * period + 50)));
			}))
			{
				Assert.Equal("5", Text("Label_HeartCount"));
				Assert.Equal("Full", EasyText("Label_HeartTime"));
			}
		}

		[Fact]
		public void SettingsTurnSoundsAndNotificationsOnAndOff()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest())
			{
				game.Do("tap Slot_ConnectFacebook_A/BT_Setting");
				Assert.NotNull(On("btn_SoundOn"));
				// Each toggle swaps the On button for its Off button and writes both the
				// preference and the category volume: BGMs 0 when off, 1 when back on.
				game.Do("tap btn_SoundOn");
				Assert.False(PP_PreferenceManager.GetIsMusicSound());
				Assert.Equal(0f, AudioController.GetCategoryVolume("BGMs"));
				Assert.NotNull(On("btn_SoundOff"));
				game.Do("tap btn_SoundOff");
				Assert.True(PP_PreferenceManager.GetIsMusicSound());
				Assert.Equal(1f, AudioController.GetCategoryVolume("BGMs"));

				game.Do("tap btn_EffectOn");
				Assert.False(PP_PreferenceManager.GetIsEffectSound());
				Assert.Equal(0f, AudioController.GetCategoryVolume("Effects"));

				// The life-notification toggle changes only the preference and the button; no
				// volume is involved.
				game.Do("tap btn_NotiLifeOn");
				Assert.False(PP_PreferenceManager.GetNotification_Life());
				Assert.NotNull(On("btn_NotiLifeOff"));

				game.Do("tap PP_Popup_Setting_Lobby/Switch/Main/btn_Close");
				Assert.Null(On("PP_Popup_Setting_Lobby/Switch"));
				// After the settings popup closes, IsTouch must be false again.
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
