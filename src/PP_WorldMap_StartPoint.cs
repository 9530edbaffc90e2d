/*
 * Decides, each time the world map starts, which popups to show, and shows them one after another.
 * Managed_Start blocks touches, and after a short wait that also force-hides the loading screen,
 * CheckAndShow fills showPopUpList. What it adds depends on the scene the player came from (Loader
 * or GamePlay) and on flags left over from other scenes. CheckAndShow_CallBack then takes the head
 * of the list, opens its popup and passes itself as the close callback, so each close opens the
 * next entry. SendLogs is queued last on every path and calls nothing back, which ends the chain.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PP_WorldMap_StartPoint : MonoBehaviour
{
	public Popup_LuckyPudding_A mPopup_LuckyPudding_A;

	public PP_Popup_InviteFriends mPP_Popup_InviteFriends;

	public PP_Popup_MessageCenter mPP_Popup_MessageCenter;

	public PP_Popup_KeyReceived mPP_Popup_KeyReceived;

	public PP_Popup_RankAndStage mPP_Popup_RankAndStage;

	public Popup_NewStageUnlock mPopup_NewStageUnlock;

	public Popup_NewBoostUnlock mPopup_NewBoostUnlock;

	public KeyboxManager mKeyboxManager;

	public PP_StageManager mPP_StageManager;

	public PP_ChapterMover mPP_ChapterMover;

	public PP_Popup_UnlockNextStage mPP_Popup_UnlockNextStage;

	public LoginRewardManager mLoginRewardManager;

	public PP_Popup_ComingSoon mPP_Popup_ComingSoon;

	public Popup_Halloween mPopup_Halloween;

	public Popup_ThanksGiving mPopup_ThanksGiving;

	public DailyBonusManager mDailyBonusManager;

	public Popup_DailyBonus mPopup_DailyBonus;

	public Popup_Chrismas mPopup_Chrismas;

	public Popup_NewYear mPopup_NewYear;

	public Popup_MagicSpin mPopup_MagicSpin;

	public PopupNewStageUpdate PopupNewStageUpdateScript;

	public PopupAttractMobileEvent PopupAttractMobileEventScript;

	public PopupSepcialSummerSale PopupSepcialSummerSaleScript;

	/// <summary>
	/// Queues NewStageUnlock on the next check and is reset to false once queued.
	/// </summary>
	[HideInInspector]
	public bool IsOpenLocked;

	/// <summary>
	/// Queues KeyReceive on the next Loader or GamePlay check and is reset once queued.
	/// </summary>
	[HideInInspector]
	public bool IsKeyReceived;

	/// <summary>
	/// Static, so it keeps its value across scene loads. It queues FirstGameClear, which moves the
	/// map to the next stage, and is reset once queued.
	/// </summary>
	[HideInInspector]
	public static bool IsClearStage;

	/// <summary>
	/// When true, the next check takes a short path. Only NewStageUnlock can be queued (and only if
	/// IsOpenLocked is set), the scene-based checks are skipped, and the flag is reset.
	/// </summary>
	[HideInInspector]
	public static bool IsFreeOpen;

	/// <summary>
	/// Queues the coming-soon popup after GamePlay and is reset once queued.
	/// </summary>
	[HideInInspector]
	public static bool IsCommingSoon;

	/// <summary>
	/// Kinds of queued popups or steps. CheckAndShow_CallBack handles each one by value, and the
	/// order in showPopUpList, not the enum order, decides what shows first.
	/// </summary>
	public enum DefShowPopUp
	{
		FreeDailySpin,
		DailyBonus,
		InviteFriends,
		MessageCenter,
		StageSuccess,
		StageFail,
		KeyReceive,
		NewStageUnlock,
		OpenBoosts,
		FirstGameClear,
		AllClearLevelinStage,
		CheckLoginReward,
		SendLogs,
		CommingSoon,
		AttractMobileEvent,
		SummerSpecialEvent,
		NewStageUpdate,
		HalloweenEvent,
		ThanksGivingEvent,
		XMasEvent,
		NewYearEvent,
		MagicSpin
	}

	/// <summary>
	/// "-1" means there is no boost to show. Any other value queues OpenBoosts after GamePlay and
	/// is passed to the boost popup's SetViews, then set back to "-1".
	/// </summary>
	[HideInInspector]
	public static string IsOpenBoosts = "-1";

	/// <summary>
	/// Pending popups, front first. Cleared in Managed_Start and drained by CheckAndShow_CallBack.
	/// </summary>
	public List<DefShowPopUp> showPopUpList = new List<DefShowPopUp>();

	/// <summary>
	/// With StaticSet.ForIOSTest set, no popups run and only the loading screen is hidden.
	/// Otherwise touches are blocked under this object's name until CheckAndShow lifts that block.
	/// </summary>
	public void Managed_Start()
	{
		if (!StaticSet.ForIOSTest)
		{
			PP_ChapterMover.AddTouch(gameObject.name);
			showPopUpList.Clear();
			StartCoroutine("StartCheckShow");
		}
		else
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
	}

	private IEnumerator StartCheckShow()
	{
		// The 0.2 s wait runs before the loading screen is force-hidden and the queue is built,
		// and touch stays blocked throughout it.
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		CheckAndShow();
	}

	/// <summary>
	/// True only when MaxStage has reached level_zone and some box for the current game_level is
	/// still unopened; that box's tid goes to the lock, as a tap on the lock gives it, for the popup
	/// the queue opens. Convert.ToInt32 throws if level_zone is not numeric.
	/// </summary>
	private bool CheckLastStageInLeve()
	{
		bool result = false;
		if (StaticSet.MaxStage >= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone))
		{
			// If several boxes match, each one overwrites TID, so the last match in TBOXs is the
			// one kept.
			foreach (PP_TBOX tBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
			{
				if (tBOX.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level) && tBOX.opened.Equals("false"))
				{
					result = true;
					PP_LockedManager.Instance.TID = tBOX.tid;
				}
			}
		}
		return result;
	}

	private void CheckAndShow()
	{
		// Lifts the touch block added in Managed_Start before any popup opens.
		PP_ChapterMover.RemoveTouch(gameObject.name);
		// IsFreeOpen takes precedence over the scene checks: while it is set, Loader and GamePlay
		// popups are not queued.
		if (IsFreeOpen)
		{
			IsFreeOpen = false;
			if (IsOpenLocked)
			{
				IsOpenLocked = false;
				showPopUpList.Add(DefShowPopUp.NewStageUnlock);
			}
		}
		else if (PP_SceneManager.BeforeSceneName.Equals("Loader"))
		{
			// Any exception in this check, such as a null dailyspin, only skips the magic spin
			// popup.
			try
			{
				if (PP_GamePlayDatas.GAMEINFOs.dailyspin.Equals("1") && SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
				{
					showPopUpList.Add(DefShowPopUp.MagicSpin);
				}
			}
			catch (Exception)
			{
			}
			if (mDailyBonusManager.CheckGetBonus() && SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
			{
				showPopUpList.Add(DefShowPopUp.DailyBonus);
			}
			if (PopupNewStageUpdate.CheckConditionAfterLoading())
			{
				showPopUpList.Add(DefShowPopUp.NewStageUpdate);
			}
			// Seasonal event popups are only considered on Android or in the Unity editor on
			// macOS, and each one also needs SyncManager's Facebook state.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
			{
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && HalloweenEventManager.IsEventTime())
				{
					showPopUpList.Add(DefShowPopUp.HalloweenEvent);
				}
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && ThanksGivingEventManager.IsEventTime())
				{
					showPopUpList.Add(DefShowPopUp.ThanksGivingEvent);
				}
				// A null or "0" remaining time means the event is off; any other string queues it.
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time != null && !PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time.Equals("0"))
				{
					showPopUpList.Add(DefShowPopUp.XMasEvent);
				}
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && PP_GamePlayDatas.GAMEINFOs.new_year_event_left_time != null && !PP_GamePlayDatas.GAMEINFOs.new_year_event_left_time.Equals("0"))
				{
					showPopUpList.Add(DefShowPopUp.NewYearEvent);
				}
			}
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
			{
				showPopUpList.Add(DefShowPopUp.InviteFriends);
			}
			if (PopupAttractMobileEvent.CheckConditionAfterLoading())
			{
				showPopUpList.Add(DefShowPopUp.AttractMobileEvent);
			}
			if (PopupSepcialSummerSale.CheckConditionAfterLoading())
			{
				showPopUpList.Add(DefShowPopUp.SummerSpecialEvent);
			}
			if (IsKeyReceived)
			{
				IsKeyReceived = false;
				showPopUpList.Add(DefShowPopUp.KeyReceive);
			}
			// Only one of these two can be queued. An opened lock takes precedence over the
			// all-clear check, which also sets the lock's TID when it succeeds.
			if (IsOpenLocked)
			{
				IsOpenLocked = false;
				showPopUpList.Add(DefShowPopUp.NewStageUnlock);
			}
			else if (CheckLastStageInLeve())
			{
				showPopUpList.Add(DefShowPopUp.AllClearLevelinStage);
			}
		}
		else if (PP_SceneManager.BeforeSceneName.Equals("GamePlay"))
		{
			// IsGamePlay makes the result popup show once per play, and it is reset before the
			// result is read.
			if (PP_GamePlayDatas.IsGamePlay)
			{
				PP_GamePlayDatas.IsGamePlay = false;
				// Result code 1 gives the success popup, and 0, -1, -2 and -3 all give the fail
				// popup. Any other value adds no result popup.
				if (PP_GamePlayDatas.Is_Success_GamePlay == 1)
				{
					showPopUpList.Add(DefShowPopUp.StageSuccess);
				}
				else if (PP_GamePlayDatas.Is_Success_GamePlay == 0)
				{
					showPopUpList.Add(DefShowPopUp.StageFail);
				}
				else if (PP_GamePlayDatas.Is_Success_GamePlay == -1)
				{
					showPopUpList.Add(DefShowPopUp.StageFail);
				}
				else if (PP_GamePlayDatas.Is_Success_GamePlay == -2)
				{
					showPopUpList.Add(DefShowPopUp.StageFail);
				}
				else if (PP_GamePlayDatas.Is_Success_GamePlay == -3)
				{
					showPopUpList.Add(DefShowPopUp.StageFail);
				}
			}
			if (!IsOpenBoosts.Equals("-1"))
			{
				showPopUpList.Add(DefShowPopUp.OpenBoosts);
			}
			if (IsKeyReceived)
			{
				IsKeyReceived = false;
				showPopUpList.Add(DefShowPopUp.KeyReceive);
			}
			if (IsOpenLocked)
			{
				IsOpenLocked = false;
				showPopUpList.Add(DefShowPopUp.NewStageUnlock);
			}
			if (IsClearStage)
			{
				IsClearStage = false;
				showPopUpList.Add(DefShowPopUp.FirstGameClear);
			}
			if (IsCommingSoon)
			{
				IsCommingSoon = false;
				showPopUpList.Add(DefShowPopUp.CommingSoon);
			}
			if (PopupSepcialSummerSale.CheckConditionAfterGame())
			{
				showPopUpList.Add(DefShowPopUp.SummerSpecialEvent);
			}
		}
		// Added on every path, so the list is never empty when the callback starts and the chain
		// always ends with the log send.
		showPopUpList.Add(DefShowPopUp.SendLogs);
		CheckAndShow_CallBack();
	}

	/// <summary>
	/// Builds the popup queue for the scene the map was entered from and shows it; PopupBase's
	/// AddStartPopup reaches the queue through this.
	/// </summary>
	public void AddShowPopupList()
	{
		CheckAndShow();
	}

	/// <summary>
	/// Shows the head of showPopUpList and hands itself to that popup as its close callback, so
	/// entries show strictly one at a time in list order. Each branch removes the head before
	/// opening, so the next call sees the following entry. An empty list just returns.
	/// </summary>
	private void CheckAndShow_CallBack()
	{
		if (showPopUpList.Count <= 0)
		{
			return;
		}
		if (showPopUpList[0] == DefShowPopUp.FirstGameClear)
		{
			showPopUpList.Remove(showPopUpList[0]);
			// FirstGameClear opens no popup. The stage manager moves to the next stage and calls
			// back when done.
			mPP_StageManager.MoveNextStage(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.FreeDailySpin)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_LuckyPudding_A.SetLuckyPudding_Free_AtGameStart();
			mPopup_LuckyPudding_A.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.MagicSpin)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_MagicSpin.SetFree();
			mPopup_MagicSpin.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.DailyBonus)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_DailyBonus.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.InviteFriends)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_InviteFriends.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.MessageCenter)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_MessageCenter.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.StageSuccess)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_RankAndStage.ShowSuccessPopUp(PP_GamePlayDatas.GameStageNum, CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.StageFail)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_RankAndStage.ShowFailPopUp(PP_GamePlayDatas.GameStageNum, CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.KeyReceive)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_KeyReceived.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.NewStageUnlock)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_NewStageUnlock.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.OpenBoosts)
		{
			showPopUpList.Remove(showPopUpList[0]);
			// SetViews reads IsOpenBoosts before the reset. The reset keeps OpenBoosts from being
			// queued again after the next game.
			mPopup_NewBoostUnlock.SetViews(IsOpenBoosts);
			IsOpenBoosts = "-1";
			mPopup_NewBoostUnlock.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.AllClearLevelinStage)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_UnlockNextStage.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.CheckLoginReward)
		{
			showPopUpList.Remove(showPopUpList[0]);
			// If the tutorial takes over, the login reward check is skipped and the queue moves on
			// at once.
			if (!CheckTutor())
			{
				mLoginRewardManager.CheckPopUp(CheckAndShow_CallBack);
			}
			else
			{
				CheckAndShow_CallBack();
			}
		}
		else if (showPopUpList[0] == DefShowPopUp.CommingSoon)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPP_Popup_ComingSoon.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.HalloweenEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_Halloween.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.XMasEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_Chrismas.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.NewYearEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_NewYear.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.ThanksGivingEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			mPopup_ThanksGiving.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.NewStageUpdate)
		{
			showPopUpList.Remove(showPopUpList[0]);
			PopupNewStageUpdateScript.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.AttractMobileEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			PopupAttractMobileEventScript.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.SummerSpecialEvent)
		{
			showPopUpList.Remove(showPopUpList[0]);
			PopupSepcialSummerSaleScript.ShowPopup(CheckAndShow_CallBack);
		}
		else if (showPopUpList[0] == DefShowPopUp.SendLogs)
		{
			showPopUpList.Remove(showPopUpList[0]);
			DorteRiaAnalytics.Instance.SendLogs();
		}
	}

	/// <summary>
	/// Returns true and starts the world map tutorial when tutorial 1 has been played, tutorial 2
	/// has not, and game_level is "2". Before starting, it forces the map home, blocks touch under
	/// the tutorial object's name and sets the stage number to 2. Returns false when no GamePlay
	/// object exists.
	/// </summary>
	private bool CheckTutor()
	{
		bool result = false;
		GameObject gameObject = GameObject.Find("GamePlay");
		if (gameObject != null)
		{
			PP_GamePlay component = gameObject.GetComponent<PP_GamePlay>();
			if (TutorialChecker.GetPlayTutorial(1) == 1 && TutorialChecker.GetPlayTutorial(2) == 0 && PP_GamePlayDatas.GAMEINFOs.game_level.Equals("2"))
			{
				mPP_ChapterMover.MoveHome_Force(1);
				PP_ChapterMover.AddTouch("UI_Tutorial_WorldMap");
				component.mTutorialChecker.UI_Tutorial = GameObject.Find("UI_Tutorial_WorldMap");
				PP_GamePlayDatas.GameStageNum = 2;
				component.mTutorialChecker.FirstOrNextShowTutorial();
				result = true;
			}
		}
		return result;
	}
}
