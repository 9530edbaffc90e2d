// Stand-in for the game's own server: what Facebook friends send each other (m_action_*,
// m_invite, m_xml_accept_gift, m_xml_collect_friend_bonus) and the records the game only reports
// (m_xml_save_log, m_xml_activation, m_xml_error_report).
//
// recvURL carries the recipients of a Facebook app request. It is read as the request result JSON
// ({"request": ..., "to": [uid, ...]} or "to" as "uid,uid"), as "uid=box&uid=box" (what
// Protocol_Action_Key_Send builds) or as a plain list of uids.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace GameServer
{
	sealed partial class GameState
	{
		/// <summary>The message types the game's message centre handles (PP_Popup_MessageCenter).</summary>
		static readonly string[] MessageTypes = { "normal", "request", "response", "coin", "key_request", "booster_request", "booster_respond" };

		/// <summary>(uid, value) pairs of recvURL; value is the box of "uid=box", else null.</summary>
		static List<KeyValuePair<string, string>> Recipients(string recvURL)
		{
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			string text = (recvURL ?? string.Empty).Trim();
			if (text.Length == 0) return list;

			if (text.StartsWith("{") || text.StartsWith("["))
			{
				try
				{
					using (JsonDocument json = JsonDocument.Parse(text))
					{
						JsonElement to = json.RootElement;
						if (to.ValueKind == JsonValueKind.Object && !to.TryGetProperty("to", out to)) return list;
						if (to.ValueKind == JsonValueKind.Array)
						{
							foreach (JsonElement uid in to.EnumerateArray())
							{
								string value = uid.ValueKind == JsonValueKind.String ? uid.GetString() : uid.GetRawText();
								if (!string.IsNullOrEmpty(value)) list.Add(new KeyValuePair<string, string>(value, null));
							}
							return list;
						}
						text = to.ValueKind == JsonValueKind.String ? to.GetString() : to.GetRawText();
					}
				}
				catch (JsonException)
				{
					return list;
				}
			}

			if (text.Contains('='))
			{
				foreach (string pair in text.Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq <= 0) continue;
					list.Add(new KeyValuePair<string, string>(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
				}
				return list;
			}

			foreach (string uid in text.Split(new[] { ',', ';', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				list.Add(new KeyValuePair<string, string>(uid, null));
			}
			return list;
		}

		/// <summary>Puts a message from p into recipient's message centre.</summary>
		void Deliver(Player p, string recipient, string type, string targetBox)
		{
			if (recipient == p.Uid) return;
			InboxOf(recipient).Add(new Message
			{
				Type = type,
				SendUid = p.Uid,
				RecvUid = recipient,
				SenderName = p.Name,
				SenderFirstName = p.FirstName,
				SenderImage = p.ImageSrc,
				TargetBox = targetBox,
			});
		}

		/// <summary>Removes p's messages of the types from the senders (all senders when null); returns how many.</summary>
		int Remove(Player p, ICollection<string> senders, params string[] types)
		{
			return InboxOf(p.Uid).RemoveAll(m => types.Contains(m.Type) && (senders == null || senders.Contains(m.SendUid)));
		}

		static XElement Done(int count)
		{
			XElement reply = Solitaire();
			reply.SetAttributeValue("result", "success");
			reply.SetAttributeValue("count", count.ToString());
			return reply;
		}

		/// <summary>
		/// m_action_item_send (sendtype, recvURL): sendtype is the message the friends get: "normal"
		/// a life, "request" asking for a life, "response" the life asked for, "booster_respond"
		/// bonus moves asked for (FacebookManager). Sending answers the friends' messages to the
		/// player: "response" their "request"s, "booster_respond" their "booster_request"s, and a
		/// life ("normal") sent back their lives.
		/// </summary>
		XElement ActionItemSend(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string type = Field(fields, "sendtype") ?? "normal";
			List<string> uids = Recipients(Field(fields, "recvURL")).Select(r => r.Key).ToList();
			DateTime now = Now;
			foreach (string uid in uids)
			{
				Deliver(p, uid, type, null);
				if (type == "normal" || type == "response") p.LifeSentTo[uid] = now;
				if (type == "request") p.RequestSentTo[uid] = now;
			}
			if (type == "response") Remove(p, uids, "request");
			if (type == "normal") Remove(p, uids, "normal");
			if (type == "booster_respond") Remove(p, uids, "booster_request");
			return Done(uids.Count);
		}

		/// <summary>
		/// m_action_key_request (sendtype, recvURL, tid): friends get a "key_request" message with
		/// target_box tid.
		/// </summary>
		XElement ActionKeyRequest(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string tid = Field(fields, "tid");
			List<KeyValuePair<string, string>> recipients = Recipients(Field(fields, "recvURL"));
			foreach (KeyValuePair<string, string> r in recipients) Deliver(p, r.Key, "key_request", r.Value ?? tid);
			return Done(recipients.Count);
		}

		/// <summary>
		/// m_action_key_send (sendtype, recvURL "uid=box&..."): each friend's box gets a key from the
		/// player (a SENDER), and the friend's key requests to the player are answered.
		/// </summary>
		XElement ActionKeySend(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			List<KeyValuePair<string, string>> recipients = Recipients(Field(fields, "recvURL"));
			int given = 0;
			foreach (KeyValuePair<string, string> r in recipients)
			{
				Player friend;
				int tid;
				if (mByUid.TryGetValue(r.Key, out friend) && friend != p)
				{
					BoxData box = int.TryParse(r.Value, out tid) ? mData.Box(tid) : CurrentBox(friend);
					if (box != null && !friend.Box(box.Tid).Opened && !friend.Box(box.Tid).Senders.Contains(p.Uid))
					{
						friend.Box(box.Tid).Senders.Add(p.Uid);
						given++;
					}
				}
			}
			Remove(p, recipients.Select(r => r.Key).ToList(), "key_request");
			return Done(given);
		}

		/// <summary>
		/// m_action_booster_send (sendtype, recvURL): friends get a bonus-moves booster
		/// ("booster_respond"), or a request for one when sendtype says "request"
		/// ("booster_request"); a booster sent answers the friends' booster requests.
		/// </summary>
		XElement ActionBoosterSend(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string sendType = Field(fields, "sendtype") ?? string.Empty;
			string type = MessageTypes.Contains(sendType) && sendType.StartsWith("booster") ? sendType
				: sendType.IndexOf("request", StringComparison.OrdinalIgnoreCase) >= 0 ? "booster_request" : "booster_respond";
			List<string> uids = Recipients(Field(fields, "recvURL")).Select(r => r.Key).ToList();
			foreach (string uid in uids) Deliver(p, uid, type, null);
			if (type == "booster_respond") Remove(p, uids, "booster_request");

			XElement reply = Done(uids.Count);
			reply.SetAttributeValue("jewel", S(p.Jewel));
			reply.SetAttributeValue("coin", S(p.Coin));
			return reply;
		}

		/// <summary>
		/// m_action_booster_accept (recvURL = the senders, who were just sent bonus moves back) →
		/// SOLITAIRE_Action_Booster_Accept: each "booster_respond" from them gives one bonus-moves
		/// item (iid 4), total_reward is how many, and each of them gets a "booster_respond" back.
		/// </summary>
		XElement ActionBoosterAccept(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			List<string> uids = Recipients(Field(fields, "recvURL")).Select(r => r.Key).ToList();
			int accepted = Remove(p, uids.Count > 0 ? uids : null, "booster_respond");
			p.Stock["4"] = p.StockOf("4") + accepted;
			foreach (string uid in uids) Deliver(p, uid, "booster_respond", null);

			XElement reply = Solitaire();
			reply.SetAttributeValue("jewel", S(p.Jewel));
			reply.SetAttributeValue("coin", S(p.Coin));
			reply.SetAttributeValue("total_reward", S(accepted));
			return reply;
		}

		/// <summary>m_invite (recvURL): the invited friends are recorded and left out of INVITEINFO.</summary>
		XElement Invite(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			List<string> uids = Recipients(Field(fields, "recvURL")).Select(r => r.Key).ToList();
			foreach (string uid in uids) p.Invited.Add(uid);
			return Done(uids.Count);
		}

		/// <summary>
		/// m_xml_accept_gift (message_type, uids "a,b,c") → SOLITAIRE_Accept_Gift {profile, add_coin,
		/// add_life}: the player's messages of that type from those senders (all of them when uids
		/// is empty) are taken: "coin" pays RULES gift_coin each, "normal"/"response" one life each.
		/// </summary>
		XElement AcceptGift(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string type = Field(fields, "message_type") ?? "coin";
			List<string> uids = (Field(fields, "uids") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).ToList();
			int count = Remove(p, uids.Count > 0 ? uids : null, type);
			int addCoin = 0, addLife = 0;
			if (type == "coin") addCoin = count * mData.GiftCoin;
			else if (type == "normal" || type == "response" || type == "life") addLife = count;
			p.Coin += addCoin;
			p.Life += addLife;

			XElement reply = Solitaire();
			ProfileAttributes(reply, p);
			reply.SetAttributeValue("add_coin", S(addCoin));
			reply.SetAttributeValue("add_life", S(addLife));
			return reply;
		}

		/// <summary>
		/// m_xml_collect_friend_bonus (target_uid) → SOLITAIRE_Collect_Friend_Bonus {collect_reward}:
		/// RULES friend_bonus_coin once per Facebook friend per friend_bonus_hours, else "0".
		/// </summary>
		XElement CollectFriendBonus(Dictionary<string, string> fields)
		{
			Player p = PlayerOf(fields, true);
			string target = Field(fields, "target_uid") ?? string.Empty;
			Player friend;
			int reward = 0;
			DateTime last;
			if (mByUid.TryGetValue(target, out friend) && friend != p && friend.Facebook
				&& (!p.FriendBonusFrom.TryGetValue(target, out last) || (Now - last).TotalHours >= mData.FriendBonusHours))
			{
				reward = mData.FriendBonusCoin;
				p.FriendBonusFrom[target] = Now;
				p.Coin += reward;
			}
			XElement reply = Solitaire();
			reply.SetAttributeValue("collect_reward", S(reward));
			reply.SetAttributeValue("coin", S(p.Coin));
			return reply;
		}

		/// <summary>m_xml_save_log (log_type, log_count): counted per log_type; the game does not read the reply.</summary>
		XElement SaveLog(Dictionary<string, string> fields)
		{
			string type = Field(fields, "log_type") ?? string.Empty;
			int count;
			mLogCounts.TryGetValue(type, out count);
			mLogCounts[type] = count + Math.Max(1, IntField(fields, "log_count", 1));
			XElement reply = Solitaire();
			reply.SetAttributeValue("result", "ok");
			return reply;
		}

		/// <summary>m_xml_activation (status, gid) → ELLAFEN_Activation (no fields): recorded.</summary>
		XElement Activation(Dictionary<string, string> fields)
		{
			mReports.Add(new Dictionary<string, string>(fields) { ["endpoint"] = "m_xml_activation" });
			XElement reply = Solitaire();
			reply.SetAttributeValue("result", "ok");
			return reply;
		}

		/// <summary>m_xml_error_report (errMsg, from, text, url) → ELLAFEN_ErrorReport (no fields): recorded.</summary>
		XElement ErrorReport(Dictionary<string, string> fields)
		{
			mReports.Add(new Dictionary<string, string>(fields) { ["endpoint"] = "m_xml_error_report" });
			XElement reply = Solitaire();
			reply.SetAttributeValue("result", "ok");
			return reply;
		}
	}
}
