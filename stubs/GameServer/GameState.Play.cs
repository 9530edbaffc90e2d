// Stand-in for the game's own server: playing a stage (m_xml_game_start, m_xml_game_end) and the
// in-game items (m_ticket, m_xml_use_item).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	sealed partial class GameState
	{
		/// <summary>
		/// m_xml_game_start (gid = stage number, special_ball_1..4 "0" or "1".."4") →
		/// ELLAFEN_GameStart {result, session_key, gid, coin, and the stage's GAME attributes}.
		/// The stage must exist, be reached (not above game_level) and not lie behind an unopened key
		/// box. Boosts 1-3 are paid in coins (half price, or 80% above level 500, while the X-mas
		/// event runs, as PP_BoostsBuyManager shows them); boost 4 spends one bonus-moves item.
		/// </summary>
		XElement GameStart(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			int stageNumber = IntField(fields, "gid", -1);
			StageData stage = mData.Stage(stageNumber);
			if (stage == null) throw new Refusal("no_stage", "stage " + Field(fields, "gid") + " does not exist");
			if (stageNumber > p.GameLevel) throw new Refusal("locked_stage", "stage " + stageNumber + " is above game_level " + p.GameLevel);
			BoxData lockedBy = mData.Boxes.FirstOrDefault(b => b.LevelRequirement <= stageNumber && !p.Box(b.Tid).Opened);
			if (lockedBy != null) throw new Refusal("locked_stage", "stage " + stageNumber + " is behind key box " + lockedBy.Tid);

			string[] boosts = new string[4];
			int cost = 0;
			bool bonusMoves = false;
			for (int i = 0; i < 4; i++)
			{
				boosts[i] = Field(fields, "special_ball_" + (i + 1)) ?? "0";
				if (boosts[i] == "0" || boosts[i].Length == 0) continue;
				if (i < 3)
				{
					ItemData item = mData.Item((i + 1).ToString());
					if (item == null) throw new Refusal("no_item", "boost " + (i + 1) + " is not in the data");
					cost += BoostPrice(p, item);
				}
				else
				{
					bonusMoves = true;
				}
			}
			if (cost > p.Coin) throw new Refusal("not_enough_coin", "boosts cost " + cost + " coins, the player has " + p.Coin);
			if (bonusMoves && p.StockOf("4") <= 0) throw new Refusal("no_item", "no bonus moves left");

			p.Coin -= cost;
			if (bonusMoves) p.Stock["4"] = p.StockOf("4") - 1;
			// The game spends a heart when this reply arrives (HeartManager.UseHeart).
			if (p.Life > 0)
			{
				if (p.Life >= p.MaxLife) p.LifeTime = Now;
				p.Life--;
			}
			p.TotalPlay++;
			p.LastPlayed = Now;
			p.Session = new Session { Key = NewKey(), Stage = stageNumber, Started = Now, Boosts = boosts };

			XElement reply = Solitaire();
			foreach (XAttribute attribute in stage.Element.Attributes()) reply.SetAttributeValue(attribute.Name, attribute.Value);
			reply.SetAttributeValue("result", "success");
			reply.SetAttributeValue("session_key", p.Session.Key);
			reply.SetAttributeValue("gid", S(stageNumber));
			reply.SetAttributeValue("coin", S(p.Coin));
			return reply;
		}

		int BoostPrice(Player p, ItemData item)
		{
			int price = item.Price;
			string xmas = mData.EventValue("xmas_event_left_time");
			if (p.Facebook && xmas != null && xmas != "0")
			{
				price = p.GameLevel > 500 ? (int)(price * 0.8f) : (int)(price * 0.5f);
			}
			return price;
		}

		/// <summary>
		/// m_xml_game_end (gid, result, score, session_key, and the play log fields) →
		/// ELLAFEN_GameEnd. The session of the last game start must match. "success" records the
		/// score and stars (from the stage's star_point_1..3), moves game_level on when the top
		/// stage was cleared (level_zone follows), pays reward_coin (the stage's star_reward for the
		/// stars) and the bonuses of RULES into coin, and gives back the heart the game adds on a
		/// clear. "fail" is recorded and answered with the unchanged record (the game ignores it).
		/// </summary>
		XElement GameEnd(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			int stageNumber = IntField(fields, "gid", -1);
			string key = Field(fields, "session_key");
			Session session = p.Session;
			if (session == null || session.Key != key || session.Stage != stageNumber)
			{
				throw new Refusal("bad_session", "no game of stage " + Field(fields, "gid") + " with this session_key was started");
			}
			p.Session = null;

			StageData stage = mData.Stage(stageNumber);
			if (stage == null) throw new Refusal("no_stage", "stage " + stageNumber + " does not exist");
			string result = Field(fields, "result") ?? string.Empty;
			int score = Math.Max(0, IntField(fields, "score"));
			DateTime now = Now;
			p.LastPlayed = now;

			StageRecord record;
			if (!p.Stages.TryGetValue(stageNumber, out record))
			{
				record = new StageRecord();
			}
			record.Tries++;
			record.LastPlayed = now;

			XElement reply = Solitaire();
			if (result != "success")
			{
				record.Fails++;
				p.Stages[stageNumber] = record;
				ProfileAttributes(reply, p);
				reply.SetAttributeValue("result", "fail");
				reply.SetAttributeValue("reward_coin", "0");
				return reply;
			}

			// A clear reaches at least the first star: star_point_1 is the clear score.
			int stars = 1;
			for (int i = 2; i >= 0; i--)
			{
				if (score >= stage.StarPoints[i]) { stars = i + 1; break; }
			}
			record.Clears++;
			record.BestScore = Math.Max(record.BestScore, score);
			record.Stars = Math.Max(record.Stars, stars);
			p.Stages[stageNumber] = record;

			int rewardCoin = stage.StarRewards[stars - 1];
			int bonusCoin = 0;
			if (stageNumber == p.GameLevel && p.GameLevel < mData.MaxLevel)
			{
				int oldZone = p.LevelZone;
				p.GameLevel++;
				string newLevel = S(p.GameLevel);
				if (mData.Items.Any(i => (i.Iid == "1" || i.Iid == "2" || i.Iid == "3") && (string)i.Element.Attribute("unlock_level") == newLevel))
				{
					bonusCoin += mData.BoostUnlockBonusCoin;
				}
				if (p.LevelZone > oldZone) bonusCoin += mData.ChapterClearBonusCoin;
			}
			p.Coin += rewardCoin + bonusCoin;
			// The game adds one heart on every clear (PP_GameClearManager.AddHeart_1).
			p.Life++;

			ProfileAttributes(reply, p);
			reply.SetAttributeValue("result", "success");
			reply.SetAttributeValue("star_point", S(stars));
			reply.SetAttributeValue("reward_coin", S(rewardCoin));
			return reply;
		}

		/// <summary>m_ticket → ELLAFEN_Ticket {ticket}: a one-use ticket for m_xml_use_item.</summary>
		XElement Ticket(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string ticket = NewKey();
			p.Tickets.Add(ticket);
			XElement reply = Solitaire();
			reply.SetAttributeValue("ticket", ticket);
			return reply;
		}

		/// <summary>
		/// m_xml_use_item (target_id = item iid, ticket) → ELLAFEN_UseItem {profile, ITEMINFO}: spends
		/// the ticket and one of the item. Refused without a valid ticket or with none of the item.
		/// </summary>
		XElement UseItem(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string iid = Field(fields, "target_id");
			string ticket = Field(fields, "ticket");
			if (ticket == null || !p.Tickets.Remove(ticket)) throw new Refusal("bad_ticket", "no valid ticket");
			if (iid == null || mData.Item(iid) == null) throw new Refusal("no_item", "item " + iid + " is not in the data");
			if (p.StockOf(iid) <= 0) throw new Refusal("no_item", "no item " + iid + " left");
			p.Stock[iid] = p.StockOf(iid) - 1;

			XElement reply = Solitaire();
			ProfileAttributes(reply, p);
			DailyAttributes(reply, p);
			reply.Add(ItemInfo(p));
			return reply;
		}
	}
}
