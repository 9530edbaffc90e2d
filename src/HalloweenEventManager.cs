/*
 * Decides whether the Halloween shop popups replace the regular coin, heart and ruby popups, using
 * an event end time kept in PlayerPrefs as UTC ticks. SetEventTime turns a seconds count into that
 * end time, and IsEventTime compares it with now, but only while the sync state is Facebook. On
 * Android, Managed_Start may show the event button and, while the event runs, starts a coroutine
 * that checks once per second and closes all four Halloween popups and hides the button when the
 * end time passes. Each Show*PopUp method uses the event popup only on Android during the event.
 */
using UnityEngine;
using System.Collections;

public class HalloweenEventManager : MonoBehaviour
{
	public PopUp_Ruby						mPopUp_Ruby;
	public PopUp_Coin 						mPopUp_Coin;
	public PopUp_Heart 						mPopUp_Heart;
	
	public Popup_Halloween 					mPopup_Halloween;
	public Popup_Halloween_coinShop			mPopup_Halloween_coinShop;
	public Popup_Halloween_jewelShop		mPopup_Halloween_jewelShop;
	public Popup_Halloween_lifeShop			mPopup_Halloween_lifeShop;
	
	public GameObject BT_Halloween;
	
	public void Managed_Start()
	{
		if(Application.platform == RuntimePlatform.Android)	
		{
			SetHolloweenButton();
			
			if(IsEventTime())
			{
				// Stopping by name first means a repeated Managed_Start leaves only one checking
				// loop running.
				StopCoroutine("CheckEventTime_Coroutine");
				StartCoroutine("CheckEventTime_Coroutine");
			}
		}
	}
	
	private IEnumerator CheckEventTime_Coroutine()
	{
		while(true)
		{
			if(!IsEventTime())
			{
				mPopup_Halloween_coinShop.ClosePopUp();
				mPopup_Halloween_jewelShop.ClosePopUp();
				mPopup_Halloween_lifeShop.ClosePopUp();
				mPopup_Halloween.ClosePopUp();
				
				BT_Halloween.SetActive(false);
				break;
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void ShowCoinPopUp()
	{
		if(Application.platform == RuntimePlatform.Android)	
		{
			if(IsEventTime())
			{
				mPopup_Halloween_coinShop.ShowPopUp();
			}
			else
			{
				mPopUp_Coin.ShowPopUp();
			}
		}
		else
		{
			mPopUp_Coin.ShowPopUp();
		}
		
	}
	
	public void ShowHeartPopUp()
	{
		if(Application.platform == RuntimePlatform.Android)	
		{
			if(IsEventTime())
			{
				mPopup_Halloween_lifeShop.ShowPopUp();
			}
			else
			{
				mPopUp_Heart.ShowPopUp();
			}
		}
		else
		{
			mPopUp_Heart.ShowPopUp();
		}
		
	}
	
	public void ShowJewelPopUp()
	{
		if(Application.platform == RuntimePlatform.Android)	
		{
			if(IsEventTime())
			{
				mPopup_Halloween_jewelShop.ShowPopUp();
			}
			else
			{
				mPopUp_Ruby.ShowPopUp();
			}
		}
		else
		{
			mPopUp_Ruby.ShowPopUp();
		}
		
	}
	
	/// <summary>
	/// A non-numeric string is caught and ignored, and zero or negative seconds leave any stored
	/// end time unchanged.
	/// </summary>
	public static void SetEventTime(string secondStr)
	{
		try
		{
			long second = long.Parse(secondStr);
			
			if(second > 0)
			{
				// A tick is 100 ns, so 10,000,000 ticks make one second; "3600" sets the end one
				// hour from now.
				long time = System.DateTime.UtcNow.Ticks + (second * 10000000);
				PlayerPrefs.SetString("HalloweenEventTime", time.ToString());
			}
		}
		catch(System.Exception)
		{
			
		}
	}
	
	public static bool IsEventTime()
	{
		bool bReturn = false;
		
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			// The "-1" default for an unset key makes time non-positive, so the result is false.
			long time = long.Parse(PlayerPrefs.GetString("HalloweenEventTime", "-1"));
			
			if(time > 0)
			{
				if(System.DateTime.UtcNow.Ticks < time)
				{
					bReturn = true;
				}
			}
		}
		
		return bReturn;
	}
	
	public void SetHolloweenButton()
	{
		int eventValue = 0;
		
		try
		{
			// If the conversion throws, eventValue stays 0 and the button is not activated.
			eventValue = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.event_halloween);
		}
		catch(System.Exception)
		{
			
		}
		
		// Guests never get the button activated here, whatever the game info says.
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			eventValue = 0;
		}
		
		// The button is only ever switched on here, never off.
		if(eventValue > 0)
		{
			BT_Halloween.SetActive(true);
		}
	}
	
	public void SetPrefShowEventPopUp(int isView)
	{
		PlayerPrefs.SetInt("PrefShowHalloweenEventPopUp", isView);
		if(isView == 1)
		{
			// Only isView 1 writes the date, one day from now in ticks; writing 0 leaves any
			// earlier date in place.
			PlayerPrefs.SetString("PrefShowHalloweenEventPopUp_Date", System.DateTime.UtcNow.AddDays(1).Ticks.ToString());
		}
	}
	
	public int GetPrefShowEventPopUp()
	{
		return PlayerPrefs.GetInt("PrefShowHalloweenEventPopUp", 0);
	}
}
