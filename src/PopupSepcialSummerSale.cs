/*
 * Limited-time sale popup. It opens only when the server sent a SPECIAL_OFFER, and it fills in the
 * offer dates and the remaining time. Buying goes through the in-app purchase manager on devices,
 * or straight to the protocol request in the editor. Both paths reset the coin display and close
 * the popup. Static checks decide when to show it after loading or after a game.
 */
using UnityEngine;
using Uniject;
using Uniject.Impl;
using System;

public class PopupSepcialSummerSale : PopupEventBase
{
	public tk2dTextMesh TextReaminEventTime;
	
	const int mGameFailCountForShowPopup = 3;
	const string mStartShowPopupLevel = "25";
	/// <summary>
	/// Static, so the failure count is shared by all instances and lasts across popup openings.
	/// </summary>
	static int mGameFailCount = 0;
	public PP_UI_Coin UICoin;
	
	int purchaseItemId = 8;
	
	public ButtonSpecialSale ButtonSepcialSaleScript;
	
	public PopupSepcialSummerSale()
	{
	}
	
	public override void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		PP_SPECIAL_OFFER specialOffer = PP_GamePlayDatas.GAMEINFOs.SPECIAL_OFFER;
		
		if(specialOffer != null)
		{
			this.StartDate = specialOffer.start_date;
			this.EndDate = specialOffer.end_date;
		
			
			TimeSpan remainingTimeSpan = GameUtility.GetRemainTime(specialOffer.start_date, specialOffer.end_date);
			
			// Formats the remaining time as two-digit fields; 2 days, 5 hours and 7 minutes
			// becomes "02 DAYS 05 : 07".
			TextReaminEventTime.text = string.Format("{0:D2} DAYS {1:D2} : {2:D2}", remainingTimeSpan.Days, remainingTimeSpan.Hours, remainingTimeSpan.Minutes);
			ButtonSepcialSaleScript.SetButtonState();
			
			base.ShowPopup(_mPP_CallBackDelegate);
		}
	}
	
	public override void ClosePopup ()
	{
		base.ClosePopup ();
	}
	
	public void ClickButtonBuy()
	{

		PP_SoundManager.PlaySound_ButtonClick();

		// Hands this component to the in-app manager before any purchase starts.
		UnibillInappManager.GetInstance().PopupSepcialSummerSaleScript = GetComponent<PopupSepcialSummerSale>();
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// In the editor, sends the request with a null purchase event instead of going through
			// the store.
			ProtocolBuySummerPack.Request(null,()=>{ UICoin.ResetCount(); ClosePopup();});
		}
		else
		{
			UnibillInappManager.GetInstance().PurchaseItem(purchaseItemId);
		}
	}


	public void BuyItem(Unibill.PurchaseEvent purchaseEvent)
	{
		Uniject.Impl.UnityLogger Uniject = new UnityLogger();
		Uniject.Log(string.Format("ProtocolBuySummerPack purchaseitem: (0)") 
			 + purchaseEvent.PurchasedItem);

		ProtocolBuySummerPack.Request(purchaseEvent ,()=>{ UICoin.ResetCount(); ClosePopup();});
	}

	public static bool IsExistEventElement()
	{
		PP_SPECIAL_OFFER specialOffer = PP_GamePlayDatas.GAMEINFOs.SPECIAL_OFFER;
		
		if(specialOffer == null)
			return false;

		return true;
	}
	
	public static bool CheckConditionAfterLoading()
	{
		if(CheckConditionCommon())
			return true;

		return false;
	}
	
	/// <summary>
	/// At level "25" exactly, returns true at once. Otherwise each failed game (Is_Success_GamePlay
	/// -1) adds to the counter, and every third counted failure returns true and resets it. For
	/// example, fails at levels 30, 31 and 32 give counts 1, 2 and 3, and the third returns true.
	/// Games that fail the common check are not counted.
	/// </summary>
	public static bool CheckConditionAfterGame()
	{
		if(CheckConditionCommon())
		{
			if(PP_GamePlayDatas.GAMEINFOs.game_level.Equals(mStartShowPopupLevel))
			{
				return true;
			}
			else if(PP_GamePlayDatas.Is_Success_GamePlay == -1)
			{
				mGameFailCount++;
				
				if(mGameFailCount == mGameFailCountForShowPopup)
				{
					mGameFailCount = 0;
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Requires internet access, an offer from the server, and a numeric game_level of at least 25.
	/// A non-numeric level makes Convert.ToInt32 throw a FormatException.
	/// </summary>
	public static bool CheckConditionCommon()
	{
		if(GameUtility.IsInternetReachable() &&
			IsExistEventElement() &&
		   Convert.ToInt32(mStartShowPopupLevel) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
		{
			return true;
		}
		
		return false;
	}
}
