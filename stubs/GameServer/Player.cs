// Stand-in for the game's own server: one player's record, kept in memory and keyed by the
// access_token the game sends (several tokens may point at one record).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>The best result of one played stage.</summary>
	sealed class StageRecord
	{
		public int BestScore;
		public int Stars;
		public int Tries;
		public int Clears;
		public int Fails;
		public DateTime LastPlayed;
	}

	/// <summary>The player's side of one key box.</summary>
	sealed class BoxState
	{
		public bool Opened;
		public bool KeysBought;
		/// <summary>uids of those who gave a key (friends, or the player for a free key).</summary>
		public List<string> Senders = new List<string>();
		/// <summary>When the free-key timer started; null while it does not run.</summary>
		public DateTime? FreeKeyStart;
	}

	/// <summary>A message in a player's message centre (MESSAGEINFO/MESSAGE).</summary>
	sealed class Message
	{
		public string Type;
		public string SendUid;
		public string RecvUid;
		public string SenderName;
		public string SenderFirstName;
		public string SenderImage;
		public string TargetBox;
	}

	/// <summary>A game started with m_xml_game_start and not yet ended.</summary>
	sealed class Session
	{
		public string Key;
		public int Stage;
		public DateTime Started;
		public string[] Boosts;
	}

	sealed class Player
	{
		public int Mid;
		public string Uid;
		public bool Facebook;
		public string Name = "Player";
		public string FirstName = "Player";
		public string ImageSrc = string.Empty;

		public int GameLevel = 1;
		public int Coin;
		public int Jewel;
		public int Life;
		public int MaxLife = 5;
		/// <summary>The time the next regenerated life is counted from.</summary>
		public DateTime LifeTime;

		public Dictionary<string, int> Stock = new Dictionary<string, int>();
		public Dictionary<int, StageRecord> Stages = new Dictionary<int, StageRecord>();
		public Dictionary<int, BoxState> Boxes = new Dictionary<int, BoxState>();

		public bool DailySpinFree = true;
		public int Days;
		public DateTime? LastLoginDay;
		public int BonusDay;
		public bool BonusJustOpened;
		public bool NewYearReceived;

		public HashSet<string> Invited = new HashSet<string>();
		public Dictionary<string, DateTime> LifeSentTo = new Dictionary<string, DateTime>();
		public Dictionary<string, DateTime> RequestSentTo = new Dictionary<string, DateTime>();
		public Dictionary<string, DateTime> FriendBonusFrom = new Dictionary<string, DateTime>();

		public Session Session;
		public HashSet<string> Tickets = new HashSet<string>();

		public int TotalPlay;
		public int TotalSpend;
		public DateTime Created;
		public DateTime LastPlayed;

		/// <summary>Chapter of the player's level: stages 1-10 are zone 1, 11-20 zone 2, ...</summary>
		public int LevelZone { get { return (GameLevel - 1) / 10 + 1; } }

		public int TotalStars { get { return Stages.Values.Sum(s => s.Stars); } }

		/// <summary>Stars of the stages in chapter zone.</summary>
		public int ZoneStars(int zone)
		{
			int sum = 0;
			for (int stage = (zone - 1) * 10 + 1; stage <= zone * 10; stage++)
			{
				StageRecord record;
				if (Stages.TryGetValue(stage, out record)) sum += record.Stars;
			}
			return sum;
		}

		public int StockOf(string iid)
		{
			int count;
			return Stock.TryGetValue(iid, out count) ? count : 0;
		}

		public BoxState Box(int tid)
		{
			BoxState state;
			if (!Boxes.TryGetValue(tid, out state))
			{
				state = new BoxState();
				Boxes[tid] = state;
			}
			return state;
		}

		/// <summary>Adds the lives regenerated since LifeTime, one per regenSeconds, up to MaxLife.</summary>
		public void RegenerateLives(DateTime now, int regenSeconds)
		{
			if (Life >= MaxLife)
			{
				LifeTime = now;
				return;
			}
			int gained = (int)((now - LifeTime).TotalSeconds / regenSeconds);
			if (gained <= 0) return;
			Life = Math.Min(MaxLife, Life + gained);
			LifeTime = Life >= MaxLife ? now : LifeTime.AddSeconds(gained * (double)regenSeconds);
		}

		/// <summary>Seconds until the next life, 0 when full.</summary>
		public int SecondsToNextLife(DateTime now, int regenSeconds)
		{
			if (Life >= MaxLife) return 0;
			return Math.Max(0, regenSeconds - (int)(now - LifeTime).TotalSeconds);
		}
	}
}
