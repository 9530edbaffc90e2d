// Stand-in for the game's own server: the players and the endpoint table. Each endpoint the game
// posts to (<name>.php) has a handler in the GameState.*.cs files; the handlers work on the
// players kept here and answer XML with root <SOLITAIRE>, in the shapes of the game's reply
// classes. A request the game's own server would refuse is answered with root <ERROR>, which the
// reply classes cannot read, so the protocol's catch runs (it hides the loading screen and, for
// items, tells the button NetworkFail) and nothing is granted on the game's side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	sealed partial class GameState
	{
		readonly GameData mData;
		readonly object mLock = new object();
		readonly Random mRandom = new Random();
		readonly Dictionary<string, Player> mByToken = new Dictionary<string, Player>();
		readonly Dictionary<string, Player> mByUid = new Dictionary<string, Player>();
		/// <summary>Message centre of every Facebook uid, also of friends not (yet) on the server.</summary>
		readonly Dictionary<string, List<Message>> mInbox = new Dictionary<string, List<Message>>();
		readonly Dictionary<string, int> mLogCounts = new Dictionary<string, int>();
		readonly List<Dictionary<string, string>> mReports = new List<Dictionary<string, string>>();
		readonly Dictionary<string, Func<Dictionary<string, string>, XElement>> mEndpoints;
		int mNextMid = 1;
		long mNextUid = 1000000001;

		public GameState(GameData data)
		{
			mData = data;
			mEndpoints = new Dictionary<string, Func<Dictionary<string, string>, XElement>>
			{
				{ "m_xml_version.php", Version },
				{ "m_xml_gameinfo.php", f => GameInfo(f, true) },
				{ "m_xml_gameinfo_nf.php", f => GameInfo(f, false) },
				{ "m_xml_game_start.php", GameStart },
				{ "m_xml_game_end.php", GameEnd },
				{ "m_ticket.php", Ticket },
				{ "m_xml_use_item.php", UseItem },
				{ "m_xml_exchange_jewel.php", ExchangeJewel },
				{ "m_xml_buy_jewel.php", f => BuyJewel(f, true) },
				{ "m_xml_buy_jewel_nf.php", f => BuyJewel(f, false) },
				{ "m_xml_buy_bundle.php", f => BuyBundle(f, true) },
				{ "m_xml_buy_bundle_nf.php", f => BuyBundle(f, false) },
				{ "m_xml_open_tbox.php", OpenTbox },
				{ "m_xml_check_free_key.php", CheckFreeKey },
				{ "m_xml_daily_card.php", DailyCard },
				{ "m_xml_accept_gift.php", AcceptGift },
				{ "m_action_item_send.php", ActionItemSend },
				{ "m_action_key_request.php", ActionKeyRequest },
				{ "m_action_key_send.php", ActionKeySend },
				{ "m_action_booster_send.php", ActionBoosterSend },
				{ "m_action_booster_accept.php", ActionBoosterAccept },
				{ "m_invite.php", Invite },
				{ "m_xml_collect_friend_bonus.php", CollectFriendBonus },
				{ "xml_receipt_new_year_reward.php", NewYearReward },
				{ "m_xml_save_log.php", SaveLog },
				{ "m_xml_activation.php", Activation },
				{ "m_xml_error_report.php", ErrorReport },
			};

			foreach (XElement seed in data.SeedPlayers) AddSeedPlayer(seed);
		}

		/// <summary>The reply document for an endpoint, or null when the endpoint is unknown.</summary>
		public string Handle(string endpoint, Dictionary<string, string> fields)
		{
			Func<Dictionary<string, string>, XElement> handler;
			if (!mEndpoints.TryGetValue(endpoint, out handler)) return null;
			XElement reply;
			lock (mLock)
			{
				try
				{
					reply = handler(fields);
				}
				catch (Refusal refusal)
				{
					reply = new XElement("ERROR", new XAttribute("code", refusal.Code), new XAttribute("message", refusal.Message));
				}
			}
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + reply.ToString(SaveOptions.DisableFormatting);
		}

		public int LogCount(string logType)
		{
			lock (mLock)
			{
				int count;
				return mLogCounts.TryGetValue(logType ?? string.Empty, out count) ? count : 0;
			}
		}

		/// <summary>A request the server turns down; answered as an ERROR document.</summary>
		sealed class Refusal : Exception
		{
			public readonly string Code;
			public Refusal(string code, string message) : base(message) { Code = code; }
		}

		static DateTime Now { get { return DateTime.UtcNow; } }

		// ------------------------------------------------------------------ players

		public void RegisterFacebookUser(string token, string uid, string name, string firstName)
		{
			lock (mLock)
			{
				Player player;
				if (!mByUid.TryGetValue(uid, out player))
				{
					player = NewPlayer(uid);
				}
				player.Facebook = true;
				if (!string.IsNullOrEmpty(name)) player.Name = name;
				if (!string.IsNullOrEmpty(firstName)) player.FirstName = firstName;
				else if (!string.IsNullOrEmpty(name)) player.FirstName = name.Split(' ')[0];
				mByToken[token ?? string.Empty] = player;
			}
		}

		Player NewPlayer(string uid)
		{
			XElement np = mData.NewPlayer;
			DateTime now = Now;
			Player player = new Player
			{
				Mid = mNextMid++,
				Uid = uid ?? (mNextUid++).ToString(CultureInfo.InvariantCulture),
				GameLevel = Math.Max(1, GameData.Int(np, "game_level", 1)),
				Coin = GameData.Int(np, "coin"),
				Jewel = GameData.Int(np, "jewel"),
				Life = GameData.Int(np, "life", 5),
				MaxLife = GameData.Int(np, "max_life", 5),
				Name = (string)np.Attribute("fb_name") ?? "Player",
				FirstName = (string)np.Attribute("fb_fname") ?? "Player",
				ImageSrc = (string)np.Attribute("fb_imgsrc") ?? string.Empty,
				LifeTime = now,
				Created = now,
				LastPlayed = now,
			};
			foreach (KeyValuePair<string, int> stock in mData.NewPlayerStock) player.Stock[stock.Key] = stock.Value;
			mByUid[player.Uid] = player;
			return player;
		}

		void AddSeedPlayer(XElement seed)
		{
			Player player = NewPlayer((string)seed.Attribute("uid"));
			player.Facebook = true;
			player.Name = (string)seed.Attribute("fb_name") ?? player.Name;
			player.FirstName = (string)seed.Attribute("fb_fname") ?? player.Name.Split(' ')[0];
			player.ImageSrc = (string)seed.Attribute("fb_imgsrc") ?? string.Empty;
			player.GameLevel = Math.Max(1, GameData.Int(seed, "game_level", 1));
			player.Coin = GameData.Int(seed, "coin", player.Coin);
			player.Jewel = GameData.Int(seed, "jewel", player.Jewel);
			DateTime played;
			if (DateTime.TryParseExact((string)seed.Attribute("wdate"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
				DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out played))
			{
				player.LastPlayed = played;
			}
			foreach (XElement stage in seed.Elements("STAGE"))
			{
				player.Stages[GameData.Int(stage, "gid")] = new StageRecord
				{
					BestScore = GameData.Int(stage, "best_score"),
					Stars = GameData.Int(stage, "star_point"),
					Tries = 1,
					Clears = 1,
					LastPlayed = player.LastPlayed,
				};
			}
			// Boxes behind the seed's level count as opened.
			foreach (BoxData box in mData.Boxes)
			{
				if (player.GameLevel > box.LevelRequirement) player.Box(box.Tid).Opened = true;
			}
			string token = (string)seed.Attribute("token");
			if (!string.IsNullOrEmpty(token)) mByToken[token] = player;
			// Messages the seed has sent, waiting in the recipients' message centres.
			foreach (XElement sent in seed.Elements("SENT"))
			{
				Deliver(player, (string)sent.Attribute("to") ?? string.Empty, (string)sent.Attribute("type") ?? "normal", (string)sent.Attribute("target_box"));
			}
		}

		/// <summary>
		/// The player of the request's access_token; a new token starts from NEWPLAYER. facebook
		/// marks the record as a Facebook player (a friend of the other Facebook players).
		/// </summary>
		Player PlayerOf(Dictionary<string, string> fields, bool facebook)
		{
			string token = Field(fields, "access_token") ?? string.Empty;
			Player player;
			if (!mByToken.TryGetValue(token, out player))
			{
				player = NewPlayer(null);
				mByToken[token] = player;
			}
			// A guest sends an empty token; it never becomes a Facebook friend of anyone.
			if (facebook && token.Length > 0) player.Facebook = true;
			player.RegenerateLives(Now, mData.LifeRegenSeconds);
			return player;
		}

		IEnumerable<Player> FacebookPlayers
		{
			get { return mByUid.Values.Where(p => p.Facebook).OrderBy(p => p.Mid); }
		}

		List<Message> InboxOf(string uid)
		{
			List<Message> inbox;
			if (!mInbox.TryGetValue(uid, out inbox))
			{
				inbox = new List<Message>();
				mInbox[uid] = inbox;
			}
			return inbox;
		}

		static string Field(Dictionary<string, string> fields, string name)
		{
			string value;
			return fields.TryGetValue(name, out value) ? value : null;
		}

		static int IntField(Dictionary<string, string> fields, string name, int fallback = 0)
		{
			int value;
			return int.TryParse(Field(fields, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		static bool HasField(Dictionary<string, string> fields, string name)
		{
			return fields.ContainsKey(name);
		}

		// ------------------------------------------------------------------ reply parts

		static string S(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		static string Date(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		static long Unix(DateTime time)
		{
			return (long)(time - DateTime.UnixEpoch).TotalSeconds;
		}

		static XElement Solitaire()
		{
			return new XElement("SOLITAIRE");
		}

		int FriendCount(Player player)
		{
			return player.Facebook ? FacebookPlayers.Count(p => p != player) : 0;
		}

		/// <summary>Seconds until the next UTC day, when the free spin comes back.</summary>
		static int SecondsToNextDay()
		{
			DateTime now = Now;
			return (int)(now.Date.AddDays(1) - now).TotalSeconds;
		}

		/// <summary>The player's profile attributes, as the root of ELLAFEN and the reply classes carry them.</summary>
		void ProfileAttributes(XElement e, Player p)
		{
			DateTime now = Now;
			e.SetAttributeValue("mid", S(p.Mid));
			e.SetAttributeValue("uid", p.Uid);
			e.SetAttributeValue("game_level", S(p.GameLevel));
			e.SetAttributeValue("experience", "0");
			e.SetAttributeValue("star_point", S(p.TotalStars));
			e.SetAttributeValue("wdate", Date(p.LastPlayed));
			e.SetAttributeValue("coin", S(p.Coin));
			e.SetAttributeValue("jewel", S(p.Jewel));
			e.SetAttributeValue("life", S(p.Life));
			e.SetAttributeValue("max_life", S(p.MaxLife));
			e.SetAttributeValue("fb_credit", "0");
			e.SetAttributeValue("fb_fname", p.FirstName);
			e.SetAttributeValue("fb_name", p.Name);
			e.SetAttributeValue("fb_imgsrc", p.ImageSrc);
			e.SetAttributeValue("total_spend", S(p.TotalSpend));
			e.SetAttributeValue("total_play", S(p.TotalPlay));
			e.SetAttributeValue("neighbor_count", S(FriendCount(p)));
			e.SetAttributeValue("life_reward_date", Date(p.LifeTime));
			e.SetAttributeValue("start_unix_time", Unix(p.Created).ToString(CultureInfo.InvariantCulture));
			e.SetAttributeValue("level_zone", S(p.LevelZone));
			e.SetAttributeValue("sound_stat", "1");
			e.SetAttributeValue("life_process_time", S(p.SecondsToNextLife(now, mData.LifeRegenSeconds)));
			e.SetAttributeValue("unix_life_reward_date", Unix(p.LifeTime).ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>The attributes only the game-info record and some replies carry.</summary>
		void DailyAttributes(XElement e, Player p)
		{
			e.SetAttributeValue("dailyspin", p.DailySpinFree ? "1" : "0");
			e.SetAttributeValue("days", S(Math.Max(1, p.Days)));
			e.SetAttributeValue("dailyspin_leftTime", S(p.DailySpinFree ? 0 : SecondsToNextDay()));
			e.SetAttributeValue("friends_count", S(FriendCount(p)));
			e.SetAttributeValue("MAX_LEVEL", S(mData.MaxLevel));
			string bonusTerm = mData.EventValue("BONUS_TERM");
			if (bonusTerm != null) e.SetAttributeValue("BONUS_TERM", bonusTerm);
		}

		/// <summary>ITEMINFO: the catalogue with the player's stock as leftCount.</summary>
		XElement ItemInfo(Player p)
		{
			XElement info = new XElement("ITEMINFO");
			foreach (ItemData item in mData.Items)
			{
				XElement e = new XElement(item.Element);
				e.SetAttributeValue("leftCount", S(p.StockOf(item.Iid)));
				info.Add(e);
			}
			return info;
		}

		/// <summary>Keys the player holds for a box: star keys earned, then keys given, at most the keys needed.</summary>
		int KeysHeld(Player p, BoxData box)
		{
			BoxState state = p.Box(box.Tid);
			int needed = box.KeysNeeded;
			if (state.KeysBought || state.Opened) return needed;
			int zoneStars = p.ZoneStars(box.LevelZone);
			int starKeys = box.StarKeys.Count(k => zoneStars >= k.StarRequirement);
			return Math.Min(needed, starKeys + state.Senders.Count);
		}

		/// <summary>The first box the player has not opened, or null.</summary>
		BoxData CurrentBox(Player p)
		{
			return mData.Boxes.FirstOrDefault(b => !p.Box(b.Tid).Opened);
		}

		/// <summary>Seconds until the free key; "0" while no timer runs or the key is due.</summary>
		int FreeKeyWait(Player p, BoxData box)
		{
			BoxState state = p.Box(box.Tid);
			if (state.Opened || state.FreeKeyStart == null) return 0;
			double left = box.KeyWaitingTime - (Now - state.FreeKeyStart.Value).TotalSeconds;
			return left <= 0 ? 0 : (int)Math.Ceiling(left);
		}

		/// <summary>
		/// TBOXINFO: the boxes with opened, KEYSENDER and free_key_waiting_time of the player. The
		/// free-key timer of the box the player has reached without its keys starts when it is
		/// first shown.
		/// </summary>
		XElement TboxInfo(Player p)
		{
			BoxData current = CurrentBox(p);
			if (current != null && p.GameLevel >= current.LevelRequirement && KeysHeld(p, current) < current.KeysNeeded
				&& p.Box(current.Tid).FreeKeyStart == null)
			{
				p.Box(current.Tid).FreeKeyStart = Now;
			}
			XElement info = new XElement("TBOXINFO");
			foreach (BoxData box in mData.Boxes)
			{
				BoxState state = p.Box(box.Tid);
				XElement e = new XElement(box.Element);
				e.SetAttributeValue("opened", state.Opened ? "true" : "false");
				e.SetAttributeValue("free_key_waiting_time", S(FreeKeyWait(p, box)));
				if (e.Element("STARKEYINFO") == null) e.Add(new XElement("STARKEYINFO"));
				e.Elements("KEYSENDER").Remove();
				if (state.Senders.Count > 0)
				{
					e.Add(new XElement("KEYSENDER", state.Senders.Select(uid => new XElement("SENDER", new XAttribute("uid", uid)))));
				}
				info.Add(e);
			}
			return info;
		}

		/// <summary>MESSAGEINFO: the player's message centre (always present, possibly empty).</summary>
		XElement MessageInfo(Player p)
		{
			XElement info = new XElement("MESSAGEINFO");
			foreach (Message m in InboxOf(p.Uid))
			{
				XElement e = new XElement("MESSAGE",
					new XAttribute("type", m.Type),
					new XAttribute("senduid", m.SendUid),
					new XAttribute("recvuid", m.RecvUid),
					new XAttribute("fb_name", m.SenderName ?? string.Empty),
					new XAttribute("fb_fname", m.SenderFirstName ?? string.Empty),
					new XAttribute("fb_imgsrc", m.SenderImage ?? string.Empty));
				if (m.TargetBox != null) e.SetAttributeValue("target_box", m.TargetBox);
				info.Add(e);
			}
			return info;
		}

		/// <summary>GAMEINFO: the stages, each with the rank list of the player and friends (Facebook only).</summary>
		XElement GameInfoElement(Player p)
		{
			XElement info = new XElement("GAMEINFO");
			List<Player> ranked = p.Facebook ? FacebookPlayers.ToList() : new List<Player>();
			foreach (StageData stage in mData.Stages)
			{
				XElement e = new XElement(stage.Element);
				List<Player> played = ranked.Where(f => f.Stages.ContainsKey(stage.Number) && f.Stages[stage.Number].Clears > 0)
					.OrderByDescending(f => f.Stages[stage.Number].BestScore).ThenBy(f => f.Mid).ToList();
				// RANKINFO only when it has RANKs: the game walks RANKs whenever RANKINFO is there.
				if (played.Count > 0)
				{
					XElement ranks = new XElement("RANKINFO");
					for (int i = 0; i < played.Count; i++)
					{
						StageRecord record = played[i].Stages[stage.Number];
						ranks.Add(new XElement("RANK",
							new XAttribute("hid", S(played[i].Mid * 1000 + stage.Number)),
							new XAttribute("uid", played[i].Uid),
							new XAttribute("gid", S(stage.Number)),
							new XAttribute("best_score", S(record.BestScore)),
							new XAttribute("star_point", S(record.Stars)),
							new XAttribute("wdate", Date(record.LastPlayed)),
							new XAttribute("try_count", S(record.Tries)),
							new XAttribute("rank", S(i + 1))));
					}
					e.Add(ranks);
				}
				info.Add(e);
			}
			return info;
		}

		/// <summary>FRIENDSINFO: every Facebook player, the player included (the game leaves itself out).</summary>
		XElement FriendsInfo(Player p)
		{
			DateTime now = Now;
			XElement info = new XElement("FRIENDSINFO");
			foreach (Player f in FacebookPlayers)
			{
				DateTime sent;
				bool sendable = f != p && (!p.LifeSentTo.TryGetValue(f.Uid, out sent) || (now - sent).TotalHours >= mData.LifeGiftHours);
				DateTime asked;
				bool waiting = p.RequestSentTo.TryGetValue(f.Uid, out asked) && (now - asked).TotalHours < mData.LifeGiftHours;
				info.Add(new XElement("FRIENDS",
					new XAttribute("mid", S(f.Mid)),
					new XAttribute("uid", f.Uid),
					new XAttribute("game_level", S(f.GameLevel)),
					new XAttribute("experience", "0"),
					new XAttribute("star_point", S(f.TotalStars)),
					new XAttribute("wdate", Date(f.LastPlayed)),
					new XAttribute("fb_fname", f.FirstName),
					new XAttribute("fb_name", f.Name),
					new XAttribute("fb_imgsrc", f.ImageSrc),
					new XAttribute("total_play", S(f.TotalPlay)),
					new XAttribute("level_zone", S(f.LevelZone)),
					new XAttribute("sendable", sendable ? "1" : "0"),
					new XAttribute("waiting", waiting ? "1" : "0")));
			}
			return info;
		}

		/// <summary>INVITEINFO: the data's invitable friends the player has not invited yet.</summary>
		XElement InviteInfo(Player p)
		{
			XElement info = new XElement("INVITEINFO");
			foreach (XElement invite in mData.Invites)
			{
				string uid = (string)invite.Attribute("uid");
				if (uid != null && !p.Invited.Contains(uid) && !mByUid.ContainsKey(uid)) info.Add(new XElement(invite));
			}
			return info;
		}

		/// <summary>EVENTDAILYBONUS: the calendar with the player's opened days; the day opened today is get="1" once.</summary>
		XElement DailyBonusInfo(Player p)
		{
			XElement info = new XElement("EVENTDAILYBONUS");
			for (int i = 0; i < mData.BonusCalendar.Count; i++)
			{
				int day = i + 1;
				bool opened = day <= p.BonusDay;
				bool got = opened && day == p.BonusDay && p.BonusJustOpened;
				info.Add(new XElement("history",
					new XAttribute("day", S(day)),
					new XAttribute("opened", opened ? "1" : "0"),
					new XAttribute("get", got ? "1" : "0"),
					mData.BonusCalendar[i].Select(r => new XElement(r.Element))));
			}
			p.BonusJustOpened = false;
			return info;
		}

		// ------------------------------------------------------------------ rewards

		/// <summary>Pays a reward of the data (coin, jewel, life, item with index 5-7).</summary>
		void Pay(Player p, string type, string index, int amount)
		{
			switch (type)
			{
				case "coin": p.Coin += amount; break;
				case "jewel": p.Jewel += amount; break;
				case "life": p.Life += amount; break;
				case "item":
					if (!string.IsNullOrEmpty(index)) p.Stock[index] = p.StockOf(index) + amount;
					break;
			}
		}

		string NewKey()
		{
			byte[] bytes = new byte[8];
			mRandom.NextBytes(bytes);
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}
	}
}
