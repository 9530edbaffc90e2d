/*
 * Shows the buy-lives popup, where the player spends jewels on one of three heart packs, asks
 * friends for lives or watches a rewarded ad. ShowPopUp slides the panel in with a tween and
 * refreshes the ad buttons through SetAds. A ClickItem_N button calls BuyItem_N, which checks the
 * price against the jewel balance and either sends an exchange request or opens the ruby shop. The
 * field addHeartType carries the chosen pack from BuyItem_N to Response_Protocol_Exchange_Jewel
 * and TweenMove, so the response must arrive before another pack is bought. The response adds
 * hearts, stores the server's coin and jewel totals and plays a fly-to-heart animation.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class PopUp_Heart : MonoBehaviour
{
	public PP_Popup_AskLives mPP_Popup_AskLives;

	public GameObject Switch;

	public GameObject Main;

	public HeartManager mHeartManager;

	public PP_UI_Ruby mUI_Ruby;

	public GameObject LifeShop001;

	public GameObject LifeShop002;

	public GameObject LifeShop003;

	public GameObject Img_heart;

	public Popup_NeedMoreJewels mPopup_NeedMoreJewels;

	public Popup_NeedMoreLives mPopup_NeedMoreLives;

	public PopUp_Ruby mPopUp_Ruby;

	/// <summary>
	/// Pack chosen by the last successful price check: 1, 2 or 3. Any other value makes the
	/// response add no hearts and play no animation.
	/// </summary>
	public int addHeartType;

	/// <summary>
	/// Set while the open slide is running and cleared by TweenComp; ShowPopUp and ClosePopUp do
	/// nothing while it is set, so repeated taps cannot restart the slide.
	/// </summary>
	private bool isTween;

	public GameObject AskFriendButton;

	public GameObject AskFriendButtonGuest;

	public GameObject BT_message;

	public GameObject BT_Ad;

	public GameObject BT_Ad_Disable;

	public EasyFontTextMesh Label_AdNum;

	/// <summary>
	/// The heart check runs last, so it overrides the daily-count branch: with hearts left, the ad
	/// button stays disabled even if ad views remain.
	/// </summary>
	public void SetAds()
	{

		// CheckDailyCountForAds is called twice here, and either call may rewrite PlayerPrefs when
		// the UTC day changes.
		if (CheckDailyCountForAds() > 0)
		{
			this.BT_message.SetActive(true);
			this.BT_Ad.SetActive(true);
			this.BT_Ad_Disable.SetActive(false);
			this.Label_AdNum.Text = CheckDailyCountForAds().ToString();
		}
		else
		{
			this.BT_message.SetActive(true);
			this.BT_Ad.SetActive(false);
			this.BT_Ad_Disable.SetActive(true);
		}

		if (GameObject.Find("HeartManager").GetComponent<HeartManager>().GetCurrentHeartCount() > 0)
		{
			this.BT_message.SetActive(true);
			this.BT_Ad.SetActive(false);
			this.BT_Ad_Disable.SetActive(true);
		}
	}

	public void ShowAds()
	{
		GameObject.Find("CAAdmobMediation").GetComponent<CAAdmobMediation>().ShowRewardBasedVideo();
	}

	/// <summary>
	/// Returns the ads left for today, which starts at 5. Example: stored day 14, today 14, so it
	/// returns the stored count. Stored day 14, today 15, so it writes day 15 and count 5, then
	/// returns 5. It compares only the UTC day of the month.
	/// </summary>
	private int CheckDailyCountForAds()
	{
		int result = 5;
		int num = PlayerPrefs.GetInt("HeartAds_DayCheck", -1);
		if (num == DateTime.UtcNow.Day)
		{
			result = PlayerPrefs.GetInt("HeartAds_Count", 5);
		}
		else
		{
			PlayerPrefs.SetInt("HeartAds_DayCheck", DateTime.UtcNow.Day);
			PlayerPrefs.SetInt("HeartAds_Count", 5);
		}
		return result;
	}

	/// <summary>
	/// Scales the popup to 0.8 in either landscape orientation and to full size in portrait. Other
	/// orientations keep the current scale.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			base.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	public void ClickAskFriends()
	{
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			PP_SoundManager.PlaySound_ButtonClick();
			// If the Facebook manager shows a permission popup, the ask-lives popup is not opened.
			if (GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup())
			{
				return;
			}
			mPP_Popup_AskLives.ShowPopup();
		}
		else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
			{
				Singleton<PP_WorldMap>.Instance.PopupLoginFacebookScript.ShowPopup(delegate
				{
					GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
				});
			}
			else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
			{
				PP_GamePlay.Instance().PopupLoginFacebookScript.ShowPopup(delegate
				{
					GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
				});
			}
			// Guests only get a login prompt; the analytics below run only for states other than
			// Facebook and Guest.
			return;
		}
		if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyLives, DorteRiaAnalytics.EventButton_AskFriends);
		}
		else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyLives, DorteRiaAnalytics.EventButton_AskFriends);
		}
	}

	public void ShowPopUp()
	{
		if (isTween)
		{
			return;
		}
		if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(base.gameObject.name);
		// The panel starts 900 units to the left and eases to the centre. TweenComp clears isTween
		// when the tween ends.
		Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
		Switch.SetActive(true);
		isTween = true;
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack)
			.OnComplete((TweenDelegate.TweenCallback)TweenComp));
		PP_GamePlay.RefreshAllSceneText(base.gameObject);
		SetAds();
	}

	public void TweenComp()
	{
		isTween = false;
	}

	public void ClosePopUp()
	{
		MonoBehaviour.print("ClosePopUp() / " + isTween);
		if (isTween)
		{
			return;
		}
		if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyLives);
		}
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.RemoveTouch(base.gameObject.name);
		// Closing does not animate. The panel is moved off to the right and hidden at once through
		// CloseTweenComplete, which also clears isTween.
		Main.transform.localPosition = new Vector3(0f, 0f, 0f);
		isTween = true;
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		CloseTweenComplete();
	}

	private void CloseTweenComplete()
	{
		isTween = false;
		Switch.SetActive(false);
	}

	public void BuyItem_1()
	{
		// Finds the price entry whose lid is "1". Example: price "10" and jewel "8" gives 10 <= 8,
		// which is false, so the ruby shop opens. If no entry has that lid, nothing happens.
		PP_LIFEPRICE[] lIFEPRICEs = PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs;
		for (int i = 0; i < lIFEPRICEs.Length; i++)
		{
			PP_LIFEPRICE pP_LIFEPRICE = lIFEPRICEs[i];
			if (pP_LIFEPRICE.lid.Equals("1"))
			{
				// Both values are strings converted with Convert.ToInt32. A non-numeric string
				// throws FormatException, and a null string counts as 0.
				if (Convert.ToInt32(pP_LIFEPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 1;
					// addHeartType is set before the request because the response reads it to
					// decide which pack to grant.
					Protocol_Exchange_Jewel.Request("life", "1", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				break;
			}
		}
	}

	public void BuyItem_2()
	{
		PP_LIFEPRICE[] lIFEPRICEs = PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs;
		for (int i = 0; i < lIFEPRICEs.Length; i++)
		{
			PP_LIFEPRICE pP_LIFEPRICE = lIFEPRICEs[i];
			if (pP_LIFEPRICE.lid.Equals("2"))
			{
				if (Convert.ToInt32(pP_LIFEPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 2;
					Protocol_Exchange_Jewel.Request("life", "2", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				break;
			}
		}
	}

	public void BuyItem_3()
	{
		PP_LIFEPRICE[] lIFEPRICEs = PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs;
		for (int i = 0; i < lIFEPRICEs.Length; i++)
		{
			PP_LIFEPRICE pP_LIFEPRICE = lIFEPRICEs[i];
			if (pP_LIFEPRICE.lid.Equals("3"))
			{
				if (Convert.ToInt32(pP_LIFEPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					addHeartType = 3;
					Protocol_Exchange_Jewel.Request("life", "3", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				break;
			}
		}
	}

	private void ShowNeedJewelPopup()
	{
		mPopUp_Ruby.ShowPopUp();
	}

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

	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		// Picks the HeartManager add method that matches the pack chosen in BuyItem_N. The coin
		// and jewel totals are then replaced with the server's values, not adjusted locally.
		switch (addHeartType)
		{
		case 1:
			mHeartManager.AddHeart_5();
			break;
		case 2:
			mHeartManager.AddHeart_10();
			break;
		case 3:
			mHeartManager.AddHeart_20();
			break;
		}
		mHeartManager.ViewHeartCount();
		PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Exchange_Jewel.coin;
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
		if (mPopup_NeedMoreLives.isShowPopUp)
		{
			mPopup_NeedMoreLives.ClosePopup();
		}
		// The fly animation plays only when a ruby counter is assigned, because TweenMove is
		// called only inside this check.
		if (mUI_Ruby != null)
		{
			mUI_Ruby.ResetCount();
			TweenMove();
		}
		// Guest progress is saved on the device after each purchase.
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}
	}

	public void TweenMove()
	{
		if (addHeartType == 1)
		{
			// A copy of the pack icon is parented to the original and placed at local z -1, so it
			// starts on the icon and in front of it. It then flies in world space to the heart
			// image's x and y, with z lowered by 20.
			GameObject gameObject = UnityEngine.Object.Instantiate(LifeShop001) as GameObject;
			gameObject.transform.parent = LifeShop001.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
			HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_heart.transform.position.x, Img_heart.transform.position.y, gameObject.transform.position.z - 20f)).Ease(EaseType.EaseInQuad)
				.OnComplete((TweenDelegate.TweenCallbackWParms)TweenMove_Complete, gameObject));
		}
		else if (addHeartType == 2)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(LifeShop002) as GameObject;
			gameObject2.transform.parent = LifeShop002.transform;
			gameObject2.transform.localPosition = new Vector3(0f, 0f, -1f);
			HOTween.To(gameObject2.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_heart.transform.position.x, Img_heart.transform.position.y, gameObject2.transform.position.z - 20f)).Ease(EaseType.EaseInQuad)
				.OnComplete((TweenDelegate.TweenCallbackWParms)TweenMove_Complete, gameObject2));
		}
		else if (addHeartType == 3)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(LifeShop003) as GameObject;
			gameObject3.transform.parent = LifeShop003.transform;
			gameObject3.transform.localPosition = new Vector3(0f, 0f, -1f);
			HOTween.To(gameObject3.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_heart.transform.position.x, Img_heart.transform.position.y, gameObject3.transform.position.z - 20f)).Ease(EaseType.EaseInQuad)
				.OnComplete((TweenDelegate.TweenCallbackWParms)TweenMove_Complete, gameObject3));
		}
	}

	/// <summary>
	/// Second stage of the animation: the copy scales to 2 and fades its tk2dSprite alpha to 0 over
	/// 0.5 s. Only the scale tween's completion destroys the copy.
	/// </summary>
	private void TweenMove_Complete(TweenEvent tweenEvent)
	{
		PP_SoundManager.PlaySound_GetHeart();
		GameObject gameObject = tweenEvent.parms[0] as GameObject;
		HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f)).Ease(EaseType.EaseOutBack)
			.OnComplete((TweenDelegate.TweenCallbackWParms)TweenScale_Complete, gameObject));
		HOTween.To(gameObject.GetComponent<tk2dSprite>(), 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutBack));
	}

	/// <summary>
	/// Destroys the clone passed through the tween parameters, which ends the animation chain.
	/// </summary>
	private void TweenScale_Complete(TweenEvent tweenEvent)
	{
		UnityEngine.Object.Destroy((tweenEvent.parms[0] as GameObject));
	}
}
