// The title scene: the start with its version check, guest and Facebook play, settings, update
// notices, the back key and turning the device.
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds a Game inside a using block so it is disposed before the next starts, then
	/// drives it with Do commands and checks the result through GameObject.Find and static state
	/// such as PlayerPrefs, SyncManager and Engine, which are read directly after each action.
	/// </summary>
	public class TitleTests
	{
		/// <summary>
		/// The manager is looked up by name on every read, so inside a nested Game it reflects
		/// whichever scene is current, not the first one.
		/// </summary>
		static FacebookManager Facebook { get { return GameObject.Find("FacebookManager").GetComponent<FacebookManager>(); } }

		/// <summary>
		/// A popup counts as shown only while its Switch child can be found, so a closed popup is
		/// checked by that lookup returning null.
		/// </summary>
		static bool Shown(string name) { return GameObject.Find(name + "/Switch") != null; }

		[Fact]
		public void StartShowsTitleAfterVersionReply()
		{
			// When Elsewhere returns true the test returns at once without asserting anything;
			// every test here starts with this guard.
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				// Comparing the whole array checks that the version file is the only request made
				// on start, not just one of several.
				Assert.Equal(new[] { "m_xml_version.php" }, game.Host.Server.Requests);
				Assert.True(Facebook.isInit);
				Assert.Contains("BGM_LOBBY_0001", AudioController.Playing);
				string screen = game.Screen();
				Assert.Contains("BT_Guest", screen);
				Assert.Contains("BT_Facebook", screen);
				Assert.Contains("BT_Setting", screen);
				// No Loading element means the version reply finished the start instead of leaving
				// the title waiting.
				Assert.DoesNotContain("Loading", screen);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void StartWithoutServerShowsReconnectWhichResendsTheFailedRequestOnce()
		{
			if (Isolated.Elsewhere(this)) return;
			// Starting and at once stopping a server leaves down.Port with nothing behind it, so
			// the first request fails; the same port is used below to bring the server back at
			// that address.
			GameServer.Server down = GameServer.Server.Start(0);
			down.Stop();
			using (Game game = new Game(server: down))
			{
				Assert.Contains("ReConnectUI", game.Screen("PP_SceneManager"));
				Assert.DoesNotContain("Loading", game.Screen("PP_SceneManager"));
				// While the version request has failed, Facebook stays uninitialised.
				Assert.False(Facebook.isInit);

				// With the server back, Reconnect sends the failed request once: a later "Connection lost"
				// with nothing failed (the jewel shop offline) resends nothing.
				GameServer.Server up = GameServer.Server.Start(down.Port);
				game.Do("tap BT_Reconnect");
				Assert.True(Facebook.isInit);
				// PlayTutorial_1 is set to 1 before entering play, as in the other tests that
				// expect to reach WorldMap.
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Guest Click_GuestMode");
				game.Do("tap BT_AddJewel");
				// Making the network unreachable before the purchase brings up the reconnect UI
				// with no request of the game having failed.
				Application.internetReachability = NetworkReachability.NotReachable;
				game.Do("tap Popup_BuyJewels/Switch/Main/Item_1");
				Assert.Contains("ReConnectUI", game.Screen("PP_SceneManager"));
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				game.Do("tap BT_Reconnect");
				// A count of one shows the second Reconnect resent nothing to the revived server.
				Assert.Equal(1, up.Requests.Count(r => r == "m_xml_version.php"));
				Assert.DoesNotContain("ReConnectUI", game.Screen("PP_SceneManager"));
				Assert.Empty(game.Host.Errors);
				// The revived server is not covered by the using block, so it is stopped by hand.
				up.Stop();
			}
		}

		[Fact]
		public void GuestPlaysOnlineThenOfflineFromTheSave()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Guest Click_GuestMode");
				// Guest play asks for the _nf form of gameinfo, while Facebook play below asks for
				// the plain form.
				Assert.Contains("m_xml_gameinfo_nf.php", game.Host.Server.Requests);
				Assert.Equal(SyncManager.DefCurrentGameState.Guest, SyncManager.CurrentGameState);
				Assert.Equal("WorldMap", Engine.ActiveScene);
				Assert.True(File.Exists(Path.Combine(game.SaveFolder, "GameData.xml")));
				Assert.Empty(game.Host.Errors);

				// The coin value is changed and saved to the device, then a second Game in offline
				// mode over the same save folder must show it, so offline guest play reads the
				// device save.
				PP_GamePlayDatas.GAMEINFOs.coin = "777";
				SyncManager.SaveDeviceGameData();
				using (Game offline = new Game(offline: true, saveFolder: game.SaveFolder, server: game.Host.Server))
				{
					offline.Do("send BT_Guest Click_GuestMode");
					Assert.Equal("WorldMap", Engine.ActiveScene);
					Assert.Equal("777", PP_GamePlayDatas.GAMEINFOs.coin);
					Assert.Empty(offline.Host.Errors);
				}
			}
		}

		[Fact]
		public void FacebookConnectPlaysThenStaysLoggedInUntilLogout()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				Assert.Equal(SyncManager.DefCurrentGameState.Facebook, SyncManager.CurrentGameState);
				Assert.Contains("m_xml_gameinfo.php", game.Host.Server.Requests);
				Assert.Equal("WorldMap", Engine.ActiveScene);
				Assert.Empty(game.Host.Errors);

				// A new Game over the same save folder and server acts as a restart; the login
				// holds, so the title offers BT_Play, hides BT_Guest and drops the Facebook image
				// child.
				using (Game again = new Game(saveFolder: game.SaveFolder, server: game.Host.Server))
				{
					Assert.True(Facebook.isLogin);
					string title = again.Screen("Loader");
					Assert.Contains("BT_Play", title);
					Assert.DoesNotContain("BT_Guest", title);
					Assert.Null(GameObject.Find("BT_Facebook/Img"));

					// Logging out restores the guest layout and guest state, and Click_Button then
					// logs in again and reaches the map.
					again.Do("send BT_Facebook Click_LoginLogout");
					title = again.Screen("Loader");
					Assert.DoesNotContain("BT_Play", title);
					Assert.Contains("BT_Guest", title);
					Assert.Equal(SyncManager.DefCurrentGameState.Guest, SyncManager.CurrentGameState);

					again.Do("send BT_Facebook Click_Button");
					Assert.Equal("WorldMap", Engine.ActiveScene);
				}
			}
		}

		[Fact]
		public void PlayButtonGoesOnToTheMap()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				using (Game again = new Game(saveFolder: game.SaveFolder, server: game.Host.Server))
				{
					// Stage 10 cleared and 3 stars on stage 5 are set locally before Play; the map
					// then reads 0 stars for stage 5, so the Play path does not keep that local
					// star count.
					PP_PreferenceManager.SetLastClearStageNum(10);
					PP_PreferenceManager.SetStarCount(5, 3);
					again.Do("send BT_Play Click_Button");
					Assert.Equal("WorldMap", Engine.ActiveScene);
					Assert.Equal(SyncManager.DefCurrentGameState.Facebook, SyncManager.CurrentGameState);
					Assert.Equal(0, PP_PreferenceManager.GetStarCount(5));
					// Joining the errors into one string makes a failure print every error, not
					// only that the list was non-empty.
					Assert.Equal("", string.Join("\n", again.Host.Errors));
				}
			}
		}

		[Fact]
		public void SettingsToggleMusicEffectsAndNotifications()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				game.Do("send BT_Setting ClickButton");
				Assert.True(Shown("PP_Popup_Setting_Loader"));
				// With the settings popup open, tapping BT_Guest leaves the scene at Loader, so
				// the popup holds back the title buttons.
				game.Do("tap BT_Guest");
				Assert.Equal("Loader", Engine.ActiveScene);

				// Each click flips the music setting, and the BGMs category volume follows it: 0
				// when off, 1 when on.
				game.Do("send PP_Popup_Setting_Loader Click_MusicButton");
				Assert.False(PP_PreferenceManager.GetIsMusicSound());
				Assert.Equal(0f, AudioController.GetCategoryVolume("BGMs"));
				game.Do("send PP_Popup_Setting_Loader Click_MusicButton");
				Assert.True(PP_PreferenceManager.GetIsMusicSound());
				Assert.Equal(1f, AudioController.GetCategoryVolume("BGMs"));

				game.Do("send PP_Popup_Setting_Loader Click_EffectSoundButton");
				Assert.False(PP_PreferenceManager.GetIsEffectSound());
				Assert.Equal(0f, AudioController.GetCategoryVolume("Effects"));

				// The notification button comes first, before the two notification toggles; one
				// click on each reads back false.
				game.Do("send PP_Popup_Setting_Loader Click_NotificationButton");
				game.Do("send PP_Popup_Setting_Loader Click_Noti_FullLife");
				Assert.False(PP_PreferenceManager.GetNotification_Life());
				game.Do("send PP_Popup_Setting_Loader Click_Noti_OpenStage");
				Assert.False(PP_PreferenceManager.GetNotification_OpenStage());

				game.Do("send PP_Popup_Setting_Loader ClosePopup");
				Assert.False(Shown("PP_Popup_Setting_Loader"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void SavedMusicOffHoldsAtTheNextStart()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				game.Do("send BT_Setting ClickButton");
				game.Do("send PP_Popup_Setting_Loader Click_MusicButton");
				// A new Game over the same save folder starts with BGMs at volume 0, so the music
				// setting is kept between starts.
				using (Game again = new Game(saveFolder: game.SaveFolder, server: game.Host.Server))
					Assert.Equal(0f, AudioController.GetCategoryVolume("BGMs"));
			}
		}

		/// <summary>
		/// Game.Data takes a callback on the root element; here it overwrites the latest_version
		/// and min_version attributes of VERSION before the data is served.
		/// </summary>
		static string DataWithVersions(string latest, string min)
		{
			return Game.Data(root =>
			{
				root.Element("VERSION").SetAttributeValue("latest_version", latest);
				root.Element("VERSION").SetAttributeValue("min_version", min);
			});
		}

		[Fact]
		public void NewerVersionShowsNoticeAndForcedOneBlocks()
		{
			if (Isolated.Elsewhere(this)) return;
			// With latest 172 and min 100 the optional notice shows, and Update closes it after
			// opening a market link.
			using (Game game = new Game(serverData: DataWithVersions("172", "100")))
			{
				Assert.True(Shown("Popup_UpdateNotice_android"));
				Assert.False(Shown("PopupRestrictedUpdate"));
				game.Do("send Popup_UpdateNotice_android Click_Update");
				Assert.False(Shown("Popup_UpdateNotice_android"));
				Assert.StartsWith("market://", Application.LastOpenedURL);
			}
			// Raising min to 172 shows the forced popup instead; it stays after Update, and even a
			// guest tap followed by a 3 second wait leaves the scene at Loader.
			using (Game game = new Game(serverData: DataWithVersions("172", "172")))
			{
				Assert.True(Shown("PopupRestrictedUpdate"));
				Assert.False(Shown("Popup_UpdateNotice_android"));
				game.Do("send PopupRestrictedUpdate Click_Update");
				Assert.True(Shown("PopupRestrictedUpdate"));
				Assert.StartsWith("market://", Application.LastOpenedURL);
				game.Do("tap BT_Guest");
				game.Do("wait 3");
				Assert.Equal("Loader", Engine.ActiveScene);
			}
		}

		[Fact]
		public void BackKeyTogglesQuitPopup()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				// Escape opens the quit popup, cancel closes it, a second Escape reopens it, and
				// OK sets Host.Quit.
				game.Do("key Escape");
				Assert.True(Shown("Popup_QuitGame"));
				game.Do("send Popup_QuitGame ClickCancleButton");
				Assert.False(Shown("Popup_QuitGame"));
				game.Do("key Escape");
				game.Do("send Popup_QuitGame ClickOKButton");
				Assert.True(game.Host.Quit);
			}
		}

		[Fact]
		public void TurningTheDeviceLaysOutTheTitle()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				// In portrait BT_Facebook sits at y -280; after turning to landscape it moves to
				// -140 and BT_Guest to -215.
				Assert.Equal(-280f, GameObject.Find("BT_Facebook").transform.localPosition.y);
				game.Do("rotate landscape");
				Assert.Equal(ScreenOrientation.LandscapeLeft, OrientationManager.currentOrientation);
				Assert.Equal(-140f, GameObject.Find("BT_Facebook").transform.localPosition.y);
				Assert.Equal(-215f, GameObject.Find("BT_Guest").transform.localPosition.y);
			}
		}
	}
}
