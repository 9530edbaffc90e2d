/*
 * Keeps a player's use log in memory as tab-separated lines and writes them out in one batch. One
 * shared instance, created on first use, holds the list. Each InsertLog_ method adds one line
 * through Insert, with a UTC time, a kind tag and the fields it was given. SendLogs hands every
 * kept line to DeviceLogManager.Log, which writes it to the Unity log and to DeviceLog.txt, and
 * then empties the list. The static strings are the names callers pass as the scene, popup,
 * button, slide and protocol fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Use log of the player's actions: buttons, popups and slides shown and closed, and server
/// requests with their size. Entries are kept until SendLogs hands them to the device log.
/// </summary>
public class DorteRiaAnalytics
{
	/// <summary>
	/// The one instance. Instance creates it the first time it is read.
	/// </summary>
	private static DorteRiaAnalytics mInstance;
	
	public static DorteRiaAnalytics Instance
	{
		get
		{
			// Made on the first read only. Every later read returns the same object, so all
			// callers add to one shared list.
			if(mInstance == null)
				mInstance = new DorteRiaAnalytics();
			return mInstance;
		}
	}
	
	/// <summary>
	/// Entries in the order they were added, each as "time\tkind\tfield\tfield...". Nothing is
	/// written out until SendLogs runs, and the list has no size limit until then.
	/// </summary>
	private List<string> mLogs = new List<string>();
	// Scenes
	public static readonly string EventScene_GamePlay = "GamePlay";
	public static readonly string EventScene_Loader = "Loader";
	public static readonly string EventScene_WorldMap = "WorldMap";

	// Popups
	public static readonly string EventPopUp_AskBonusMoves = "AskBonusMoves";
	public static readonly string EventPopUp_AskKeys = "AskKeys";
	public static readonly string EventPopUp_AskLives = "AskLives";
	public static readonly string EventPopUp_BuyBooster = "BuyBooster";
	public static readonly string EventPopUp_BuyCoins = "BuyCoins";
	public static readonly string EventPopUp_BuyJewels = "BuyJewels";
	public static readonly string EventPopUp_BuyLives = "BuyLives";
	public static readonly string EventPopUp_ComingSoon = "ComingSoon";
	public static readonly string EventPopUp_InviteFriends = "InviteFriends";
	public static readonly string EventPopUp_KeyReceived = "KeyReceived";
	public static readonly string EventPopUp_LuckyPudding = "LuckyPudding";
	public static readonly string EventPopUp_MessageCenter = "MessageCenter";
	public static readonly string EventPopUp_NeedMoreCoins = "NeedMoreCoins";
	public static readonly string EventPopUp_NeedMoreJewels = "NeedMoreJewels";
	public static readonly string EventPopUp_NeedMoreLives = "NeedMoreLives";
	public static readonly string EventPopUp_NewBoostUnlock = "NewBoostUnlock";
	public static readonly string EventPopUp_NewStageUnlock = "NewStageUnlock";
	public static readonly string EventPopUp_RankAndStage = "RankAndStage";
	public static readonly string EventPopUp_Setting = "Setting";
	public static readonly string EventPopUp_UnlockNextStage = "UnlockNextStage";
	public static readonly string EventPopUp_UpdateNotice = "UpdateNotice";

	// Buttons
	public static readonly string EventButton_Android_Jewel110 = "Android_Jewel110";
	public static readonly string EventButton_Android_Jewel1450 = "Android_Jewel1450";
	public static readonly string EventButton_Android_Jewel235 = "Android_Jewel235";
	public static readonly string EventButton_Android_Jewel50 = "Android_Jewel50";
	public static readonly string EventButton_AskFriends = "AskFriends";
	public static readonly string EventButton_BuyExtraMoves = "BuyExtraMoves";
	public static readonly string EventButton_BuyItem = "BuyItem";
	public static readonly string EventButton_CheckAll = "CheckAll";
	public static readonly string EventButton_EffectOff = "EffectOff";
	public static readonly string EventButton_EffectOn = "EffectOn";
	public static readonly string EventButton_FacebookLogin = "FacebookLogin";
	public static readonly string EventButton_GameQuit = "GameQuit";
	public static readonly string EventButton_GoToStore = "GoToStore";
	public static readonly string EventButton_Guest = "Guest";
	public static readonly string EventButton_Home = "Home";
	public static readonly string EventButton_Lock = "Lock";
	public static readonly string EventButton_LuckyPudding = "LuckyPudding";
	public static readonly string EventButton_MessageCenter = "MessageCenter";
	public static readonly string EventButton_Notification = "Notification";
	public static readonly string EventButton_Notification_LifeOff = "Notification_LifeOff";
	public static readonly string EventButton_Notification_LifeOn = "Notification_LifeOn";
	public static readonly string EventButton_OK = "OK";
	public static readonly string EventButton_Play = "Play";
	public static readonly string EventButton_Retry = "Retry";
	public static readonly string EventButton_SearchText = "SearchText";
	public static readonly string EventButton_Send = "Send";
	public static readonly string EventButton_Setting = "Setting";
	public static readonly string EventButton_Share = "Share";
	public static readonly string EventButton_SoundOff = "SoundOff";
	public static readonly string EventButton_SoundOn = "SoundOn";
	public static readonly string EventButton_UseFriend2Move = "UseFriend2Move";
	public static readonly string EventButton_UseHammer = "UseHammer";
	public static readonly string EventButton_UseSwap = "UseSwap";
	public static readonly string EventButton_UseWand = "UseWand";

	// Slides
	public static readonly string EventSlide_BombExplode = "BombExplode";
	public static readonly string EventSlide_BuyExtraMoves = "BuyExtraMoves";
	public static readonly string EventSlide_GameFailed = "GameFailed";
	public static readonly string EventSlide_Goals = "Goals";
	public static readonly string EventSlide_LevelComplete = "LevelComplete";
	public static readonly string EventSlide_NoMoreMoves = "NoMoreMoves";

	// Server requests
	public static readonly string Protocol_AcceptGift = "AcceptGift";
	public static readonly string Protocol_ActionBoosterAccept = "ActionBoosterAccept";
	public static readonly string Protocol_ActionBoosterSend = "ActionBoosterSend";
	public static readonly string Protocol_ActionItemSend = "ActionItemSend";
	public static readonly string Protocol_ActionKeyRequest = "ActionKeyRequest";
	public static readonly string Protocol_ActionKeySend = "ActionKeySend";
	public static readonly string Protocol_Activation = "Activation";
	public static readonly string Protocol_BuyJewel = "BuyJewel";
	public static readonly string Protocol_BuyJewelNF = "BuyJewelNF";
	public static readonly string Protocol_CheckFreeKey = "CheckFreeKey";
	public static readonly string Protocol_CollectFriendBonus = "CollectFriendBonus";
	public static readonly string Protocol_DailyCard = "DailyCard";
	public static readonly string Protocol_ErrorReport = "ErrorReport";
	public static readonly string Protocol_ExchangeJewel = "ExchangeJewel";
	public static readonly string Protocol_GameEnd = "GameEnd";
	public static readonly string Protocol_GameInfo = "GameInfo";
	public static readonly string Protocol_GameStart = "GameStart";
	public static readonly string Protocol_Invite = "Invite";
	public static readonly string Protocol_Log = "Log";
	public static readonly string Protocol_OpenTbox = "OpenTbox";
	public static readonly string Protocol_Ticket = "Ticket";
	public static readonly string Protocol_UseItem = "UseItem";
	public static readonly string Protocol_Version = "Version";

	/// <summary>
	/// Builds one entry: the UTC time in the sortable "s" pattern
	/// (year-month-dayThour:minute:second, no zone), then the kind and the fields, all joined by
	/// tabs. string.Join writes a null field as an empty string, so the entry keeps its column
	/// count. A field that itself holds a tab would shift the columns after it.
	/// </summary>
	private void Insert(string kind, params string[] fields)
	{
		mLogs.Add(DateTime.UtcNow.ToString("s") + "\t" + kind + "\t" + string.Join("\t", fields));
	}
	
	/// <summary>
	/// A null popup is written as "-", so a click outside any popup still fills the popup column.
	/// The scene and button are written as given, even when null.
	/// </summary>
	public void InsertLog_UX_Button_Click(string scene, string popup, string button)
	{
		Insert("Button", scene, popup ?? "-", button);
	}
	
	/// <summary>
	/// Showing and closing a popup are logged as two separate kinds, PopUpShow and PopUpClose. A
	/// reader can pair them by scene and popup name.
	/// </summary>
	public void InsertLog_UX_PopUp_Show(string scene, string popup)
	{
		Insert("PopUpShow", scene, popup);
	}
	
	public void InsertLog_UX_PopUp_Close(string scene, string popup)
	{
		Insert("PopUpClose", scene, popup);
	}
	
	/// <summary>
	/// Slides follow the same pattern as popups, with SlideShow and SlideClose entries.
	/// </summary>
	public void InsertLog_UX_Slide_Show(string scene, string slide)
	{
		Insert("SlideShow", scene, slide);
	}
	
	public void InsertLog_UX_Slide_Close(string scene, string slide)
	{
		Insert("SlideClose", scene, slide);
	}
	
	/// <summary>
	/// The size is stored as the string the caller passes. It is not checked or converted, so its
	/// unit is whatever the caller used.
	/// </summary>
	public void InsertLog_Network_Request(string protocol, string size)
	{
		Insert("Request", protocol, size);
	}
	
	/// <summary>
	/// Sends the kept entries and starts a new list.
	/// </summary>
	public void SendLogs()
	{
		// Each entry becomes its own device log line, prefixed with "Analytics" and a tab so the
		// columns stay aligned. DeviceLogManager puts its own time in front, so every written line
		// carries two times: when the entry was made and when it was sent.
		foreach(string log in mLogs)
		{
			DeviceLogManager.Log("Analytics\t" + log);
		}
		// The list is cleared only after the loop has passed every entry to DeviceLogManager.Log.
		// That method catches file errors itself, so a failed file write still ends with the list
		// cleared. The entries are not kept for a later send.
		mLogs.Clear();
	}
}
