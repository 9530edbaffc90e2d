// Lives, coins and jewels from the world map: the lives shop (jewels, the ad button, the out-of-lives
// popup), the coin shop, the jewel shop through the store stand-in (unpaid unless the test pays),
// the special sale bundle, and the daily magic spin, lucky pudding and daily bonus.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		/// <summary>A Facebook player on the map, past the title's free spin, daily bonus and invitation.</summary>
		internal static Game Facebook(string serverData = null)
		{
			Game game = new Game(serverData: serverData);
			PlayerPrefs.SetInt("PlayTutorial_1", 1);
			game.Do("send BT_Facebook Click_Button");
			game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");
			game.Do("wait 3");
			game.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");
			return game;
		}

		internal static GameObject On(string name) { return GameObject.Find(name); }
		internal static bool Shown(string popup) { return On(popup + "/Switch") != null; }
		internal static string Jewels { get { return PP_GamePlayDatas.GAMEINFOs.jewel; } }
		internal static string Coins { get { return PP_GamePlayDatas.GAMEINFOs.coin; } }
		static string Label(string name) { return On(name).GetComponent<EasyFontTextMesh>().Text; }
		static string LeftCount(string iid) { return PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.First(i => i.iid == iid).leftCount; }

		[Fact]
		public void LivesShopTradesJewelsForLivesAdGivesNoneTooFewJewelsOpenJewelShop()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest(() =>
			{
				PP_PreferenceManager.SetHeartCount(0);
				PP_PreferenceManager.SetLastHeartTime(DateTime.UtcNow);
			}))
			{
				game.Do("tap BT_AddHeart");
				Assert.True(Shown("Popup_BuyLives"));

				// Without lives the ad button is offered; the ad service has no ad and gives nothing.
				Assert.Equal("5", Label("Popup_BuyLives/Switch/Main/BT_Ad/Label_AdNum"));
				game.Do("tap Popup_BuyLives/Switch/Main/BT_Ad");
				Assert.Equal(1, CAAdmobMediation.VideosRequested);
				Assert.Equal(0, CAAdmobMediation.RewardsGiven);
				Assert.Equal(0, PP_PreferenceManager.GetHeartCount());

				// 5 lives for 9 of the guest's 20 jewels, worked out on the device; coins stay.
				game.Do("tap LifeShop001");
				Assert.Equal(5, PP_PreferenceManager.GetHeartCount());
				Assert.Equal("11", Jewels);
				Assert.Equal("1000", Coins);
				Assert.Equal("11", Label("Label_RubyCount"));
				Assert.DoesNotContain("m_xml_exchange_jewel.php", game.Host.Server.Requests);
				Assert.Contains("jewel=\"11\"", File.ReadAllText(Path.Combine(game.SaveFolder, "GameData.xml")));

				// 20 lives cost 30: the jewel shop opens and nothing is bought.
				game.Do("tap LifeShop003");
				Assert.True(Shown("Popup_BuyJewels"));
				Assert.Equal(5, PP_PreferenceManager.GetHeartCount());
				Assert.Equal("11", Jewels);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void OutOfLivesPopupBuysFiveLivesAndCloses()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Facebook())
			{
				string jewels = Jewels;
				int hearts = PP_PreferenceManager.GetHeartCount();
				On("Popup_NeedMoreLives").GetComponent<Popup_NeedMoreLives>().ShowPopup();
				game.Do("wait 1");
				game.Do("tap Popup_NeedMoreLives/Switch/Main/btn_HeartBuy");

				Assert.Equal("m_xml_exchange_jewel.php", game.Host.Server.Requests.Last());
				Assert.Equal(hearts + 5, PP_PreferenceManager.GetHeartCount());
				Assert.Equal((int.Parse(jewels) - 9).ToString(), Jewels);
				Assert.False(Shown("Popup_NeedMoreLives"));

				// The other way out: to the lives shop.
				On("Popup_NeedMoreLives").GetComponent<Popup_NeedMoreLives>().ShowPopup();
				game.Do("wait 1");
				game.Do("tap Popup_NeedMoreLives/Switch/Main/btn_GotoStore");
				Assert.False(Shown("Popup_NeedMoreLives"));
				Assert.True(Shown("Popup_BuyLives"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void CoinShopTradesJewelsForCoinsAndTooFewJewelsOpenJewelShop()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest())
			{
				game.Do("tap BT_AddCoin");
				game.Do("tap CoinShop001");
				Assert.Equal("2000", Coins);
				Assert.Equal("10", Jewels);
				Assert.Equal("2,000", Label("Label_CoinCount"));
				Assert.Equal("10", Label("Label_RubyCount"));

				game.Do("tap CoinShop002");
				Assert.True(Shown("Popup_BuyJewels"));
				Assert.Equal("2000", Coins);
				Assert.Equal("10", Jewels);
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void UnpaidJewelPurchaseGrantsNothing()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Game.Guest())
			{
				game.Do("tap BT_AddJewel");
				game.Do("tap Popup_BuyJewels/Switch/Main/Item_4");

				Assert.Equal("20", Jewels);
				Assert.Equal("20", Label("Label_RubyCount"));
				Assert.DoesNotContain(game.Host.Server.Requests, r => r.StartsWith("m_xml_buy_jewel"));
				Assert.Null(On("PP_SceneManager/Loading"));
				Assert.True(Shown("Popup_BuyJewels"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void PaidJewelPurchaseGrantsTheServersJewels()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = Facebook())
			{
				int before = int.Parse(Jewels);
				Unibiller.SetTestPaid(true);
				game.Do("tap BT_AddJewel");
				game.Do("tap Popup_BuyJewels/Switch/Main/Item_2");

				Assert.Equal("m_xml_buy_jewel.php", game.Host.Server.Requests.Last());
				Assert.Equal((before + 110).ToString(), Jewels);
				Assert.Equal((before + 110).ToString(), Label("Label_RubyCount"));
				Assert.Null(On("PP_SceneManager/Loading"));
				Assert.Empty(game.Host.Errors);
			}
		}

		/// <summary>The server's data changed by the test, in a temporary file.</summary>
		[Fact]
		public void SpecialSaleFromStage25SellsTheBundleOnlyWhenPaid()
		{
			if (Isolated.Elsewhere(this)) return;
			string data = Game.Data(root => root.Element("CROSSPROMOTIONINFO").AddBeforeSelf(new XElement("SPECIAL_OFFER",
				new XAttribute("start_date", DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")),
				new XAttribute("end_date", DateTime.UtcNow.AddDays(2).AddHours(5).ToString("yyyy-MM-dd HH:mm:ss")),
				new XAttribute("left_time", "190800"))));
			using (Game first = Game.Guest(serverData: data))
			{
				// The sale is for players from stage 25 on: a guest whose save is there comes back.
				Assert.False(Shown("PopupSepcialSummerSale"));
				PP_GamePlayDatas.GAMEINFOs.game_level = "25";
				SyncManager.SaveDeviceGameData();
				using (Game game = new Game(saveFolder: first.SaveFolder, server: first.Host.Server))
				{
					game.Do("send BT_Guest Click_GuestMode");
					Assert.True(Shown("PopupSepcialSummerSale"));
					Assert.StartsWith("02 DAYS", On("TextReaminEventTime").GetComponent<tk2dTextMesh>().text);
					Assert.NotNull(On("ButtonSpecialSale"));

					game.Do("tap PopupSepcialSummerSale/Switch/Main/BT_Buy");
					Assert.Equal("1000", Coins);
					Assert.True(Shown("PopupSepcialSummerSale"));

					Unibiller.SetTestPaid(true);
					game.Do("tap PopupSepcialSummerSale/Switch/Main/BT_Buy");
					Assert.Equal("m_xml_buy_bundle_nf.php", game.Host.Server.Requests.Last());
					Assert.Equal("11000", Coins);
					Assert.Equal("11,000", Label("Label_CoinCount"));
					Assert.Equal(new[] { "5", "5", "5" }, new[] { "5", "6", "7" }.Select(LeftCount));
					Assert.Contains("coin=\"11000\"", File.ReadAllText(Path.Combine(game.SaveFolder, "GameData.xml")));
					Assert.False(Shown("PopupSepcialSummerSale"));

					// The sale's button on the map opens it again.
					game.Do("tap ButtonSpecialSale");
					Assert.True(Shown("PopupSepcialSummerSale"));
					Assert.Empty(game.Host.Errors);
				}
			}
			File.Delete(data);
		}

		[Fact]
		public void MagicSpinIsFreeOnceADayThenCostsJewels()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				Assert.NotNull(On("Popup_MagicSpin/Switch/Main/Btn_spin_free"));
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_spin_free");
				game.Do("wait 8");

				Assert.Equal("m_xml_daily_card.php", game.Host.Server.Requests.Last());
				Assert.Equal("0", PP_GamePlayDatas.GAMEINFOs.dailyspin);
				Assert.Equal(PP_Utils.AddComma(Coins), Label("Label_CoinCount"));
				Assert.NotNull(On("Popup_MagicSpin/Switch/Main/Btn_spin_cash"));
				Assert.True(On("Popup_MagicSpin/Switch/Main/Btn_Close").GetComponent<BoxCollider>().enabled);

				// A paid spin costs 2 jewels; with fewer the jewel shop opens instead.
				PP_GamePlayDatas.GAMEINFOs.jewel = "1";
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_spin_cash");
				Assert.True(Shown("Popup_BuyJewels"));
				Assert.Equal("m_xml_daily_card.php", game.Host.Server.Requests.Last());
				Assert.Equal(1, game.Host.Server.Requests.Count(r => r == "m_xml_daily_card.php"));
				Assert.Empty(game.Host.Errors);
			}
		}

		[Fact]
		public void LuckyPuddingPaysThePickedCardAndDealsAgain()
		{
			if (Isolated.Elsewhere(this)) return;
			// The server pays a wheel slot with each pick too: here only items, so coins are the card's.
			string data = Game.Data(root => root.Element("DAILYCARDINFO").Elements("DAILYBONUSREWARD").Where(r => (string)r.Attribute("r_type") != "item").Remove());
			using (Game game = Facebook(data))
			{
				int jewels = int.Parse(Jewels);
				int coins = int.Parse(Coins);
				game.Do("tap BT_MagicSpin1");
				Assert.Equal("2", Label("btn_Pudding003/Label_price"));
				game.Do("tap btn_Pudding003");

				// The picked card is turned first, alone; then the others, and the totals are the server's.
				Func<int> turned = () => Assert.Single(Enumerable.Range(1, 5), i => On("Reward_0" + i + "/Label_RewardValue") != null);
				Assert.Equal("m_xml_daily_card.php", game.Host.Server.Requests.Last());
				Assert.Equal(3, turned());
				int won = int.Parse(Label("Reward_03/Label_RewardValue").Replace(",", ""));
				game.Do("wait 1");
				Assert.Equal(5, Enumerable.Range(1, 5).Count(i => On("Reward_0" + i + "/Label_RewardValue") != null));
				Assert.Equal((jewels - 2).ToString(), Jewels);
				Assert.Equal((coins + won).ToString(), Coins);
				Assert.Equal(PP_Utils.AddComma(Coins), Label("Label_CoinCount"));

				// Then the puddings are dealt again for another pick, which turns the card picked.
				game.Do("wait 2");
				foreach (int pick in new[] { 1, 5, 2 })
				{
					Assert.Equal(5, Enumerable.Range(1, 5).Count(i => On("btn_Pudding00" + i) != null));
					Assert.Null(On("Reward_01/Label_RewardValue"));
					game.Do("tap btn_Pudding00" + pick);
					Assert.Equal(pick, turned());
					game.Do("wait 3");
				}
				Assert.Empty(game.Host.Errors);
			}
			File.Delete(data);
		}

		[Fact]
		public void DailyBonusGrantsTodayOnceAndTheButtonOnlyShowsIt()
		{
			if (Isolated.Elsewhere(this)) return;
			using (Game game = new Game())
			{
				PlayerPrefs.SetInt("PlayTutorial_1", 1);
				game.Do("send BT_Facebook Click_Button");
				game.Do("tap Popup_MagicSpin/Switch/Main/Btn_Close");

				// Day 1 is today's: its 100 coins go to the message centre, and the popup closes itself.
				Assert.True(Shown("Popup_DailyBonus"));
				Assert.Null(On("Popup_DailyBonus/Switch/Main/Btn_Close"));
				Assert.NotNull(On("Day_1/Prf_Blocker(Clone)"));
				Assert.Equal(new[] { "DailyBonus_0" }, PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Select(m => m.type));
				game.Do("wait 1");
				Assert.Equal("x100", Label("Popup_DailyBonus/Switch/Main/Anim/Label_Amount"));
				game.Do("wait 2");
				Assert.False(Shown("Popup_DailyBonus"));
				game.Do("tap Popup_InviteFriends/Switch/Main/BT_Close");

				// The map's button shows the calendar with today checked, grants nothing and closes.
				game.Do("tap BT_DailyBonus");
				Assert.NotNull(On("Day_1/Prf_Check(Clone)"));
				Assert.Null(On("Popup_DailyBonus/Switch/Main/Anim/Label_Amount"));
				Assert.Single(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs);
				game.Do("tap Popup_DailyBonus/Switch/Main/Btn_Close");
				Assert.False(Shown("Popup_DailyBonus"));
				Assert.False(PP_ChapterMover.IsTouch());
				Assert.Empty(game.Host.Errors);
			}
		}
	}
}
