// Stand-in for the game's own server: the version check and the game-info record
// (m_xml_version, m_xml_gameinfo, m_xml_gameinfo_nf).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GameServer
{
	sealed partial class GameState
	{
		/// <summary>
		/// m_xml_version (device, version) → SOLITAIRE_Version {version_check, force_update}:
		/// "1"/"0" when the sent version is at least VERSION latest_version, force "1" when it is
		/// below min_version.
		/// </summary>
		XElement Version(Dictionary<string, string> fields)
		{
			int version = IntField(fields, "version");
			XElement reply = Solitaire();
			reply.SetAttributeValue("version_check", version >= mData.LatestVersion ? "1" : "0");
			reply.SetAttributeValue("force_update", version < mData.MinVersion ? "1" : "0");
			return reply;
		}

		/// <summary>
		/// m_xml_gameinfo (Facebook) / m_xml_gameinfo_nf (guest) → ELLAFEN: the whole record of the
		/// token's player with the level data, options, shops, texts and events. A Facebook player's
		/// first request of a UTC day counts the login day, gives back the free spin and opens the
		/// next day of the daily-bonus calendar.
		/// </summary>
		XElement GameInfo(Dictionary<string, string> fields, bool facebook)
		{
			Player p = PlayerOf(fields, facebook);
			if (facebook) CountLoginDay(p);

			XElement reply = Solitaire();
			ProfileAttributes(reply, p);
			DailyAttributes(reply, p);
			foreach (XAttribute attribute in mData.Events.Attributes())
			{
				if (attribute.Name == "BONUS_TERM") continue;
				reply.SetAttributeValue(attribute.Name, attribute.Value);
			}
			// The New Year gift is offered until the player has taken it.
			if (p.NewYearReceived) reply.SetAttributeValue("new_year_event_left_time", "0");

			reply.Add(new XElement(mData.GameOption));
			reply.Add(GameInfoElement(p));
			reply.Add(ItemInfo(p));
			reply.Add(new XElement(mData.GameTextInfo));
			reply.Add(MessageInfo(p));
			reply.Add(new XElement(mData.CoinPriceInfo));
			reply.Add(new XElement(mData.JewelPriceInfo));
			reply.Add(new XElement(mData.LifePriceInfo));
			reply.Add(TboxInfo(p));
			reply.Add(new XElement(mData.DailyCardInfo));
			if (p.Facebook)
			{
				reply.Add(FriendsInfo(p));
				reply.Add(InviteInfo(p));
				reply.Add(DailyBonusInfo(p));
			}
			else
			{
				reply.Add(new XElement("EVENTDAILYBONUS"));
			}
			if (mData.SpecialOffer != null) reply.Add(new XElement(mData.SpecialOffer));
			if (mData.CrossPromotionInfo != null) reply.Add(new XElement(mData.CrossPromotionInfo));
			return reply;
		}

		/// <summary>
		/// On a new UTC day: days counts days in a row (back to 1 after a gap, at most the last
		/// DAILYCARD day), the free spin returns, and the next calendar day opens and is paid.
		/// </summary>
		void CountLoginDay(Player p)
		{
			DateTime today = Now.Date;
			if (p.LastLoginDay == today) return;

			int lastCardDay = mData.DailyCardDays.Count > 0 ? Math.Max(1, MaxOf(mData.DailyCardDays)) : 1;
			if (p.LastLoginDay == today.AddDays(-1)) p.Days = Math.Min(p.Days + 1, lastCardDay);
			else p.Days = 1;
			p.LastLoginDay = today;
			p.DailySpinFree = true;

			if (p.BonusDay < mData.BonusCalendar.Count)
			{
				p.BonusDay++;
				p.BonusJustOpened = true;
				foreach (RewardData reward in mData.BonusCalendar[p.BonusDay - 1])
				{
					Pay(p, reward.Type, reward.Index, reward.Amount);
				}
			}
		}

		static int MaxOf(List<int> values)
		{
			int max = int.MinValue;
			foreach (int v in values) if (v > max) max = v;
			return max;
		}
	}
}
