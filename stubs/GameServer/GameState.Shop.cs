// Stand-in for the game's own server: spending and getting jewels, coins, items and keys
// (m_xml_exchange_jewel, m_xml_buy_jewel(_nf), m_xml_buy_bundle(_nf), m_xml_open_tbox,
// m_xml_check_free_key, m_xml_daily_card, xml_receipt_new_year_reward).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	sealed partial class GameState
	{
		/// <summary>
		/// m_xml_exchange_jewel (target_item, target_id, [target_count]) → SOLITAIRE_Exchange_Jewel
		/// {profile with coin and jewel totals, ITEMINFO}, by the price lists:
		///   coin: COINPRICE lid target_id, price jewels for coin coins;
		///   life: LIFEPRICE lid target_id, price jewels for param_count lives;
		///   item: ITEM iid target_id, price jewels for param_count of a stocked item (5-7), or used
		///         at once (14 +5 bomb turns, 15 +5 moves);
		///   boxkey: box tid target_id gets all its keys for target_count jewels (the price the game
		///         works out), else the box's key_price.
		/// Too few jewels, an unknown lid/iid or a box that cannot take keys is refused: the
		/// popup's Response_Protocol_Exchange_Jewel is then not called and nothing is added.
		/// </summary>
		XElement ExchangeJewel(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string target = Field(fields, "target_item") ?? string.Empty;
			string id = Field(fields, "target_id") ?? string.Empty;

			switch (target)
			{
				case "coin":
				{
					XElement price = mData.CoinPriceInfo.Elements("COINPRICE").FirstOrDefault(e => (string)e.Attribute("lid") == id);
					if (price == null) throw new Refusal("no_price", "no COINPRICE lid " + id);
					Spend(p, GameData.Int(price, "price"));
					p.Coin += GameData.Int(price, "coin");
					break;
				}
				case "life":
				{
					XElement price = mData.LifePriceInfo.Elements("LIFEPRICE").FirstOrDefault(e => (string)e.Attribute("lid") == id);
					if (price == null) throw new Refusal("no_price", "no LIFEPRICE lid " + id);
					Spend(p, GameData.Int(price, "price"));
					p.Life += GameData.Int(price, "param_count");
					break;
				}
				case "item":
				{
					ItemData item = mData.Item(id);
					if (item == null) throw new Refusal("no_item", "no ITEM iid " + id);
					Spend(p, item.Price);
					if (mData.NewPlayerStock.ContainsKey(id)) p.Stock[id] = p.StockOf(id) + item.ParamCount;
					break;
				}
				case "boxkey":
				{
					int tid;
					BoxData box = int.TryParse(id, out tid) ? mData.Box(tid) : null;
					if (box == null) throw new Refusal("no_box", "no TBOX tid " + id);
					BoxState state = p.Box(box.Tid);
					if (state.Opened) throw new Refusal("box_open", "box " + id + " is already open");
					if (p.GameLevel < box.LevelRequirement) throw new Refusal("box_far", "box " + id + " is not reached yet");
					int price = HasField(fields, "target_count") ? Math.Max(0, IntField(fields, "target_count", box.KeyPrice)) : box.KeyPrice;
					Spend(p, price);
					state.KeysBought = true;
					state.FreeKeyStart = null;
					break;
				}
				default:
					throw new Refusal("bad_target", "unknown target_item " + target);
			}

			XElement reply = Solitaire();
			ProfileAttributes(reply, p);
			reply.Add(ItemInfo(p));
			return reply;
		}

		void Spend(Player p, int jewels)
		{
			if (jewels > p.Jewel) throw new Refusal("not_enough_jewel", "needs " + jewels + " jewels, the player has " + p.Jewel);
			p.Jewel -= jewels;
			p.TotalSpend += jewels;
		}

		/// <summary>A store receipt is only checked for being there (iOS/Amazon receipt, Google signed_data).</summary>
		static bool HasReceipt(Dictionary<string, string> fields)
		{
			return HasField(fields, "receipt") || HasField(fields, "signed_data") || HasField(fields, "signature");
		}

		/// <summary>
		/// m_xml_buy_jewel / m_xml_buy_jewel_nf (lid, receipt or signature+signed_data) →
		/// SOLITAIRE_Buy_Jewel {jewel}: the JEWELPRICE lid's jewels are added. Without a receipt or
		/// with an unknown lid nothing is added and the unchanged total is answered (ProtocolBuyJewel
		/// has no catch, so this reply must stay readable).
		/// </summary>
		XElement BuyJewel(Dictionary<string, string> fields, bool facebook)
		{
			Player p = PlayerOf(fields, facebook);
			string lid = Field(fields, "lid") ?? string.Empty;
			XElement product = mData.JewelPriceInfo.Elements("JEWELPRICE").FirstOrDefault(e => (string)e.Attribute("lid") == lid);
			bool paid = product != null && HasReceipt(fields);
			if (paid) p.Jewel += GameData.Int(product, "jewel");

			XElement reply = Solitaire();
			reply.SetAttributeValue("result", paid ? "success" : "fail");
			reply.SetAttributeValue("jewel", S(p.Jewel));
			return reply;
		}

		/// <summary>
		/// m_xml_buy_bundle / m_xml_buy_bundle_nf (iap_item + receipt, or signature + signed_data) →
		/// BuySummerPackRes {result, coin, ITEMINFO}: the BUNDLE's coins and items are added. Without
		/// a receipt, or for another iap_item, result is "fail" and the record is unchanged.
		/// </summary>
		XElement BuyBundle(Dictionary<string, string> fields, bool facebook)
		{
			Player p = PlayerOf(fields, facebook);
			string iapItem = Field(fields, "iap_item");
			bool known = mData.BundleIapItem != null && (string.IsNullOrEmpty(iapItem) || iapItem == mData.BundleIapItem);
			bool paid = known && HasReceipt(fields);
			if (paid)
			{
				p.Coin += mData.BundleCoin;
				foreach (KeyValuePair<string, int> item in mData.BundleItems) p.Stock[item.Key] = p.StockOf(item.Key) + item.Value;
			}

			XElement reply = Solitaire();
			reply.SetAttributeValue("result", paid ? "success" : "fail");
			reply.SetAttributeValue("coin", S(p.Coin));
			reply.Add(ItemInfo(p));
			return reply;
		}

		/// <summary>
		/// m_xml_open_tbox (tid) → SOLITAIRE_Open_Tbox {jewel, level_zone, coin, game_level}: opens
		/// the box when the player has reached it (game_level at least level_requirement) and holds
		/// its keys (star keys of the chapter's stars, keys given, or keys bought); pays its
		/// reward_coins and reward_heart. Refused otherwise.
		/// </summary>
		XElement OpenTbox(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			int tid = IntField(fields, "tid", -1);
			BoxData box = mData.Box(tid);
			if (box == null) throw new Refusal("no_box", "no TBOX tid " + Field(fields, "tid"));
			BoxState state = p.Box(tid);
			if (!state.Opened)
			{
				if (p.GameLevel < box.LevelRequirement) throw new Refusal("box_far", "box " + tid + " is not reached yet");
				int keys = KeysHeld(p, box);
				if (keys < box.KeysNeeded) throw new Refusal("no_keys", "box " + tid + " has " + keys + " of " + box.KeysNeeded + " keys");
				state.Opened = true;
				state.FreeKeyStart = null;
				p.Coin += box.RewardCoins;
				p.Life += box.RewardHeart;
			}

			XElement reply = Solitaire();
			reply.SetAttributeValue("jewel", S(p.Jewel));
			reply.SetAttributeValue("level_zone", S(p.LevelZone));
			reply.SetAttributeValue("coin", S(p.Coin));
			reply.SetAttributeValue("game_level", S(p.GameLevel));
			return reply;
		}

		/// <summary>
		/// m_xml_check_free_key → ELLAFEN_CheckFreeKey {profile, TBOXINFO}. For the first unopened
		/// box the player has reached and still lacks keys for: the free-key timer (key_waiting_time)
		/// runs from when the player reached it (TboxInfo) or from this call; each call after it ran
		/// out adds a free key (a SENDER with the player's own uid), as the game takes one key a
		/// call once its own clock for the same wait has run out (PP_Popup_UnlockNextStage).
		/// free_key_waiting_time in the reply is the time left.
		/// </summary>
		XElement CheckFreeKey(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			BoxData box = CurrentBox(p);
			if (box != null && p.GameLevel >= box.LevelRequirement)
			{
				BoxState state = p.Box(box.Tid);
				if (KeysHeld(p, box) >= box.KeysNeeded)
				{
					state.FreeKeyStart = null;
				}
				else if (state.FreeKeyStart == null)
				{
					state.FreeKeyStart = Now;
				}
				// A few seconds' grace: the game runs its own clock for the same wait.
				else if ((Now - state.FreeKeyStart.Value).TotalSeconds >= box.KeyWaitingTime - 5)
				{
					state.Senders.Add(p.Uid);
					if (KeysHeld(p, box) >= box.KeysNeeded) state.FreeKeyStart = null;
				}
			}

			XElement reply = Solitaire();
			ProfileAttributes(reply, p);
			DailyAttributes(reply, p);
			reply.Add(TboxInfo(p));
			return reply;
		}

		/// <summary>
		/// m_xml_daily_card (spin_type "1" free, "0" paid) → SOLITAIRE_Daily_Card. The free spin needs
		/// dailyspin "1" and uses it; a paid one costs the DAILYSPIN_PRICE option in jewels. The
		/// request does not say which popup asked (magic spin wheel or lucky-pudding cards), so one
		/// spin draws both with System.Random and pays both: a wheel slot (DAILYBONUSINFO
		/// reward_index, daily_reward its amount) and a card (target_card of card_1..card_5 laid out
		/// from CARDDECK, card_reward its coins): the card_idx ("1".."5") the request names, else a
		/// random one. total_reward is the coins added; coin and jewel are the new totals.
		/// </summary>
		XElement DailyCard(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string spinType = Field(fields, "spin_type") ?? "0";
			if (spinType == "1")
			{
				if (!p.DailySpinFree) throw new Refusal("no_free_spin", "the free spin of today is used");
				p.DailySpinFree = false;
			}
			else
			{
				int price = 0;
				int.TryParse(mData.Option("DAILYSPIN_PRICE"), out price);
				Spend(p, price);
			}

			int coinBefore = p.Coin;

			XElement bonus = new XElement("DAILYBONUSINFO");
			string dailyReward = "0";
			if (mData.WheelRewards.Count > 0)
			{
				RewardData slot = mData.WheelRewards[mRandom.Next(mData.WheelRewards.Count)];
				Pay(p, slot.Type, slot.Index, slot.Amount);
				dailyReward = S(slot.Amount);
				bonus.SetAttributeValue("reward_index", (string)slot.Element.Attribute("rid"));
				bonus.Add(mData.WheelRewards.Select(r => new XElement(r.Element)));
			}
			else
			{
				bonus.SetAttributeValue("reward_index", "0");
			}

			List<int> cards = new List<int>(mData.CardDeck);
			while (cards.Count < 5) cards.Add(0);
			cards = cards.Take(5).OrderBy(c => mRandom.Next()).ToList();
			int cardIdx = IntField(fields, "card_idx");
			int target = cardIdx >= 1 && cardIdx <= 5 ? cardIdx - 1 : mRandom.Next(5);
			p.Coin += cards[target];

			XElement reply = Solitaire();
			reply.SetAttributeValue("jewel", S(p.Jewel));
			reply.SetAttributeValue("coin", S(p.Coin));
			reply.SetAttributeValue("total_reward", S(p.Coin - coinBefore));
			reply.SetAttributeValue("daily_reward", dailyReward);
			reply.SetAttributeValue("card_reward", S(cards[target]));
			reply.SetAttributeValue("dailyspin", p.DailySpinFree ? "1" : "0");
			for (int i = 0; i < 5; i++) reply.SetAttributeValue("card_" + (i + 1), S(cards[i]));
			reply.SetAttributeValue("target_card", S(target + 1));
			reply.Add(bonus);
			return reply;
		}

		/// <summary>
		/// xml_receipt_new_year_reward → a SOLITAIRE the game does not read: gives NEWYEARREWARD once
		/// while new_year_event_left_time is non-zero. The game adds its 3 hammers on any reply, so a
		/// refused claim ("result" not success) cannot stop that.
		/// </summary>
		XElement NewYearReward(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string left = mData.EventValue("new_year_event_left_time");
			string result;
			if (left == null || left == "0") result = "no_event";
			else if (p.NewYearReceived) result = "received";
			else
			{
				p.NewYearReceived = true;
				if (mData.NewYearIid != null) p.Stock[mData.NewYearIid] = p.StockOf(mData.NewYearIid) + mData.NewYearCount;
				result = "success";
			}
			XElement reply = Solitaire();
			reply.SetAttributeValue("result", result);
			ProfileAttributes(reply, p);
			reply.Add(ItemInfo(p));
			return reply;
		}
	}
}
