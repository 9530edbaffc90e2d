/*
 * Runs the coin shop popup, where jewels are traded for one of three coin packs. ShowPopUp slides
 * the panel in and blocks map touches. ClickItem_n looks up pack n's price; if the jewels cover
 * it, it stores the pack in coinType and in Protocol_Exchange_Jewel and sends the request, and
 * otherwise it opens the ruby popup. Response_Protocol_Exchange_Jewel takes the server totals and
 * refreshes both counters. It then uses coinType to pick which pack icon to copy and fly to the
 * coin counter, where the copy grows, fades and is destroyed.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class PopUp_Coin : MonoBehaviour
{
	public PP_Popup_AskLives mPP_Popup_AskLives;

	public GameObject Switch;

	public GameObject Main;

	public PP_UI_Coin mUI_Coin;

	public PP_UI_Ruby mUI_Ruby;

	public GameObject CoinShop001;

	public GameObject CoinShop002;

	public GameObject CoinShop003;

	public GameObject Img_coin;

	public Popup_NeedMoreJewels mPopup_NeedMoreJewels;

	public PopUp_Ruby mPopUp_Ruby;

	/// <summary>
	/// True while the open slide runs. ShowPopUp and ClosePopUp ignore calls until TweenComp clears
	/// it.
	/// </summary>
	private bool isTween;

	/// <summary>
	/// Pack chosen by the last buy, from 1 to 3. TweenMove reads it when the response arrives, so
	/// it is set before the request is sent.
	/// </summary>
	private int mCoinType = 1;

	public int coinType
	{
		get
		{
			return mCoinType;
		}
		set
		{
			mCoinType = value;
		}
	}

	public void ShowPopUp()
	{
		if (!isTween)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyCoins);
			PP_SoundManager.PlaySound_ButtonClick();
			PP_SoundManager.PlaySound_PopUpOpenClose();
			PP_ChapterMover.AddTouch(base.gameObject.name);
			// Starts 900 units to the left and eases to the centre with an overshoot.
			Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
			Switch.SetActive(true);
			isTween = true;
			HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
			PP_GamePlay.RefreshAllSceneText(base.gameObject);
		}
	}

	public void TweenComp()
	{
		isTween = false;
	}

	/// <summary>
	/// Closes at once with no tween: the panel is moved to the right and hidden in the same call,
	/// and the touch block from ShowPopUp is lifted.
	/// </summary>
	public void ClosePopUp()
	{
		if (!isTween)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyCoins);
			PP_SoundManager.PlaySound_ButtonClick();
			PP_SoundManager.PlaySound_PopUpOpenClose();
			PP_ChapterMover.RemoveTouch(base.gameObject.name);
			Main.transform.localPosition = new Vector3(0f, 0f, 0f);
			isTween = true;
			Main.transform.localPosition = new Vector3(900f, 0f, 0f);
			CloseTweenComplete();
		}
	}

	private void CloseTweenComplete()
	{
		isTween = false;
		Switch.SetActive(false);
	}

	public void  BuyItem_1()
	{
		// If no price entry has lid "1", nothing happens. Convert.ToInt32 throws if the price or
		// the jewel count is not numeric. Example: a price of 10 with 10 jewels buys, since equal
		// counts pass.
		foreach (PP_COINPRICE pP_COINPRICE in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
		{
			if (pP_COINPRICE.lid.Equals("1"))
			{
				if (Convert.ToInt32(pP_COINPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					coinType = 1;
					Protocol_Exchange_Jewel.coinType = coinType;
					Protocol_Exchange_Jewel.Request("coin", "1", null);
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
		foreach (PP_COINPRICE pP_COINPRICE in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
		{
			if (pP_COINPRICE.lid.Equals("2"))
			{
				if (Convert.ToInt32(pP_COINPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					coinType = 2;
					Protocol_Exchange_Jewel.coinType = coinType;
					Protocol_Exchange_Jewel.Request("coin", "2", null);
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
		foreach (PP_COINPRICE pP_COINPRICE in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
		{
			if (pP_COINPRICE.lid.Equals("3"))
			{
				if (Convert.ToInt32(pP_COINPRICE.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					coinType = 3;
					Protocol_Exchange_Jewel.coinType = coinType;
					Protocol_Exchange_Jewel.Request("coin", "3", null);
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

	/// <summary>
	/// Server totals replace the local coin and jewel strings, and for a guest they are also saved
	/// to the device.
	/// </summary>
	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Exchange_Jewel.coin;
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
		mUI_Coin.ResetCount();
		mUI_Ruby.ResetCount();
		TweenMove();
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}
	}

	public void TweenMove()
	{
		if (coinType == 1)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(CoinShop001) as GameObject;
			gameObject.transform.parent = CoinShop001.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
			// The copy sits just in front of its pack icon (z -1) and moves in 0.5 s to the coin
			// image's x and y, at 20 less than its starting z. The copy is handed on to the
			// completion callback.
			HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, gameObject.transform.position.z - 20f)).Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, gameObject));
			return;
		}
		if (coinType == 2)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(CoinShop002) as GameObject;
			gameObject2.transform.parent = CoinShop002.transform;
			gameObject2.transform.localPosition = new Vector3(0f, 0f, -1f);
			HOTween.To(gameObject2.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, gameObject2.transform.position.z - 20f)).Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, gameObject2));
			return;
		}
		// A coinType outside 1 to 3 plays no animation.
		if (coinType == 3)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(CoinShop003) as GameObject;
			gameObject3.transform.parent = CoinShop003.transform;
			gameObject3.transform.localPosition = new Vector3(0f, 0f, -1f);
			HOTween.To(gameObject3.transform, 0.5f, new TweenParms().Prop("position", new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, gameObject3.transform.position.z - 20f)).Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, gameObject3));
		}
	}

	private void TweenMove_Complete(TweenEvent tweenEvent)
	{
		PP_SoundManager.PlaySound_GetCoin();
		// parms holds the object passed to OnComplete, here the flying copy.
		GameObject gameObject = ((object[])tweenEvent.parms)[0] as GameObject;
		// Grows to double size while its sprite fades to clear, both over 0.5 s. The end of the
		// scale tween destroys the copy.
		HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f)).Ease(EaseType.EaseOutBack).OnComplete(TweenScale_Complete, gameObject));
		HOTween.To(gameObject.GetComponent<tk2dSprite>(), 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutBack));
	}

	private void TweenScale_Complete(TweenEvent tweenEvent)
	{
		UnityEngine.Object.Destroy(((object[])tweenEvent.parms)[0] as GameObject);
	}
}
