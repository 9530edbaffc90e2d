// Stand-in for the game's own server: the data it answers from, read once from data.xml (or the
// file a run names). Parts written in the game's reply shapes are kept as XML and copied into
// replies; the numbers the rules need are parsed here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>One stage (GAME) of the data.</summary>
	sealed class StageData
	{
		public int Number;
		public XElement Element;
		public int[] StarPoints = new int[3];
		public int[] StarRewards = new int[3];
	}

	/// <summary>One ITEM of the catalogue.</summary>
	sealed class ItemData
	{
		public string Iid;
		public XElement Element;
		public int Price;
		public int ParamCount;
		public int UnlockLevel;
	}

	sealed class StarKeyData
	{
		public string Kid;
		public int StarRequirement;
	}

	/// <summary>One key box (TBOX) of the data.</summary>
	sealed class BoxData
	{
		public int Tid;
		public XElement Element;
		public int LevelRequirement;
		public int LevelZone;
		public int KeyRequirement;
		public int KeyPrice;
		public int KeyWaitingTime;
		public int RewardCoins;
		public int RewardHeart;
		public List<StarKeyData> StarKeys = new List<StarKeyData>();

		/// <summary>Keys needed to open: one per STARKEY, else key_requirement.</summary>
		public int KeysNeeded { get { return StarKeys.Count > 0 ? StarKeys.Count : Math.Max(1, KeyRequirement); } }
	}

	sealed class RewardData
	{
		public string Type;
		public string Index;
		public int Amount;
		public XElement Element;
	}

	sealed class GameData
	{
		public int LatestVersion;
		public int MinVersion;
		public XElement Events;

		public int LifeRegenSeconds = 900;
		public int BoostUnlockBonusCoin;
		public int ChapterClearBonusCoin;
		public int GiftCoin;
		public int FriendBonusCoin;
		public int FriendBonusHours = 24;
		public int LifeGiftHours = 24;

		public XElement NewPlayer;
		public Dictionary<string, int> NewPlayerStock = new Dictionary<string, int>();

		public XElement GameOption;
		public List<StageData> Stages = new List<StageData>();
		public List<ItemData> Items = new List<ItemData>();
		public List<BoxData> Boxes = new List<BoxData>();
		public XElement CoinPriceInfo;
		public XElement LifePriceInfo;
		public XElement JewelPriceInfo;
		public XElement GameTextInfo;
		public XElement DailyCardInfo;
		public List<RewardData> WheelRewards = new List<RewardData>();
		public List<int> DailyCardDays = new List<int>();
		public List<int> CardDeck = new List<int>();
		public List<List<RewardData>> BonusCalendar = new List<List<RewardData>>();

		public string BundleIapItem;
		public int BundleCoin;
		public List<KeyValuePair<string, int>> BundleItems = new List<KeyValuePair<string, int>>();

		public string NewYearIid;
		public int NewYearCount;

		public XElement SpecialOffer;
		public XElement CrossPromotionInfo;
		public List<XElement> SeedPlayers = new List<XElement>();
		public List<XElement> Invites = new List<XElement>();

		/// <summary>Reads the data file; null reads data.xml beside the assembly, else the embedded copy.</summary>
		public static GameData Load(string dataFile)
		{
			XDocument doc;
			if (dataFile != null)
			{
				doc = XDocument.Load(dataFile);
			}
			else
			{
				string besideAssembly = Path.Combine(Path.GetDirectoryName(typeof(GameData).Assembly.Location) ?? AppContext.BaseDirectory, "data.xml");
				string besideApp = Path.Combine(AppContext.BaseDirectory, "data.xml");
				if (File.Exists(besideAssembly)) doc = XDocument.Load(besideAssembly);
				else if (File.Exists(besideApp)) doc = XDocument.Load(besideApp);
				else
				{
					using (Stream stream = typeof(GameData).Assembly.GetManifestResourceStream("GameServer.data.xml"))
					{
						if (stream == null) throw new FileNotFoundException("data.xml of the game server not found");
						doc = XDocument.Load(stream);
					}
				}
			}
			GameData data = new GameData();
			data.Read(doc.Root);
			return data;
		}

		void Read(XElement root)
		{
			XElement version = root.Element("VERSION");
			LatestVersion = Int(version, "latest_version");
			MinVersion = Int(version, "min_version");

			Events = root.Element("EVENTS") ?? new XElement("EVENTS");

			XElement rules = root.Element("RULES");
			if (rules != null)
			{
				LifeRegenSeconds = Math.Max(1, Int(rules, "life_regen_seconds", 900));
				BoostUnlockBonusCoin = Int(rules, "boost_unlock_bonus_coin");
				ChapterClearBonusCoin = Int(rules, "chapter_clear_bonus_coin");
				GiftCoin = Int(rules, "gift_coin");
				FriendBonusCoin = Int(rules, "friend_bonus_coin");
				FriendBonusHours = Int(rules, "friend_bonus_hours", 24);
				LifeGiftHours = Int(rules, "life_gift_hours", 24);
			}

			NewPlayer = root.Element("NEWPLAYER") ?? new XElement("NEWPLAYER");
			foreach (XElement item in NewPlayer.Elements("ITEM"))
			{
				NewPlayerStock[(string)item.Attribute("iid")] = Int(item, "leftCount");
			}

			GameOption = root.Element("GAMEOPTION") ?? new XElement("GAMEOPTION");

			XElement gameInfo = root.Element("GAMEINFO");
			if (gameInfo != null)
			{
				foreach (XElement game in gameInfo.Elements("GAME"))
				{
					Stages.Add(ReadStage(game));
				}
			}

			XElement itemInfo = root.Element("ITEMINFO");
			if (itemInfo != null)
			{
				foreach (XElement item in itemInfo.Elements("ITEM"))
				{
					Items.Add(new ItemData
					{
						Iid = (string)item.Attribute("iid"),
						Element = item,
						Price = Int(item, "price"),
						ParamCount = Int(item, "param_count", 1),
						UnlockLevel = Int(item, "unlock_level"),
					});
				}
			}

			XElement tboxInfo = root.Element("TBOXINFO");
			if (tboxInfo != null)
			{
				foreach (XElement tbox in tboxInfo.Elements("TBOX"))
				{
					BoxData box = new BoxData
					{
						Tid = Int(tbox, "tid"),
						Element = tbox,
						LevelRequirement = Int(tbox, "level_requirement"),
						LevelZone = Int(tbox, "level_zone"),
						KeyRequirement = Int(tbox, "key_requirement", 3),
						KeyPrice = Int(tbox, "key_price"),
						KeyWaitingTime = Int(tbox, "key_waiting_time", 10800),
						RewardCoins = Int(tbox, "reward_coins"),
						RewardHeart = Int(tbox, "reward_heart"),
					};
					XElement starKeyInfo = tbox.Element("STARKEYINFO");
					if (starKeyInfo != null)
					{
						foreach (XElement key in starKeyInfo.Elements("STARKEY"))
						{
							box.StarKeys.Add(new StarKeyData { Kid = (string)key.Attribute("kid"), StarRequirement = Int(key, "star_requirement") });
						}
					}
					Boxes.Add(box);
				}
			}
			Boxes.Sort((a, b) => a.Tid.CompareTo(b.Tid));

			CoinPriceInfo = root.Element("COINPRICEINFO") ?? new XElement("COINPRICEINFO");
			LifePriceInfo = root.Element("LIFEPRICEINFO") ?? new XElement("LIFEPRICEINFO");
			JewelPriceInfo = root.Element("JEWELPRICEINFO") ?? new XElement("JEWELPRICEINFO");
			GameTextInfo = root.Element("GAMETEXTINFO") ?? new XElement("GAMETEXTINFO");

			DailyCardInfo = root.Element("DAILYCARDINFO") ?? new XElement("DAILYCARDINFO");
			foreach (XElement card in DailyCardInfo.Elements("DAILYCARD"))
			{
				DailyCardDays.Add(Int(card, "day"));
			}
			foreach (XElement reward in DailyCardInfo.Elements("DAILYBONUSREWARD"))
			{
				WheelRewards.Add(new RewardData
				{
					Type = (string)reward.Attribute("r_type") ?? string.Empty,
					Index = (string)reward.Attribute("r_index") ?? string.Empty,
					Amount = Int(reward, "r_amount"),
					Element = reward,
				});
			}

			XElement deck = root.Element("CARDDECK");
			if (deck != null)
			{
				foreach (XElement card in deck.Elements("CARD")) CardDeck.Add(Int(card, "coin"));
			}

			XElement calendar = root.Element("EVENTDAILYBONUS");
			if (calendar != null)
			{
				foreach (XElement day in calendar.Elements("history").OrderBy(h => Int(h, "day")))
				{
					List<RewardData> rewards = new List<RewardData>();
					foreach (XElement reward in day.Elements("reward"))
					{
						rewards.Add(new RewardData
						{
							Type = (string)reward.Attribute("reward_type") ?? string.Empty,
							Index = (string)reward.Attribute("reward_index") ?? string.Empty,
							Amount = Int(reward, "reward_amount"),
							Element = reward,
						});
					}
					BonusCalendar.Add(rewards);
				}
			}

			XElement bundle = root.Element("BUNDLE");
			if (bundle != null)
			{
				BundleIapItem = (string)bundle.Attribute("iap_item");
				BundleCoin = Int(bundle, "coin");
				foreach (XElement item in bundle.Elements("ITEM"))
				{
					BundleItems.Add(new KeyValuePair<string, int>((string)item.Attribute("iid"), Int(item, "count")));
				}
			}

			XElement newYear = root.Element("NEWYEARREWARD");
			if (newYear != null)
			{
				NewYearIid = (string)newYear.Attribute("iid");
				NewYearCount = Int(newYear, "count");
			}

			SpecialOffer = root.Element("SPECIAL_OFFER");
			CrossPromotionInfo = root.Element("CROSSPROMOTIONINFO");

			XElement players = root.Element("PLAYERS");
			if (players != null) SeedPlayers.AddRange(players.Elements("PLAYER"));
			XElement invites = root.Element("INVITEINFO");
			if (invites != null) Invites.AddRange(invites.Elements("INVITE"));
		}

		/// <summary>
		/// Makes the GAME element a reply carries: the data's attributes, with BOARD and BOARDBG
		/// turned into board_data and boardbg_data (bottom row first).
		/// </summary>
		static StageData ReadStage(XElement game)
		{
			XElement element = new XElement("GAME", game.Attributes());
			XElement board = game.Element("BOARD");
			if (board != null) element.SetAttributeValue("board_data", BoardString(board.Value));
			XElement boardBg = game.Element("BOARDBG");
			if (boardBg != null) element.SetAttributeValue("boardbg_data", BoardString(boardBg.Value));
			// boardbg_data must be present: the game takes its Length (PP_NetworkDataChecker).
			if (element.Attribute("boardbg_data") == null) element.SetAttributeValue("boardbg_data", string.Empty);
			if (element.Attribute("board_data") == null) element.SetAttributeValue("board_data", string.Empty);

			StageData stage = new StageData { Number = Int(game, "game_level"), Element = element };
			for (int i = 0; i < 3; i++)
			{
				stage.StarPoints[i] = Int(game, "star_point_" + (i + 1));
				stage.StarRewards[i] = Int(game, "star_reward_" + (i + 1));
			}
			return stage;
		}

		/// <summary>Joins the picture's lines bottom line first, dropping the spaces between cells.</summary>
		static string BoardString(string picture)
		{
			List<string> rows = new List<string>();
			foreach (string line in picture.Split('\n'))
			{
				string row = new string(line.Where(c => !char.IsWhiteSpace(c)).ToArray());
				if (row.Length > 0) rows.Add(row);
			}
			rows.Reverse();
			return string.Concat(rows);
		}

		public StageData Stage(int number)
		{
			return Stages.FirstOrDefault(s => s.Number == number);
		}

		public ItemData Item(string iid)
		{
			return Items.FirstOrDefault(i => i.Iid == iid);
		}

		public BoxData Box(int tid)
		{
			return Boxes.FirstOrDefault(b => b.Tid == tid);
		}

		/// <summary>The highest stage: the MOBILE_MAX_LEVEL option, else the last GAME.</summary>
		public int MaxLevel
		{
			get
			{
				string value = Option("MOBILE_MAX_LEVEL");
				int max;
				if (value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out max) && max > 0) return max;
				return Stages.Count > 0 ? Stages.Max(s => s.Number) : 1;
			}
		}

		public string Option(string name)
		{
			XElement option = GameOption.Elements("OPTION").FirstOrDefault(o => (string)o.Attribute("option") == name);
			return option == null ? null : (string)option.Attribute("value");
		}

		public string EventValue(string name)
		{
			return (string)Events.Attribute(name);
		}

		public static int Int(XElement element, string attribute, int fallback = 0)
		{
			if (element == null) return fallback;
			string text = (string)element.Attribute(attribute);
			int value;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}
	}
}
