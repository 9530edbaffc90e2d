using UnityEngine;
using System;

/// <summary>
/// Keeps the two local notifications the game schedules: "lives are full" and "the next chapter's
/// free key is ready". The device side is not here, so the schedule is kept on this object: a
/// time in UTC ticks, 0 when nothing is scheduled.
/// </summary>
public class NotificationChecker : Singleton<NotificationChecker>
{
	public long FullLifeNotiTime;
	public long UnlockStageNotiTime;

	/// <summary>
	/// Once per session, when the map first opens.
	/// </summary>
	public void ResetAllNoti()
	{
		ResetFullLifeNoti();
		ResetUnlockStageNoti();
	}

	/// <summary>
	/// Scheduled for when the refill reaches the cap: one life every HeartManager.FeedHeartTimeSec
	/// from the last refill time, e.g. 2 lives short with 900 s gives last refill + 1800 s. Nothing
	/// is scheduled when full, or when the player turned life notifications off.
	/// </summary>
	public void ResetFullLifeNoti()
	{
		FullLifeNotiTime = 0;

		if (!PP_PreferenceManager.GetNotification_Life())
			return;

		int missing = PP_PreferenceManager.GetMaxHeartCount() - PP_PreferenceManager.GetHeartCount();
		if (missing <= 0)
			return;

		DateTime fullTime = PP_PreferenceManager.GetLastHeartTime().AddSeconds(missing * HeartManager.FeedHeartTimeSec);
		FullLifeNotiTime = fullTime.Ticks;
		Debug.Log("NotificationChecker: lives full at " + fullTime.ToString("u"));
	}

	/// <summary>
	/// Scheduled for the free-key time KeyboxManager stored for the first unopened box, when that
	/// time is still ahead. Nothing is scheduled when the player turned stage notifications off.
	/// </summary>
	public void ResetUnlockStageNoti()
	{
		UnlockStageNotiTime = 0;

		if (!PP_PreferenceManager.GetNotification_OpenStage())
			return;

		foreach (PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
		{
			if (tbox.opened.Equals("false"))
			{
				long freeTime;
				if (long.TryParse(PP_PreferenceManager.GetFreeTimeCheck(int.Parse(tbox.tid)), out freeTime) && freeTime > DateTime.UtcNow.Ticks)
				{
					UnlockStageNotiTime = freeTime;
					Debug.Log("NotificationChecker: free key at " + new DateTime(freeTime).ToString("u"));
				}
				break;
			}
		}
	}
}
