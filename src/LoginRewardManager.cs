/*
 * Decides at startup whether to show a free jewel popup, and hands control back through the stored
 * callback. Facebook players see the reward popup when mobile_event is "1". Guests see the event
 * popup when no claim time is saved or a day has passed since it. When no popup is shown, EndLogic
 * runs the callback at once; for other game states nothing happens.
 */
using UnityEngine;
using System;

public class LoginRewardManager : MonoBehaviour
{
    public delegate void PP_CallBackDelegate();

    public LoginRewardManager.PP_CallBackDelegate mPP_CallBackDelegate = null;

	public Popup_FreeJewelEvent mPopup_FreeJewelEvent;
	public Popup_FreeJewelEvent_reward mPopup_FreeJewelEvent_reward;

	public void CheckPopUp(LoginRewardManager.PP_CallBackDelegate _mPP_CallBackDelegate)//delegate manager의 delegate를 연결시켜 준다.
	{
		mPP_CallBackDelegate = _mPP_CallBackDelegate;

        if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		    RunFacebookLogic();
        else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
            RunGuestLogic();
    }

	public void EndLogic()
	{
		if (mPP_CallBackDelegate != null)
            mPP_CallBackDelegate();
	}

	void RunFacebookLogic()//첫시작시 콜되는방식이라 SetActive = true; 하면 오류남. 얘는 isRewardget오류 관련으로 따로 해결하면 안될거임.
	{
		if(PP_GamePlayDatas.GAMEINFOs.mobile_event == null)
			PP_GamePlayDatas.GAMEINFOs.mobile_event = string.Empty;

		if(PP_GamePlayDatas.GAMEINFOs.mobile_event.Equals("1"))
		{
            mPopup_FreeJewelEvent_reward.ShowPopup();
		}
		else
		{
			EndLogic();
		}
	}

	void RunGuestLogic()
	{		
		string lastTime = GetGuestEventRewardTime();
		if(lastTime.Equals (string.Empty))
		{
            mPopup_FreeJewelEvent.ShowPopup();
		}
		else
		{
            // The saved value is UtcNow ticks written by SetGuestEventRewardTime; adding one day
            // gives the earliest time the popup shows again.
            DateTime lastDateTime = new System.DateTime(long.Parse(lastTime));
			lastDateTime = lastDateTime.AddDays(1);

			if(DateTime.UtcNow.Ticks > lastDateTime.Ticks)
			{//result = 초과했으면  true;
                mPopup_FreeJewelEvent.ShowPopup();
			}
			else
			{
				EndLogic();
			}
		}
	}	

	public void SetGuestEventRewardTime()
	{
        PlayerPrefs.SetString("GuestEventRewardTime",System.DateTime.UtcNow.Ticks.ToString());
	}

	public string GetGuestEventRewardTime()
	{
        return PlayerPrefs.GetString("GuestEventRewardTime", string.Empty);
	}
}
