/*
 * Shows a one-time mobile-event popup. Opening is blocked unless the load-time conditions hold.
 * Closing records a preference flag so the conditions fail afterwards.
 */
using UnityEngine;

public class PopupAttractMobileEvent : PopupBase
{
	public PopupAttractMobileEvent ()
	{
	}
	
	public override void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		if(CheckConditionAfterLoading())
			base.ShowPopup(_mPP_CallBackDelegate);
	}
	
	public override void ClosePopup ()
	{
		base.ClosePopup ();
		PP_PreferenceManager.SetAttractMobileEventShowFlag(true);
	}
	
	/// <summary>
	/// Returns true only if the game state is Facebook, the server's mobile_event value is exactly
	/// "1", and the shown flag is still unset. A null mobile_event yields false.
	/// </summary>
	public static bool CheckConditionAfterLoading()
	{
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook
			&& PP_GamePlayDatas.GAMEINFOs.mobile_event != null
			&& PP_GamePlayDatas.GAMEINFOs.mobile_event.Equals("1")
			&& !PP_PreferenceManager.GetAttractMobileEventShowFlag())
		{
			return true;
		}
		
		return false;
	}
}
