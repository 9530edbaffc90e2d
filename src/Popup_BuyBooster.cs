/*
 * Popup for buying one of three boosters with jewels. A ShowPopup_ method stores the item type,
 * fills the labels and slides the panel in. Click_Buy looks up that item's price and either sends
 * an exchange request or opens the jewel popup. Response_Protocol_Exchange_Jewel replaces the
 * stored items and jewel balance with the response's values, refreshes the three item buttons and
 * closes the popup.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_BuyBooster : MonoBehaviour {

	public GameObject	Main;
	public GameObject	Switch;
	
	public tk2dSprite		img_item;
	public EasyFontTextMesh	Label_ItemCount;
	public tk2dTextMesh		Label_ItemName;
	public EasyFontTextMesh	Label_ItemDesciption;
	
	public PP_BT_Itm_swap		mPP_BT_Itm_swap;
	public PP_BT_Itm_wand		mPP_BT_Itm_wand;
	public PP_BT_Itm_hammer		mPP_BT_Itm_hammer;
	public Popup_NeedMoreJewels	mPopup_NeedMoreJewels;
	public PP_UI_Ruby			mPP_UI_Ruby;
	public PopUp_Ruby			mPopUp_Ruby;
	
	/// <summary>
	/// Stays 0 until a ShowPopup_ method sets it to 5, 6 or 7, and it must match an item iid; while
	/// it is 0, Click_Buy requests nothing and only logs the click.
	/// </summary>
	int itemType = 0;
	
	public Popup_BuyBooster()
	{
	}
	
	
	/// <summary>
	/// Portrait uses full scale and either landscape uses 0.8; any other orientation leaves the
	/// current scale unchanged.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		}		
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ShowPopup_MagicHammer()
	{
		itemType = 5;
		img_item.SetSprite("magic_hammer_l");
		Label_ItemCount.Text = "3";
		Label_ItemName.text = "Magic Hammer";
		Label_ItemDesciption.Text = "It can eliminate any pudding\nor anobstacle of your choice.";
		ShowPopup();
		                       
	}
	
	public void ShowPopup_MagicWand()
	{
		itemType = 6;
		img_item.SetSprite("magic_wand_l");
		Label_ItemCount.Text = "3";
		Label_ItemName.text = "Magic Wand";
		Label_ItemDesciption.Text = "The magic wand can pop all\nthe same colored puddings of\nyour choice.";
		ShowPopup();
        
	}
	
	public void ShowPopup_MagicClock()
	{
		itemType = 7;
		img_item.SetSprite("magic_clock_l");
		Label_ItemCount.Text = "3";
		Label_ItemName.text = "Magic Finger";
		Label_ItemDesciption.Text = "It can switch the positions of\ntwo objects of your choice.";
		ShowPopup();
	}
	
	private void ShowPopup()
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		mPP_UI_Ruby.ResetCount();
		
		// Starts the panel 900 units to the left so the tween slides it to the centre,
		// overshooting slightly with EaseOutBack.
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);
		HOTween.To(
			Main.transform, 
			StaticSet.PopUpOpenTime, 
			new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));

		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyBooster);
	}
	
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		// Moves the panel off to the right and hides it at once; nothing is tweened, so
		// CloseTweenComplete runs straight away.
		Main.transform.localPosition = new Vector3(900, 0, 0);
		CloseTweenComplete();
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyBooster);
	}
	
	private void CloseTweenComplete()
	{
		Switch.SetActive(false);
	}
		
	public void Click_Close()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ClosePopup();
	}

	public void Click_Buy()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		// Stops at the first item whose iid matches itemType; if none matches, no request is sent
		// and no popup is shown.
		foreach(PP_ITEM _PP_ITEM in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if(itemType == 7)
			{
				if(_PP_ITEM.iid.Equals("7"))
				{
					// Both price and balance are parsed as integers, and an equal amount is
					// enough: price 10 with jewel 10 sends the request, while price 10 with jewel
					// 8 opens the jewel popup.
					if(System.Convert.ToInt32(_PP_ITEM.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
					{
						Protocol_Exchange_Jewel.Request("magic_clock", "7", null);
					}
					else
					{
						ShowNeedJewelPopup();
					}
					break;
				}
			}
			else if(itemType == 6)
			{
				if(_PP_ITEM.iid.Equals("6"))
				{
					if(System.Convert.ToInt32(_PP_ITEM.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
					{
						Protocol_Exchange_Jewel.Request("magic_wand", "6", null);
					}
					else
					{
						ShowNeedJewelPopup();
					}
					break;
				}
			}
			else if(itemType == 5)
			{
				if(_PP_ITEM.iid.Equals("5"))
				{
					if(System.Convert.ToInt32(_PP_ITEM.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
					{
						Protocol_Exchange_Jewel.Request("magic_hammer", "5", null);
					}
					else
					{
						ShowNeedJewelPopup();
					}
					break;
				}
			}
		}

		// Logged on every press, whether the purchase went ahead or not.
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyBooster, DorteRiaAnalytics.EventButton_BuyItem);
	}
	
	public void ShowNeedJewelPopup()
	{
		mPopUp_Ruby.ShowPopUp();
	}
	
	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		PP_SoundManager.PlaySound_BuyItemInGame();
		
		// Overwrites the whole item list and jewel balance with the response's values.
		PP_GamePlayDatas.GAMEINFOs.ITEMINFO = xmlSOLITAIRE_Exchange_Jewel.ITEMINFO;
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
		
		mPP_BT_Itm_swap.CheckItemView();
		mPP_BT_Itm_wand.CheckItemView();
		mPP_BT_Itm_hammer.CheckItemView();
		
		if(mPP_UI_Ruby != null)
		{
			mPP_UI_Ruby.ResetCount();
		}
		
		// Only guest games are saved to the device here.
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}
		
		// Shared with the close button, so the popup closes after every successful response.
		ClosePopup();
	}
}
