/*
 * Halloween life shop popup. It slides in from the left on a tween, uses isTween so show and close
 * requests during the opening tween are ignored, and logs each open and close to analytics for the
 * WorldMap or GamePlay scene. Each of the three items looks up its price by lid in the game info
 * and compares it with the jewel count, then either sends a "halloweenlife" exchange request or
 * opens the Halloween jewel shop. The response handler credits 7, 13 or 25 hearts according to the
 * item remembered at click time, copies coin and jewel totals from the response, and plays an
 * animation where a copy of the item icon flies to the heart image, grows, fades out and is
 * destroyed.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class Popup_Halloween_lifeShop : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	
	public HeartManager 					mHeartManager;
	public PP_UI_Ruby 						mUI_Ruby;
	
	public GameObject LifeShop001;
	public GameObject LifeShop002;
	public GameObject LifeShop003;
	public GameObject Img_heart;
	
	public Popup_NeedMoreJewels 			mPopup_NeedMoreJewels;	
	public Popup_NeedMoreLives 				mPopup_NeedMoreLives;
	public Popup_Halloween_jewelShop		mPopUp_Ruby;
	
	/// <summary>
	/// 0 means no purchase yet, and 1 to 3 name the last item requested; it holds only the most
	/// recent choice, which the response handler and TweenMove read.
	/// </summary>
	public int addHeartType = 0;
	private bool isTween = false;
	
	
	#region ChangeOrientation
	/// <summary>
	/// Landscape scales the popup to 0.8 and portrait to 1; any other orientation leaves the scale
	/// as it is.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}
	#endregion
	
	
	#region PopUp
	public void ShowPopUp()
	{
		if(isTween)
			return;
		
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		// The touch entry keyed by this object's name is removed again in ClosePopUp.
		PP_ChapterMover.AddTouch(gameObject.name);
		
		// Starts 900 units to the left and eases to the centre over StaticSet.PopUpOpenTime;
		// TweenComp clears isTween when it finishes.
		Main.transform.localPosition = new Vector3(-900.0f,0.0f,0.0f);
		
		Switch.SetActive(true);
		
		isTween = true;
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f,0.0f,0.0f)).Ease(EaseType.EaseOutBack)
			.OnComplete(TweenComp)
		);
		
		PP_GamePlay.RefreshAllSceneText(gameObject);
	}
	
	public void TweenComp()
	{
		isTween = false;
	}
	
	public void ClosePopUp()
	{
		if(isTween)
			return;
		
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		// Closing has no animation: the panel jumps to +900 and CloseTweenComplete runs at once,
		// so isTween is set only briefly.
		Main.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		isTween = true;
		Main.transform.localPosition = new Vector3(900.0f,0.0f,0.0f);
		CloseTweenComplete();
	}
	
	private void CloseTweenComplete()
	{
		isTween = false;
		Switch.SetActive(false);
	}
	#endregion	
	
	
	#region BuyItem
	public void BuyItem_1()
	{
		// Linear search for the first entry with lid "1"; if none matches, nothing happens. Price
		// and jewel are numeric strings, so a price of "30" with "25" jewels opens the jewel shop
		// instead.
		for(int i = 0; i < PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs.Length; i++)
		{
			if(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].lid.Equals("1"))
			{
				if(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].price) <= 
					Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 1;
					// Jewels are not deducted here; the new jewel total comes from the response.
					Protocol_Exchange_Jewel.Request("halloweenlife", "1", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as BuyItem_1 for lid "2".
	/// </summary>
	public void BuyItem_2()
	{
		for(int i = 0; i < PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs.Length; i++)
		{
			if(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].lid.Equals("2"))
			{
				if(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].price) <= 
					Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 2;
					Protocol_Exchange_Jewel.Request("halloweenlife", "2", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as BuyItem_1 for lid "3".
	/// </summary>
	public void BuyItem_3()
	{
		for(int i = 0; i < PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs.Length; i++)
		{
			if(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].lid.Equals("3"))
			{
				if(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs[i].price) <= 
					Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 3;
					Protocol_Exchange_Jewel.Request("halloweenlife", "3", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				
				break;
			}
		}
	}	
	
	
	/// <summary>
	/// Opens the Halloween jewel shop that the mPopUp_Ruby field refers to.
	/// </summary>
	void ShowNeedJewelPopup()
	{
		mPopUp_Ruby.ShowPopUp();
	}
	#endregion
	
	
	#region Button Event
	public void ClickItem_1()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		BuyItem_1();
	}
	
	public void ClickItem_2()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		BuyItem_2();
	}
	
	public void ClickItem_3()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		BuyItem_3();
	}
	#endregion
	
	
	#region Network
	/// <summary>
	/// Item 1 gives 7 hearts, item 2 gives 13 and item 3 gives 25; with addHeartType 0 no hearts
	/// are added, but the totals below are still updated.
	/// </summary>
	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		if(addHeartType == 1)
		{
			mHeartManager.AddHeart_7();
		}
		else if(addHeartType == 2)
		{
			mHeartManager.AddHeart_13();
		}
		else if(addHeartType == 3)
		{
			mHeartManager.AddHeart_25();
		}
		
		mHeartManager.ViewHeartCount();
		
		// Coin and jewel totals are replaced by the server values, not adjusted locally.
		PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Exchange_Jewel.coin;
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
		
		// The fly-to-heart animation plays only when a ruby UI is attached.
		if(mUI_Ruby != null)
		{
			mUI_Ruby.ResetCount();
			TweenMove();
		}
		
		// Guests have their device data saved locally after the exchange.
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}		
	}
	
	public void TweenMove()
	{
		if(addHeartType == 1)
		{
			// The copy is parented under the source icon with local z -1, so it draws in front of
			// it; the target takes Img_heart's world x and y but keeps the copy's own z.
			GameObject objLifeShop = Instantiate(LifeShop001) as GameObject;
			objLifeShop.transform.parent = LifeShop001.transform;
			objLifeShop.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			
			HOTween.To(objLifeShop.transform, 0.5f, new TweenParms().Prop("position", 
				new Vector3(Img_heart.transform.position.x , Img_heart.transform.position.y , objLifeShop.transform.position.z)).Ease(EaseType.EaseInQuad)
            .OnComplete(TweenMove_Complete, objLifeShop));
		}
		else if(addHeartType == 2)
		{
			GameObject objLifeShop = Instantiate(LifeShop002) as GameObject;
			objLifeShop.transform.parent = LifeShop002.transform;
			objLifeShop.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			
			HOTween.To(objLifeShop.transform, 0.5f, new TweenParms().Prop("position", 
				new Vector3(Img_heart.transform.position.x , Img_heart.transform.position.y , objLifeShop.transform.position.z)).Ease(EaseType.EaseInQuad)
            .OnComplete(TweenMove_Complete, objLifeShop));
		}
		else if(addHeartType == 3)
		{
			GameObject objLifeShop = Instantiate(LifeShop003) as GameObject;
			objLifeShop.transform.parent = LifeShop003.transform;
			objLifeShop.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			
			HOTween.To(objLifeShop.transform, 0.5f, new TweenParms().Prop("position", 
				new Vector3(Img_heart.transform.position.x , Img_heart.transform.position.y , objLifeShop.transform.position.z)).Ease(EaseType.EaseInQuad)
            .OnComplete(TweenMove_Complete, objLifeShop));
		}
	}
	
	private void TweenMove_Complete(TweenEvent tweenEvent)
	{
		PP_SoundManager.PlaySound_GetHeart();
		
		// The first element of the tween's parameter array is the copy passed in OnComplete.
		GameObject objLifeshop = ((object[])tweenEvent.parms)[0] as GameObject;
		
		HOTween.To(objLifeshop.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 2.0f)).Ease(EaseType.EaseOutBack)
		.OnComplete(TweenScale_Complete, objLifeshop));
		
		
		// The fade to alpha 0 runs at the same time as the scale tween and over the same 0.5 s.
		HOTween.To(objLifeshop.GetComponent<tk2dSprite>(), 0.5f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutBack));
	}
	
	private void TweenScale_Complete(TweenEvent tweenEvent)
	{
		// Destroying the copy when the scale tween ends keeps the copies from piling up.
		Destroy(((object[])tweenEvent.parms)[0] as GameObject);
	}
	#endregion
}
