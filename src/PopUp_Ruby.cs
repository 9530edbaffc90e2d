/*
 * Shows the jewel shop popup and handles jewel purchases. ShowPopUp and ShowPopUp_NoClickSound
 * slide the panel in and fill the fixed jewel amounts. ClickItem starts a purchase, sending it
 * straight to the server in the editor or through UnibillInappManager on devices. Store callbacks
 * come back through BuyItem_N, which forward the purchase event to the server.
 * Response_Protocol_Buy_Jewel then stores the new jewel total, refreshes every assigned gem
 * counter and hides the loading screen.
 */
using UnityEngine;
using Holoville.HOTween;
using Unibill;

public class PopUp_Ruby : MonoBehaviour {

	public GameObject Switch;
	public GameObject Main;
	
	public PP_UI_Ruby mUI_Ruby;
	public GameObject btn_restorePuchase;

	public EasyFontTextMesh Label_ItemDesciption_1;
	public EasyFontTextMesh Label_ItemDesciption_2;
	public EasyFontTextMesh Label_ItemDesciption_3;
	public EasyFontTextMesh Label_ItemDesciption_4;

	public PP_UI_Ruby BuyBooster_GemBox;
	public PP_UI_Ruby NoMoreMoves_GemBox;
	public PP_UI_Ruby Slide_BombExplode_GemBox;

	int jewelType;

	public string signature;
	public string purchaseData;
	public string ios_iap_item;
	public string ios_receipt;
	public string receipt;

	/// <summary>
	/// Set during the open slide and cleared by TweenComp; both show methods and ClosePopUp return
	/// early while it is set.
	/// </summary>
	private bool isTween;
	private int BuyItemID;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
	}

	/// <summary>
	/// Same as ShowPopUp but without the button-click sound.
	/// </summary>
	public void ShowPopUp_NoClickSound()
	{
		if(isTween) return;
		
		PP_ChapterMover.AddTouch(gameObject.name);
		PP_SoundManager.PlaySound_PopUpOpenClose();

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			btn_restorePuchase.SetActive(false);
		}else
		{
			btn_restorePuchase.SetActive(false);
		}
		
		Main.transform.localPosition = new Vector3(-900f,0,0);
		Switch.SetActive(true);
		isTween = true;
		// The panel starts 900 units left and eases to the centre over StaticSet.PopUpOpenTime.
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime , new TweenParms().Prop("localPosition", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
		PP_GamePlay.RefreshAllSceneText(gameObject);
		SetRubyCount();

		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}
	}

	public void ShowPopUp()
	{
		if(isTween) return;

		PP_ChapterMover.AddTouch(gameObject.name);
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			btn_restorePuchase.SetActive(false);
		}else
		{
			btn_restorePuchase.SetActive(false);
		}
				
		Main.transform.localPosition = new Vector3(-900f,0,0);
		Switch.SetActive(true);
		isTween = true;
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime , new TweenParms().Prop("localPosition", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
		PP_GamePlay.RefreshAllSceneText(gameObject);
		SetRubyCount();

		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}
	}

	/// <summary>
	/// The jewel amounts are fixed text, not read from game data; they must be edited here if the
	/// packs change.
	/// </summary>
	public void SetRubyCount()
	{
		Label_ItemDesciption_1.Text = "50";
		Label_ItemDesciption_2.Text = "110";
		Label_ItemDesciption_3.Text = "235";
		Label_ItemDesciption_4.Text = "1,450";
	}

	public void TweenComp()
	{
		isTween = false;
	}

	public void ClosePopUp()
	{
		if(isTween) return;

		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();

		// The close has no animation: the panel jumps off to the right and CloseTweenComplete
		// hides it and clears isTween in the same call.
		Main.transform.localPosition = new Vector3(0,0,0);
		isTween = true;
		Main.transform.localPosition = new Vector3(900f,0f,0f);
		CloseTweenComplete();

		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
		}
	}

	public void Click_RestorePurchase()
	{
		PP_SoundManager.PlaySound_ButtonClick();
	}
	
	/// <summary>
	/// Unlike PopUp_Heart, the touch registration is removed here, so it is released only when a
	/// close actually runs.
	/// </summary>
	private void CloseTweenComplete()
	{
		isTween = false;
		Switch.SetActive(false);
		
		PP_ChapterMover.RemoveTouch(gameObject.name);
	}

	public void BuyItem_1(PurchaseEvent purchaseEvent)
	{
		BuyItem(purchaseEvent, 1);
	}
	public void BuyItem_2(PurchaseEvent purchaseEvent)
	{
		BuyItem(purchaseEvent, 2);
	}
	public void BuyItem_3(PurchaseEvent purchaseEvent)
	{
		BuyItem(purchaseEvent, 3);
	}
	public void BuyItem_4(PurchaseEvent purchaseEvent)
	{
		BuyItem(purchaseEvent, 4);
	}

	/// <summary>
	/// The pack number is sent as a string, so type 2 becomes "2". The callback applies the
	/// server's reply.
	/// </summary>
	private void BuyItem(PurchaseEvent purchaseEvent, int type)
	{
		ProtocolBuyJewel.Request(purchaseEvent, type+"", delegate (SOLITAIRE_Buy_Jewel resData) {
			Response_Protocol_Buy_Jewel(resData);
		});
	}
  
	public void ClickItem_1()
	{
		ClickItem(1);
	}
	public void ClickItem_2()
	{
		ClickItem(2);
	}
	public void ClickItem_3()
	{
		ClickItem(3);
	}
	public void ClickItem_4()
	{
		ClickItem(4);
	}
	/// <summary>
	/// Pack numbers are 1 to 4, and the store uses a zero-based index: type 3 purchases index 2.
	/// </summary>
	public void ClickItem(int type)
	{
		PP_SoundManager.PlaySound_ButtonClick();
		int index = type-1;
		// In the editor the server request is sent with a null purchase event, which skips the
		// store.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			ProtocolBuyJewel.Request (null, type+"", delegate (SOLITAIRE_Buy_Jewel resData) {
				Response_Protocol_Buy_Jewel(resData);
			});
		}else{
			if(GameUtility.IsInternetReachable())
			{
				// The store manager gets a reference back to this popup before the purchase
				// starts, because the purchase result comes back through that reference.
				UnibillInappManager.GetInstance().mPopUp_Ruby = this;
				UnibillInappManager.GetInstance().PurchaseItem(index);
			}else{
				Singleton<WebClient>.Instance.ShowConnectionLostPopup(true);
			}
		}
	}

	/// <summary>
	/// The jewel total is replaced with the server's value, and each gem counter that is assigned
	/// is refreshed from it.
	/// </summary>
	public void Response_Protocol_Buy_Jewel(SOLITAIRE_Buy_Jewel xmlSOLITAIRE_Buy_Jewel)
	{
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Buy_Jewel.jewel;
		
		if(mUI_Ruby != null)
		{
			mUI_Ruby.ResetCount();
		}
		
		PP_SoundManager.PlaySound_GetRuby();
		
		if(BuyBooster_GemBox != null)
		{
			BuyBooster_GemBox.ResetCount();
		}
		
		if(NoMoreMoves_GemBox != null)
		{
			NoMoreMoves_GemBox.ResetCount();
		}
		
		if(Slide_BombExplode_GemBox != null)
		{
			Slide_BombExplode_GemBox.ResetCount();
		}
		
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}

		// The loading screen is hidden only here, after the server reply has been applied.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
	}
}
