using System;
using UnityEngine;

/// <summary>
/// The settings and progress kept on the device, in PlayerPrefs. Stars and the last cleared stage
/// are kept per mode (Guest / Facebook), as BT_Guest and BT_Play clear them; the rest is shared.
/// </summary>
public static class PP_PreferenceManager
{
	private const int DefaultMaxHeartCount = 5;
	
	private static string ModeName
	{
		get
		{
			return SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook ? "Facebook" : "Guest";
		}
	}
	
	private static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}
	
	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	#region Progress
	public static int GetLastClearStageNum()
	{
		return PlayerPrefs.GetInt("LastClearStageNum" + ModeName, 0);
	}
	
	public static void SetLastClearStageNum(int stageNum)
	{
		PlayerPrefs.SetInt("LastClearStageNum" + ModeName, stageNum);
	}
	
	public static int GetStarCount(int level)
	{
		return PlayerPrefs.GetInt("StarCount" + ModeName + "_" + level, 0);
	}
	
	public static void SetStarCount(int level, int starCount)
	{
		PlayerPrefs.SetInt("StarCount" + ModeName + "_" + level, starCount);
	}
	
	/// <summary>
	/// Stars of the ten stages of a chapter (chapter 1 is stages 1-10).
	/// </summary>
	public static int GetChapterStarCount(int chapter)
	{
		int count = 0;
		for(int level = (chapter - 1) * 10 + 1; level <= chapter * 10; level++)
		{
			count += GetStarCount(level);
		}
		return count;
	}
	
	public static string GetUserTotalStarCount()
	{
		int count = 0;
		for(int level = 1; level <= StaticSet.MaxLevel; level++)
		{
			count += GetStarCount(level);
		}
		return count.ToString();
	}
	
	public static int GetLastMaxChapter()
	{
		return PlayerPrefs.GetInt("LastMaxChapter", 0);
	}
	
	public static void SetLastMaxChapter(int chapter)
	{
		PlayerPrefs.SetInt("LastMaxChapter", chapter);
	}
	
	public static bool GetBoostUnlockGuest(string level)
	{
		return GetBool("BoostUnlockGuest_" + level, false);
	}
	
	public static void SetBoostUnlockGuest(string level)
	{
		SetBool("BoostUnlockGuest_" + level, true);
	}
	#endregion
	
	#region Hearts
	/// <summary>
	/// A new player starts with full hearts.
	/// </summary>
	public static int GetHeartCount()
	{
		return PlayerPrefs.GetInt("HeartCount", GetMaxHeartCount());
	}
	
	public static void SetHeartCount(int count)
	{
		PlayerPrefs.SetInt("HeartCount", count);
	}
	
	public static int GetMaxHeartCount()
	{
		return PlayerPrefs.GetInt("MaxHeartCount", DefaultMaxHeartCount);
	}
	
	public static void SetMaxHeartCount(int count)
	{
		PlayerPrefs.SetInt("MaxHeartCount", count);
	}
	
	/// <summary>
	/// When the last heart was refilled; now, if none was saved yet.
	/// </summary>
	public static DateTime GetLastHeartTime()
	{
		string ticks = PlayerPrefs.GetString("LastHeartTime", string.Empty);
		if(ticks.Equals(string.Empty))
			return DateTime.UtcNow;
		return new DateTime(long.Parse(ticks));
	}
	
	public static void SetLastHeartTime(DateTime time)
	{
		PlayerPrefs.SetString("LastHeartTime", time.Ticks.ToString());
	}
	
	/// <summary>
	/// Ticks of the end of unlimited hearts, or empty.
	/// </summary>
	public static string GetUnlimitedHeartTime()
	{
		return PlayerPrefs.GetString("UnlimitedHeartTime", string.Empty);
	}
	
	public static void SetUnlimitedHeartTime(string ticks)
	{
		PlayerPrefs.SetString("UnlimitedHeartTime", ticks);
	}
	#endregion
	
	#region Sound and notifications
	public static bool GetIsMusicSound()
	{
		return GetBool("IsMusicSound", true);
	}
	
	public static void SetIsMusicSound(bool isOn)
	{
		SetBool("IsMusicSound", isOn);
	}
	
	public static bool GetIsEffectSound()
	{
		return GetBool("IsEffectSound", true);
	}
	
	public static void SetIsEffectSound(bool isOn)
	{
		SetBool("IsEffectSound", isOn);
	}
	
	public static bool GetNotification_Life()
	{
		return GetBool("Notification_Life", true);
	}
	
	public static void SetNotification_Life(bool isOn)
	{
		SetBool("Notification_Life", isOn);
	}
	
	public static bool GetNotification_OpenStage()
	{
		return GetBool("Notification_OpenStage", true);
	}
	
	public static void SetNotification_OpenStage(bool isOn)
	{
		SetBool("Notification_OpenStage", isOn);
	}
	
	public static void SetIsNotification(bool isOn)
	{
		SetBool("IsNotification", isOn);
	}
	#endregion
	
	#region Key boxes
	/// <summary>
	/// The kid of the key box the lock shows, "-1" when none.
	/// </summary>
	public static string GetCheckKeyBoxLock()
	{
		return PlayerPrefs.GetString("CheckKeyBoxLock", "-1");
	}
	
	public static void SetCheckKeyBoxLock(string kid)
	{
		PlayerPrefs.SetString("CheckKeyBoxLock", kid);
	}
	
	/// <summary>
	/// Ticks at which the free key of a chapter comes, "0" when its timer has not started.
	/// </summary>
	public static string GetFreeTimeCheck(int chapter)
	{
		return PlayerPrefs.GetString("FreeTimeCheck_" + chapter, "0");
	}
	
	public static void SetFreeTimeCheck(int chapter, string ticks)
	{
		PlayerPrefs.SetString("FreeTimeCheck_" + chapter, ticks);
	}
	
	public static int GetGetFreeKey(int zone)
	{
		return PlayerPrefs.GetInt("GetFreeKey_" + zone, 0);
	}
	
	public static void SetGetFreeKey(int zone, int count)
	{
		PlayerPrefs.SetInt("GetFreeKey_" + zone, count);
	}
	#endregion
	
	#region Boosts and helpers
	public static int GetItem_1_OnOff()
	{
		return PlayerPrefs.GetInt("Item_1_OnOff", 0);
	}
	
	public static void SetItem_1_OnOff(int onOff)
	{
		PlayerPrefs.SetInt("Item_1_OnOff", onOff);
	}
	
	public static int GetItem_2_OnOff()
	{
		return PlayerPrefs.GetInt("Item_2_OnOff", 0);
	}
	
	public static void SetItem_2_OnOff(int onOff)
	{
		PlayerPrefs.SetInt("Item_2_OnOff", onOff);
	}
	
	public static int GetItem_3_OnOff()
	{
		return PlayerPrefs.GetInt("Item_3_OnOff", 0);
	}
	
	public static void SetItem_3_OnOff(int onOff)
	{
		PlayerPrefs.SetInt("Item_3_OnOff", onOff);
	}
	
	/// <summary>
	/// "Use" once a friend (or AI helper) has helped with a magic pudding, else "None".
	/// </summary>
	public static string GetSupportMagicPudding(string uid)
	{
		return PlayerPrefs.GetString("SupportMagicPudding_" + uid, "None");
	}
	
	public static void SetSupportMagicPudding(string uid, string state)
	{
		PlayerPrefs.SetString("SupportMagicPudding_" + uid, state);
	}
	#endregion
	
	#region Popups
	public static int GetIsViewDailyReward()
	{
		return PlayerPrefs.GetInt("IsViewDailyReward", 0);
	}
	
	public static void SetIsViewDailyReward(int days)
	{
		PlayerPrefs.SetInt("IsViewDailyReward", days);
	}
	
	/// <summary>
	/// False while new chapters have not been shown in their popup.
	/// </summary>
	public static bool GetNewChapterPopupFlag()
	{
		return GetBool("NewChapterPopupFlag", true);
	}
	
	public static void SetNewChapterPopupFlag(bool isShown)
	{
		SetBool("NewChapterPopupFlag", isShown);
	}
	
	public static bool GetAttractMobileEventShowFlag()
	{
		return GetBool("AttractMobileEventShowFlag", false);
	}
	
	public static void SetAttractMobileEventShowFlag(bool isShown)
	{
		SetBool("AttractMobileEventShowFlag", isShown);
	}
	
	public static void SetUpdatePopUpTimer(string ticks)
	{
		PlayerPrefs.SetString("UpdatePopUpTimer", ticks);
	}
	#endregion
}
