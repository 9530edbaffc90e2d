// The world map's popup queue for events and notices: the seasonal events a Facebook player sees
// while the server's data has them on (Halloween with its shops, Thanksgiving, Christmas, the New
// Year gift, the mobile event), the rating message, and the notices after a game.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
	/// <summary>
	/// Each test returns at once when Isolated.Elsewhere(this) is true, so its body runs only where
	/// that check is false. Each test that builds its own server data deletes the file only after
	/// its Game has been disposed.
	/// </summary>
	public class EventTests
	{
		/// <summary>Every event on for the next hour.</summary>
		static string EventsOn()
		{
			// The returned string is a path, since every caller hands it to a Game and later to
			// File.Delete.
			return Game.Data(root =>
			{
				XElement events = root.Element("EVENTS");
				// mobile_event takes a flag of "1", where the other four attributes take a count
				// of seconds.
				events.SetAttributeValue("mobile_event", "1");
				// All four timers get the same 3600, so every seasonal popup is due at the same
				// start.
				foreach (string time in new[] { "event_halloween", "event_thanksgiving", "xmas_event_left_time", "new_year_event_left_time" })
					events.SetAttributeValue(time, "3600");
			});
		}

		[Fact]
		public void FacebookPlayerSeesEachRunningEventAfterTheTitle()
		{
			if (Isolated.Elsewhere(this)) return;
			string data = EventsOn();
			using (Game game = new Game(serverData: data))
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				// The magic spin popup comes up first and is shut before the three-second wait
				// lets the event queue open on the map.
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
				game.Do("wait 3");
				Assert.NotNull(On("UI_Top/BT_Halloween"));

				// queue and close are parallel arrays: close[i] is the button that shuts queue[i].
				// The null at index 3 marks the New Year popup, which is left through its gift
				// instead.
				string[] queue = { "Popup_Halloween", "Popup_ThanksGiving", "Popup_Chrismas", "Popup_NewYear", "Popup_InviteFriends", "PopupAttractMobileEvent" };
				string[] close = { "BT_Close", "BT_Close", "BT_Close", null, "BT_Close", "BT_Close" };
				for (int i = 0; i < queue.Length; i++)
				{
					// Filtering the whole list through Shown and comparing with a single-element
					// array checks two things: only one popup of the list is up, and it is the
					// i-th. At i = 1, for example, Halloween must already be gone and the
					// Christmas popup not yet up.
					Assert.Equal(new[] { queue[i] }, queue.Where(Shown));
					if (close[i] != null)
					{
						game.Do("tap " + queue[i] + "/Switch/Main/" + close[i]);
						continue;
					}
					// The New Year gift: 3 magic hammers, with the server told.
					string hammers = PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount;
					game.Do("tap btn_getFreeGift");
					// Last() requires the reward request to be the most recent one sent, not
					// merely one of them.
					Assert.Equal("xml_receipt_new_year_reward.php", game.Host.Server.Requests.Last());
					// leftCount is a string: a stock of "3" must become "6".
					Assert.Equal((int.Parse(hammers) + 3).ToString(), PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount);
					Assert.NotNull(On("Popup_NewYear/Switch/Main/Item"));
					game.Do("tap btn_Okay");
				}
				// After the loop has closed all six popups, none of them may still be up.
				Assert.DoesNotContain(queue, Shown);
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.True(PP_PreferenceManager.GetAttractMobileEventShowFlag());
				Assert.Empty(game.Host.Errors);
			}
			// The data file is deleted outside the using block, after the game has been disposed.
			File.Delete(data);
		}

		[Fact]
		public void HalloweenShopsServeTheEventAndNotTodayHidesItsPopup()
		{
			if (Isolated.Elsewhere(this)) return;
			// Only the Halloween timer is set, so the queue holds just the Halloween popup and
			// then the invite popup closed further down.
			string data = Game.Data(root => root.Element("EVENTS").SetAttributeValue("event_halloween", "3600"));
			using (Game game = new Game(serverData: data))
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
				game.Do("wait 3");
				Assert.True(Shown("Popup_Halloween"));

				// The popup's life shop is the event's: 7 lives for 9 jewels, through the server.
				int hearts = PP_PreferenceManager.GetHeartCount();
				// Jewels is held as text: it is parsed here so that 9 can be taken off, then
				// compared back as a string.
				int jewels = int.Parse(Jewels);
				game.Do("tap Popup_Halloween/Switch/Main/BT_LifeShop");
				game.Do("tap Popup_Halloween_lifeShop/Switch/Main/LifeShop001");
				Assert.Equal("m_xml_exchange_jewel.php", game.Host.Server.Requests.Last());
				// The heart count rises by the pack's 7, e.g. 5 becomes 12.
				Assert.Equal(hearts + 7, PP_PreferenceManager.GetHeartCount());
				Assert.Equal((jewels - 9).ToString(), Jewels);
				game.Do("tap Popup_Halloween_lifeShop/Switch/Main/BT_Close");

				// Ticking the box is the "not today" choice that the second start below relies on.
				game.Do("tap Popup_Halloween/Switch/Main/BT_CheckBox");
				Assert.NotNull(On("Popup_Halloween/Switch/Main/BT_CheckBox/CheckBox"));
				game.Do("tap Popup_Halloween/Switch/Main/BT_Close");
				game.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");

				// The map's shop buttons lead to the event's shops while it runs.
				game.Do("tap BT_AddCoin");
				Assert.True(Shown("Popup_Halloween_coinShop"));
				Assert.False(Shown("Popup_BuyCoins"));
				int coins = int.Parse(Coins);
				game.Do("tap Popup_Halloween_coinShop/Switch/Main/CoinShop001");
				// The first coin pack adds 1000, compared as text, e.g. "500" becomes "1500".
				Assert.Equal((coins + 1000).ToString(), Coins);
				game.Do("tap Popup_Halloween_coinShop/Switch/Main/BT_Close");
				game.Do("tap BT_AddJewel");
				Assert.True(Shown("Popup_Halloween_jewelShop"));
				// No test payment has been set yet, so this tap must not reach the server's buy
				// request.
				game.Do("tap Popup_Halloween_jewelShop/Switch/Main/Item_1");
				Assert.DoesNotContain(game.Host.Server.Requests, r => r.StartsWith("m_xml_buy_jewel"));
				// Paid, the pack's 150 jewels come through the server and the overlay goes.
				jewels = int.Parse(Jewels);
				// With payment set to succeed, the same tap is repeated and has to complete the
				// purchase.
				Unibiller.SetTestPaid(true);
				game.Do("tap Popup_Halloween_jewelShop/Switch/Main/Item_1");
				Assert.Equal("m_xml_buy_jewel.php", game.Host.Server.Requests.Last());
				Assert.Equal((jewels + 150).ToString(), Jewels);
				Assert.Null(On("PP_SceneManager/Loading"));
				game.Do("tap Popup_Halloween_jewelShop/Switch/Main/BT_Close");
				Assert.Empty(game.Host.Errors);

				// Checked "not today": the next start skips the popup; its button still opens it.
				using (Game again = new Game(saveFolder: game.SaveFolder, server: game.Host.Server))
				{
					again.Do("send BT_Facebook Click_Button");
					again.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
					again.Do("wait 3");
					Assert.False(Shown("Popup_Halloween"));
					// Only the Halloween popup is skipped: the invite popup still opens on its
					// own.
					Assert.True(Shown("Popup_InviteFriends"));
					again.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");
					again.Do("tap UI_Top/BT_Halloween");
					Assert.True(Shown("Popup_Halloween"));
					Assert.Empty(again.Host.Errors);
				}
			}
			File.Delete(data);
		}

		[Fact]
		public void GuestsGetNoEventPopupsOrShops()
		{
			if (Isolated.Elsewhere(this)) return;
			string data = EventsOn();
			// This uses the same all-events data as the Facebook test, so the only difference is
			// the guest login.
			using (Game game = Game.Guest(serverData: data))
			{
				// Popup_InviteFriends is left out of this list and is not checked for guests.
				Assert.DoesNotContain(new[] { "Popup_Halloween", "Popup_ThanksGiving", "Popup_Chrismas", "Popup_NewYear", "PopupAttractMobileEvent" }, Shown);
				Assert.Null(On("UI_Top/BT_Halloween"));
				game.Do("tap BT_AddHeart");
				// The heart button falls back to the normal lives shop, not the event's.
				Assert.True(Shown("Popup_BuyLives"));
				Assert.False(Shown("Popup_Halloween_lifeShop"));
				Assert.Empty(game.Host.Errors);
			}
			File.Delete(data);
		}

		[Fact]
		public void PastStage30ARatingMessageIsAddedOnce()
		{
			if (Isolated.Elsewhere(this)) return;
			// 40 stages: the ones past the data's own are copies of its last.
			string data = Game.Data(root =>
			{
				// The stage limit is raised to 40 so that the added stages below count.
				root.Element("GAMEOPTION").Elements().First(o => (string)o.Attribute("option") == "MOBILE_MAX_LEVEL").SetAttributeValue("value", 40);
				XElement games = root.Element("GAMEINFO");
				XElement last = games.Elements("GAME").Last();
				// n starts one past the stages already present. With 25 stages, for example,
				// copies 26 to 40 are added. The XElement copy constructor makes a deep copy of
				// the last stage, and only gid and game_level are changed.
				for (int n = games.Elements("GAME").Count() + 1; n <= 40; n++)
				{
					XElement copy = new XElement(last);
					copy.SetAttributeValue("gid", n);
					copy.SetAttributeValue("game_level", n);
					games.Add(copy);
				}
			});
			using (Game first = Game.Guest(serverData: data))
			{
				// A fresh guest's message list is null, not empty.
				Assert.Null(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs);
				PP_GamePlayDatas.GAMEINFOs.game_level = "31";
				PP_GamePlayDatas.GAMEINFOs.level_zone = "4";
				// The level-31 progress is saved to the device, so each of the later starts on
				// this save folder reads it.
				SyncManager.SaveDeviceGameData();
				// There are two starts on the same save: the first must add exactly one Rate
				// message, and the second may not add another.
				for (int run = 0; run < 2; run++)
					using (Game game = new Game(saveFolder: first.SaveFolder, server: first.Host.Server))
					{
						game.Do("send BT_Guest Click_GuestMode");
						// ?. and ?? 0 count a null list as zero Rate messages.
						int rates = PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs?.Count(m => m.type == "Rate") ?? 0;
						if (run == 0) Assert.Equal(1, rates);
						else Assert.True(rates <= 1);
						Assert.Equal(1, PlayerPrefs.GetInt("IsViewRating", 0));
						Assert.Empty(game.Host.Errors);
					}
			}
			File.Delete(data);
		}

		[Fact]
		public void AfterAGameTheNewBoostAndComingSoonNoticesShowInTurn()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest())
			{
				// As a game that opened boost 2 and reached the last stage leaves them for the map,
				// moving there within a frame.
				PP_WorldMap_StartPoint.IsOpenBoosts = "2";
				PP_WorldMap_StartPoint.IsCommingSoon = true;
				PP_SceneManager.CurrentSceneName = "GamePlay";
				// move is declared null first so that the lambda can unsubscribe itself by name.
				// It therefore runs on one EarlyUpdate only and switches the scene once during the
				// wait.
				Action move = null;
				move = () => { Engine.EarlyUpdate -= move; GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap"); };
				Engine.EarlyUpdate += move;
				game.Do("wait 1");

				Assert.True(Shown("Popup_NewBoostUnlock"));
				// Opening boost "2" must show the boost_5moves sprite.
				Assert.Equal("boost_5moves", On("Popup_NewBoostUnlock/Switch/Main/Img_item").GetComponent<tk2dBaseSprite>().CurrentSpriteName);
				// The coming-soon notice waits until the boost notice has been continued.
				Assert.False(Shown("Popup_ComingSoon"));
				game.Do("tap Popup_NewBoostUnlock/Switch/Main/BT_Continue");
				Assert.True(Shown("Popup_ComingSoon"));
				game.Do("tap Popup_ComingSoon/Switch/Main/BT_Close");
				Assert.False(Shown("Popup_ComingSoon"));
				// After both notices, IsOpenBoosts is reset to "-1", so the boost notice is not
				// shown again.
				Assert.Equal("-1", PP_WorldMap_StartPoint.IsOpenBoosts);
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
