// Friends and messages: the message centre, inviting friends, asking friends for lives and keys,
// unlocking the next chapter, friend ranks and pictures, connecting Facebook from the map. Played
// from the title as the Facebook stand-in's player (stubs/Facebook/facebook.txt), whose friends are
// the server's players Anna and Ben (stubs/GameServer/data.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Facebook.Unity;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FriendTests
	{
		/// <summary>
		/// Facebook ids: Me is the local player, and Anna and Ben are the two friends. They are
		/// matched against the uid attributes in the server data and against the ids recorded in
		/// FB.SentRequests.
		/// </summary>
		const string Me = "100000000000001", Anna = "100001", Ben = "100002";

		/// <summary>
		/// Asserting that a popup is gone uses On directly against null; the helpers below
		/// dereference its result, so they throw when the named object is not found.
		/// </summary>
		static GameObject On(string name) { return GameObject.Find(name); }
		static string Text(string name) { return On(name).GetComponent<tk2dTextMesh>().text; }
		static string EasyText(string name) { return On(name).GetComponent<EasyFontTextMesh>().Text; }
		/// <summary>
		/// Reads through the tk2dBaseSprite base, so it works for plain and sliced sprites alike; a
		/// friend's picture shows up here as the address it was loaded from, built from the uid.
		/// </summary>
		static string Sprite(string name) { return On(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }
		/// <summary>
		/// The names of the direct children only, in child order; Cast is needed because a
		/// Transform enumerates its children untyped.
		/// </summary>
		static string[] Names(string list) { return On(list).transform.Cast<Transform>().Select(t => t.name).ToArray(); }

		/// <summary>The texts of the message centre's rows of friends' messages, top down.</summary>
		static string[] Rows()
		{
			// GetComponentsInChildren walks the content object's hierarchy, so the array follows
			// the order the rows sit under the scroll content.
			return On("PP_Popup_MessageCenter/Switch/Main/Panel_Scroll/Content").GetComponentsInChildren<MessageSlot>().Select(m => m.Label_Name.Text).ToArray();
		}

		/// <summary>Plays Facebook from the title and closes the map's queue: free spin, daily bonus, invitation.</summary>
		static void ToMap(Game game)
		{
			// Set before the login step, so the flag is already stored when the map opens.
			PlayerPrefs.SetInt("PlayTutorial_1", 1);
			game.Do("send BT_Facebook Click_Button");
			game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
			// Lets the map's queue move on, so the invitation popup, if any, is up before the
			// check below.
			game.Do("wait 3");
			// The invitation may not open, so it is closed only when found; On gives null
			// otherwise and the step is skipped.
			if (On("Popup_InviteFriends/Switch") != null) game.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");
		}

		/// <summary>
		/// Launches that share a server and save folders; FACEBOOK_DATA names whose device it is.
		/// Files and folders go at the end.
		/// </summary>
		sealed class Launches : IDisposable
		{
			/// <summary>
			/// Every temp file and edited data file made for these launches; Dispose deletes each
			/// of them.
			/// </summary>
			readonly List<string> paths = new List<string>();
			/// <summary>
			/// One server shared by every launch, so what one launch sends is there for the next;
			/// it is started with 0 and the edited data path.
			/// </summary>
			public readonly GameServer.Server Server;

			/// <summary>edit changes the server's data (null: data.xml as it is).</summary>
			public Launches(Action<XDocument> edit = null)
			{
				// Stays null without an edit, and Start is then given null for the data.
				string data = null;
				if (edit != null)
				{
					// Game.Data returns the edited copy's path, which is recorded here so Dispose
					// removes it too.
					data = Game.Data(root => edit(root.Document));
					paths.Add(data);
				}
				Server = GameServer.Server.Start(0, data);
			}

			public string File(string name, string text = null)
			{
				// A fresh Guid in each name keeps paths apart between tests and between calls with
				// the same name; the path is recorded before anything is written.
				string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + "-" + name);
				paths.Add(path);
				// Without text only the path is reserved; whatever is later made there, folder or
				// file, is still removed by Dispose.
				if (text != null) System.IO.File.WriteAllText(path, text);
				return path;
			}

			/// <summary>A launch on the device of the Facebook data given (null: facebook.txt), with its save folder.</summary>
			public Game Launch(string saveFolder, string facebookData = null)
			{
				// The variable is process-wide, so it is set before the Game is built; null clears
				// it, so that launch gets facebook.txt.
				Environment.SetEnvironmentVariable("FACEBOOK_DATA", facebookData);
				return new Game(saveFolder: saveFolder, server: Server);
			}

			public void Dispose()
			{
				// Cleared so a later test does not inherit another device's Facebook data.
				Environment.SetEnvironmentVariable("FACEBOOK_DATA", null);
				Server.Stop();
				// Folders go recursively, files one by one; a reserved path where nothing was made
				// is skipped.
				foreach (string p in paths)
				{
					if (Directory.Exists(p)) Directory.Delete(p, true);
					else if (System.IO.File.Exists(p)) System.IO.File.Delete(p);
				}
			}
		}

		/// <summary>The player at stage 11 with a star in each stage of chapter 1: one star key of three to the next chapter.</summary>
		static Action<XDocument> AtTheLock(int keyWaitingTime = 10800)
		{
			// The player gets stages 1 to 10 scored 1500 with one star each, ten stars in chapter
			// 1 in all, and game_level 11.
			return doc =>
			{
				doc.Root.Element("PLAYERS").Add(new XElement("PLAYER", new XAttribute("uid", Me), new XAttribute("fb_name", "Local Player"),
					new XAttribute("game_level", "11"), Enumerable.Range(1, 10).Select(i =>
						new XElement("STAGE", new XAttribute("gid", i), new XAttribute("best_score", "1500"), new XAttribute("star_point", "1")))));
				// Every TBOX waits keyWaitingTime before its free keys: 10800 by default, 5 in the
				// free-key test.
				foreach (XElement box in doc.Root.Element("TBOXINFO").Elements("TBOX")) box.SetAttributeValue("key_waiting_time", keyWaitingTime);
			};
		}

		/// <summary>Messages Anna and Ben have left the player: coins, a life, requests for a life and a key, bonus moves.</summary>
		static void FriendsMessages(XDocument doc)
		{
			// Six messages, three from each friend.
			string[][] sent = { new[] { Anna, "coin" }, new[] { Anna, "normal" }, new[] { Anna, "key_request" },
				new[] { Ben, "coin" }, new[] { Ben, "request" }, new[] { Ben, "booster_respond" } };
			foreach (string[] m in sent)
			{
				// Each SENT goes under its sender's PLAYER, found by uid (First throws if the data
				// lacks that player); only key_request gets a target_box, since XElement skips a
				// null content argument.
				doc.Root.Element("PLAYERS").Elements("PLAYER").First(p => (string)p.Attribute("uid") == m[0]).Add(new XElement("SENT",
					new XAttribute("type", m[1]), new XAttribute("to", Me), m[1] == "key_request" ? new XAttribute("target_box", "1") : null));
			}
		}

		[Fact]
		public void MessageCentreTakesGiftsAndAnswersFriends()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches(FriendsMessages))
			using (Game game = launches.Launch(launches.File("save")))
			{
				// Six friend messages plus the daily bonus's coins make the badge's 7.
				ToMap(game);
				// Anna's and Ben's six messages and the daily bonus's coins.
				Assert.Equal("7", Text("UI_Top/BT_Message/Label"));
				// One row per kind of message with its count, both coin gifts sharing one row, and
				// a closing row for sending lives to all.
				game.Do("tap UI_Top/BT_Message");
				Assert.Equal(new[] { "1 friends gave\nyou a life.", "2 friends gave\nyou coins.", "1 friends have\nrequested you a life.",
					"1 friends have\nrequested a key.", "1 friends gave\nyou bonus moves.", "Send them some\nextra lives" }, Rows());
				Assert.Equal("https://graph.facebook.com/" + Anna + "/picture", Sprite("FriendImageFrame(Clone)/Img_MyFace"));
				// The request count before any answer, so the final check sees only the requests
				// the taps below cause.
				int asked = game.Host.Server.Requests.Count;

				// Each tap takes the first matching button. Accepting the coin row takes both coin
				// gifts, so the badge drops from 7 to 5.
				game.Do("tap MessageSlot(Clone)/Btn_Accept");
				Assert.Equal("1,300", EasyText("Label_CoinCount"));
				Assert.Equal("5", Text("UI_Top/BT_Message/Label"));
				// Accepting the life also sends one back: hearts reach 6 and a request goes to
				// Anna alone.
				game.Do("tap MessageSlot(Clone)/Btn_AcceptSend");
				Assert.Equal(6, PP_PreferenceManager.GetHeartCount());
				Assert.Equal(new[] { Anna }, FB.SentRequests.Last().Key);
				// Answers Ben's request for a life with a request to him only.
				game.Do("tap MessageSlot(Clone)/Btn_Send");
				Assert.Equal(new[] { Ben }, FB.SentRequests.Last().Key);
				// Anna's key request, answered while the daily bonus's row is still there.
				game.Do("tap MessageSlot(Clone)/Btn_Send");
				// The bonus moves are accepted and their confirmation closed with OK, leaving the
				// badge at 0.
				game.Do("tap MessageSlot(Clone)/Btn_AcceptSend");
				game.Do("tap Btn_OK");
				Assert.Equal("0", Text("UI_Top/BT_Message/Label"));
				// Left: a life for every friend; sent, the empty centre closes.
				game.Do("tap MessageSlot(Clone)/Btn_Send");
				Assert.Equal(new[] { Anna, Ben }, FB.SentRequests.Last().Key);
				// With no rows left the centre has closed, and no loading overlay is left behind.
				Assert.Null(On("PP_Popup_MessageCenter/Switch"));
				Assert.Null(On("PP_SceneManager/Loading"));

				// One request per answered row in tap order: the gift accept, two single sends,
				// the key, the bonus moves, then one send for all friends.
				Assert.Equal(new[] { "m_xml_accept_gift.php", "m_action_item_send.php", "m_action_item_send.php", "m_action_key_send.php",
					"m_action_booster_accept.php", "m_action_item_send.php" }, game.Host.Server.Requests.Skip(asked));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void InviteSendsTheCheckedFriendsWhomTheServerThenLeavesOut()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches())
			{
				// Both launches share this save path, so the second starts from what the first
				// stored.
				string device = launches.File("save");
				using (Game game = launches.Launch(device))
				{
					PlayerPrefs.SetInt("PlayTutorial_1", 1);
					game.Do("send BT_Facebook Click_Button");
					game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
					game.Do("wait 3");
					Assert.Equal("Cara", EasyText("FriendInvite_slot(Clone)/Back_A/Label_Name"));
					Assert.Equal("Dan", EasyText("FriendInvite_slot(Clone)/Back_B/Label_Name"));
					// Tapping the second slot leaves it out, so only the first slot's id, 200001,
					// is sent with the invite.
					game.Do("tap FriendInvite_slot(Clone)/Back_B");
					Assert.Null(On("Popup_InviteFriends/Switch/Main/CheckAll"));
					game.Do("tap Popup_InviteFriends/Switch/Main/btn_play");

					Assert.Equal(new[] { "200001" }, FB.SentRequests.Last().Key);
					// The invite is also reported to the server, which then leaves that friend out
					// of later lists.
					Assert.Equal("m_invite.php", game.Host.Server.Requests.Last());
					Assert.Null(On("Popup_InviteFriends/Switch"));
					Assert.Empty(game.Host.Errors);
				}
				// A later launch on the same device: the invited friend is gone, so the other
				// moves up to the first slot and the second is empty.
				using (Game game = launches.Launch(device))
				{
					game.Do("send BT_Facebook Click_Button");
					game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
					game.Do("wait 3");
					Assert.Equal("Dan", EasyText("FriendInvite_slot(Clone)/Back_A/Label_Name"));
					Assert.Null(On("FriendInvite_slot(Clone)/Back_B"));
				}
			}
		}

		[Fact]
		public void FriendsAskedForLivesAndAKeyFindTheRequestsAndAnswerThem()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches(AtTheLock()))
			{
				// Two save folders, the player's device and Anna's, both against the one shared
				// server.
				string mine = launches.File("mine"), annas = launches.File("annas");
				using (Game game = launches.Launch(mine))
				{
					ToMap(game);
					game.Do("tap BT_AddHeart");
					game.Do("tap Popup_BuyLives/Switch/Main/BT_AskFriends");
					Assert.Equal("Anna Berg", EasyText("Popup_AskLives/Switch/Main/Panel_Scroll_AllFriends/Content/FriendInvite_slot(Clone)/Back_A/Label_Name"));
					game.Do("tap Popup_AskLives/Switch/Main/btn_play");
					Assert.Null(On("Popup_AskLives/Switch"));
					// Asking for lives sends one request to both friends.
					Assert.Equal(new[] { Anna, Ben }, FB.SentRequests.Last().Key);
					game.Do("tap Popup_BuyLives/Switch/Main/BT_Close");

					// Tapping the lock opens the unlock popup, where asking friends sends a key
					// request to both and reports it to the server.
					game.Do("tap Img_lock");
					game.Do("tap Popup_UnlockNextStage/Switch/Main/btn_AskFriends");
					game.Do("tap Popup_AskKeys/Switch/Main/btn_play");
					Assert.Null(On("Popup_AskKeys/Switch"));
					Assert.Equal(new[] { Anna, Ben }, FB.SentRequests.Last().Key);
					Assert.Equal("m_action_key_request.php", game.Host.Server.Requests.Last());
					Assert.Empty(game.Host.Errors);
				}

				// Anna's phone: the player's requests in her message centre; she sends the life and the key.
				string anna = launches.File("anna.txt", "me " + Anna + " Anna Berg\nfriend " + Me + " Local Player\nfriend " + Ben + " Ben Cole\n");
				// Anna's launch uses the file written above, so FB sees her as the player and Me
				// and Ben as her friends.
				using (Game game = launches.Launch(annas, anna))
				{
					ToMap(game);
					game.Do("tap UI_Top/BT_Message");
					// Only the player's two requests are waiting for her, plus the row for sending
					// lives.
					Assert.Equal(new[] { "1 friends have\nrequested you a life.", "1 friends have\nrequested a key.", "Send them some\nextra lives" }, Rows());
					game.Do("tap MessageSlot(Clone)/Btn_Send");
					// The second Btn_Send answers the key request, again to Me only.
					game.Do("tap MessageSlot(Clone)/Btn_Send");
					Assert.Equal(new[] { Me }, FB.SentRequests.Last().Key);
					Assert.Empty(game.Host.Errors);
				}

				// The player again: Anna's life is waiting, her key is in the lock and her picture on it.
				using (Game game = launches.Launch(mine))
				{
					ToMap(game);
					// Her life arrives as a response message carrying her uid.
					Assert.Contains(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs, m => m.type == "response" && m.senduid == Anna);
					// Her key now sits in the lock beside the star key.
					Assert.NotNull(On("Stage_Lock/Img_lock/key_inlock002"));
					game.Do("tap Img_lock");
					Assert.Equal("https://graph.facebook.com/" + Anna + "/picture", Sprite("Popup_UnlockNextStage/Switch/Main/Friend01/Img_MyFace"));
					// Two keys are in now, so the price drops from 2 (see the next test) to 1.
					Assert.Equal("1", Text("Popup_UnlockNextStage/Switch/Main/btn_Buy/Label_price"));
					Assert.Empty(game.Host.Errors);
				}
			}
		}

		[Fact]
		public void BoughtKeysOpenTheNextChapterOnTheServer()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches(AtTheLock()))
			using (Game game = launches.Launch(launches.File("save")))
			{
				ToMap(game);
				// Stage 11 shows a grey ball while the next chapter is locked.
				Assert.Equal("levelball_grey", Sprite("Stage_11/Img/ball/LevelBall"));
				// The map's queue opens the lock's popup on arrival; Buy there buys this box's keys.
				Assert.Equal("2", Text("Popup_UnlockNextStage/Switch/Main/btn_Buy/Label_price"));
				// Buying the lacking keys costs rubies, leaving 18.
				game.Do("tap Popup_UnlockNextStage/Switch/Main/btn_Buy");
				Assert.Equal("18", EasyText("Label_RubyCount"));
				game.Do("tap Popup_NewStageUnlock/Switch/Main/BT_Continue");
				game.Do("wait 4");

				// Opening is sent to the server, and the first box is marked opened in the game
				// data.
				Assert.Equal("m_xml_open_tbox.php", game.Host.Server.Requests.Last());
				Assert.Equal("true", PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[0].opened);
				Assert.NotEqual("levelball_grey", Sprite("Stage_11/Img/ball/LevelBall"));
				// The lock is gone once the box is open.
				Assert.Null(On("Stage_Lock/Img_lock/key_inlock001"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void FreeKeysComeWhenTheWaitIsOverAndOpenTheChapter()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches(AtTheLock(keyWaitingTime: 5)))
			using (Game game = launches.Launch(launches.File("save")))
			{
				ToMap(game);
				game.Do("tap Img_lock");
				// With key_waiting_time 5 the timer shows at most five seconds left, and no Open
				// button is offered yet.
				Assert.Matches("^00:00:0[0-5]$", Text("Popup_UnlockNextStage/Switch/Main/FreeTimeTimer"));
				Assert.Null(On("Popup_UnlockNextStage/Switch/Main/btn_Open"));
				game.Do("tap Popup_UnlockNextStage/Switch/Main/BT_Close");

				// The wait is over (the clock the game reads has passed it): the two missing keys come.
				PP_PreferenceManager.SetFreeTimeCheck(1, DateTime.UtcNow.AddSeconds(-1).Ticks.ToString());
				// The free time was moved a second into the past before this tap, so the wait
				// counts as over; by now the server has had exactly two free-key checks.
				game.Do("tap Img_lock");
				Assert.Equal(2, game.Host.Server.Requests.Count(r => r == "m_xml_check_free_key.php"));
				// The free keys make the lock openable without buying.
				game.Do("tap Popup_UnlockNextStage/Switch/Main/btn_Open");
				game.Do("tap Popup_NewStageUnlock/Switch/Main/BT_Continue");
				game.Do("wait 4");

				Assert.Equal("true", PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[0].opened);
				Assert.NotEqual("levelball_grey", Sprite("Stage_11/Img/ball/LevelBall"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void GuestGetsAStarKeyThenOpensTheChapterOnTheDevice()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Launches launches = new Launches())
			{
				string device = launches.File("save");
				using (Game first = launches.Launch(device))
				{
					PlayerPrefs.SetInt("PlayTutorial_1", 1);
					first.Do("send BT_Guest Click_GuestMode");
					// Raises the guest to stage 11, zone 2, and saves it on the device; the stars
					// are stored there too, for the second launch to read.
					PP_GamePlayDatas.GAMEINFOs.game_level = "11";
					PP_GamePlayDatas.GAMEINFOs.level_zone = "2";
					SyncManager.SaveDeviceGameData();
					for (int stage = 1; stage <= 10; stage++) PP_PreferenceManager.SetStarCount(stage, 1);
				}
				using (Game game = launches.Launch(device))
				{
					game.Do("send BT_Guest Click_GuestMode");
					// This popup may or may not open, so it is closed only when found.
					if (On("PopupNewStageUpdate/Switch") != null) game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
					// Ten stars in chapter 1 bring the first key: it flies from its box to the lock.
					game.Do("wait 6");
					Assert.NotNull(On("Popup_KeyReceived/Switch"));
					Assert.Equal("CONTINUE", Text("Popup_KeyReceived/Switch/Main/btnOK_Text"));
					game.Do("tap Popup_KeyReceived/Switch/Main/BT_Continue");
					Assert.NotNull(On("Stage_Lock/Img_lock/key_inlock001"));

					// Requests before opening, so the check below shows a guest opens the chapter
					// with no server call at all.
					int asked = game.Host.Server.Requests.Count;
					game.Do("tap Img_lock");
					// A guest is offered a login button on the unlock popup.
					Assert.NotNull(On("Popup_UnlockNextStage/Switch/Main/btn_Login"));
					game.Do("tap Popup_UnlockNextStage/Switch/Main/btn_Buy");
					Assert.Equal("18", EasyText("Label_RubyCount"));
					game.Do("tap Popup_NewStageUnlock/Switch/Main/BT_Continue");
					game.Do("wait 4");

					Assert.Equal(asked, game.Host.Server.Requests.Count);
					Assert.NotEqual("levelball_grey", Sprite("Stage_11/Img/ball/LevelBall"));
					Assert.Empty(game.Host.Errors);
				}
			}
		}

		[Fact]
		public void FriendRanksShowPicturesSendLivesAndPayTheFriendBonusOnce()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				ToMap(game);
				string board = "Ranking_Board/Panel_Scroll/Content/Sizer";
				// The board lists Anna, Ben, then the player, whose own slot has no send button.
				Assert.Equal(new[] { "Slot_friend_" + Anna, "Slot_friend_" + Ben, "Slot_friend_" + Me }, Names(board));
				Assert.Equal("Anna Berg", EasyText(board + "/Slot_friend_" + Anna + "/Label_Name"));
				Assert.Equal("9", EasyText(board + "/Slot_friend_" + Anna + "/Label_Score"));
				Assert.Equal("https://graph.facebook.com/" + Ben + "/picture", Sprite(board + "/Slot_friend_" + Ben + "/Img_MyFace"));
				Assert.Null(On(board + "/Slot_friend_" + Me + "/Btn_Send"));

				// Tapping a friend pays the friend bonus: coins become 1,150 and stay there after
				// a second tap.
				game.Do("tap Slot_friend_" + Anna);
				Assert.Equal("1,150", EasyText("Label_CoinCount"));
				game.Do("tap Slot_friend_" + Anna);
				Assert.Equal("1,150", EasyText("Label_CoinCount"));
				// Sending a life to Ben swaps his send button for a sent mark.
				game.Do("tap Slot_friend_" + Ben + "/Btn_Send");
				Assert.Equal(new[] { Ben }, FB.SentRequests.Last().Key);
				Assert.NotNull(On("Slot_friend_" + Ben + "/Img_SendComplete"));
				Assert.Null(On("Slot_friend_" + Ben + "/Btn_Send"));

				// The stage's best scores, with the computer players, whose faces stay the default.
				game.Do("tap Stage_1");
				string stage = "Bottom_Friend/Panel_Scroll/Content/Sizer";
				// A stage's list puts three computer players first, then the friends; the player
				// is not listed.
				Assert.Equal(new[] { "Slot_friend_AI_1", "Slot_friend_AI_2", "Slot_friend_AI_3", "Slot_friend_" + Anna, "Slot_friend_" + Ben }, Names(stage));
				Assert.Equal("2,100", EasyText(stage + "/Slot_friend_" + Anna + "/Label_Score"));
				Assert.Equal("face_default", Sprite(stage + "/Slot_friend_AI_1/Img_Face"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void GuestConnectsFacebookFromTheMap()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Guest Click_GuestMode");
				game.Do("tap PopupNewStageUpdate/Switch/Main/BT_Close");
				Assert.Null(On("Ranking_Board"));
				// Connecting switches the game state to Facebook, removes the connect slot, shows
				// the message button and fills the board with three slots.
				game.Do("tap Slot_ConnectFacebook_A/BT_FacebookLogin");

				Assert.Equal(SyncManager.DefCurrentGameState.Facebook, SyncManager.CurrentGameState);
				Assert.Null(On("Slot_ConnectFacebook_A"));
				Assert.NotNull(On("UI_Top/BT_Message"));
				Assert.Equal(3, Names("Ranking_Board/Panel_Scroll/Content/Sizer").Length);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void WithoutFriendsNothingIsSentAndNothingWaits()
		{
			if (Isolated.Elsewhere(this)) return;
			// No PLAYERS, no INVITEINFO, and a Facebook file holding only the player: no friends
			// anywhere.
			using (Launches launches = new Launches(doc => { doc.Root.Element("PLAYERS").Remove(); doc.Root.Element("INVITEINFO").Remove(); }))
			using (Game game = launches.Launch(launches.File("save"), launches.File("alone.txt", "me " + Me + " Local Player\n")))
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
				game.Do("wait 3");
				// No one to invite: the invitation closes itself.
				Assert.Null(On("Popup_InviteFriends/Switch"));
				Assert.Equal(new[] { "Slot_friend_" + Me }, Names("Ranking_Board/Panel_Scroll/Content/Sizer"));
				// Requests so far; nothing below may add one.
				int asked = game.Host.Server.Requests.Count;

				game.Do("tap BT_AddHeart");
				game.Do("tap Popup_BuyLives/Switch/Main/BT_AskFriends");
				// The ask list is empty, so pressing play and closing send nothing.
				Assert.Empty(On("Popup_AskLives/Switch/Main/Panel_Scroll_AllFriends/Content").transform.Cast<Transform>());
				game.Do("tap Popup_AskLives/Switch/Main/btn_play");
				game.Do("tap Popup_AskLives/Switch/Main/BT_Close");
				game.Do("tap Popup_BuyLives/Switch/Main/BT_Close");

				game.Do("tap UI_Top/BT_Message");
				// Sending lives from the centre with no friends reaches neither FB nor the server.
				game.Do("tap MessageSlot(Clone)/Btn_Send");
				Assert.Empty(FB.SentRequests);
				Assert.Equal(asked, game.Host.Server.Requests.Count);
				Assert.Null(On("PP_SceneManager/Loading"));
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
