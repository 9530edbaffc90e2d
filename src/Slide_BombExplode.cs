/*
 * Shows a sliding panel with several ways to go on from the current play: buying with jewels,
 * using the hammer or wand items, or ending the stage as a failure. ShowPopup resets the ruby
 * counter, refreshes the item widgets and, in the overload without a callback, the clear-condition
 * rows. It then stores the callback and tweens Main in from x=900. Every exit sets closeType
 * before calling ClosePopup, which moves Main to x=-900, calls CloseTweenComplete at once and logs
 * the close. CloseTweenComplete hides Switch, runs the stored callback, then acts on closeType.
 */
using UnityEngine;
using System;
using Holoville;
using Holoville.HOTween;

public class Slide_BombExplode : MonoBehaviour {
	
	public delegate void PP_CallBackDelegate();
	/// <summary>
	/// Invoked once from CloseTweenComplete on every close type. It is set to null when the panel
	/// is opened through the overload without a callback.
	/// </summary>
	public PP_CallBackDelegate mPP_CallBackDelegate;
	public Popup_NeedMoreJewels mPopup_NeedMoreJewels;
	public PP_GameMoveManager mPP_GameMoveManager;
	
	// Main
	public GameObject Main;
	public GameObject Switch;

	// Cleaer Condition
	public PP_GameClearManager mPP_GameClearManager;

	// Item View
	// 망치
	public GameObject Boost01;
	public GameObject BoostLock01;
	public GameObject BoostCounter01;
	public EasyFontTextMesh BoostCounter01_Label;
	public GameObject BoostPlus01;
	public BoxCollider Boost01_Collider;
	// 마법봉
	public GameObject Boost02;
	public GameObject BoostLock02;
	public GameObject BoostCounter02;
	public EasyFontTextMesh BoostCounter02_Label;
	public GameObject BoostPlus02;
	public BoxCollider Boost02_Collider;
	// 5턴 추가
	public GameObject Boost03;
	public GameObject BoostLock03;
	public GameObject BoostCounter03;
	public EasyFontTextMesh BoostCounter03_Label;
	public GameObject BoostPlus03;
	public PP_BT_Itm_hammer mPP_BT_Itm_hammer;
	public PP_BT_Itm_wand mPP_BT_Itm_wand;

	// 스테이지 조건
	public GameObject Condition_1;
	public GameObject Condition_1_icn_check;
	public GameObject Condition_1_icn_X;
	public tk2dTextMesh Condition_1_Label_ConditionInfo_1_1;
	
	public GameObject Condition_2_icn_check;
	public GameObject Condition_2_icn_X;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_1;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_2;
	public GameObject Condition_2_Img_clearCondition_candy_2;
	public GameObject Condition_2_Img_clearCondition_choco_2;
	public GameObject Condition_2_Img_clearCondition_icecream_2;
	public GameObject Condition_2_img_checkbox2;
	public GameObject Condition_2_Label_slash_2;
	
	// 보유 루비
	public PP_UI_Ruby mPP_UI_Ruby;

	// TimePuddingManager
	public TimePuddingManager mTimePuddingManager;
	public PopUp_Ruby mPopUp_Ruby;
	
	/// <summary>
	/// 0 is set on each show. 1 comes from Close_ForGameOver, 2 from
	/// Response_Protocol_Exchange_Jewel, 3 from the hammer and 4 from the wand. CloseTweenComplete
	/// adds extra handling only for 1 and 2.
	/// </summary>
	private int closeType = 0;

	/// <summary>
	/// Portrait gives scale 1 and LandscapeLeft or LandscapeRight give 0.8. Any other orientation
	/// leaves the current scale unchanged.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft 
		        || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);	
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Unlike the overload without a callback, this one does not call SetClearCondition, so the
	/// condition rows keep whatever they showed last.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		PP_SoundManager.PlaySound_MissionContinue();
		mPP_UI_Ruby.ResetCount();
		
		SetItemView();

		closeType = 0;
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		// The start x is reset on every show because ClosePopup leaves Main at x=-900; the tween
		// then slides it to the origin.
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		Switch.SetActive(true);
		
		// Main
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime,  new TweenParms().Prop("localPosition",  new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack));

		// Analytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay,
			DorteRiaAnalytics.EventSlide_BombExplode);
	}
	
	public void ShowPopup()
	{
		PP_SoundManager.PlaySound_MissionContinue ();
		mPP_UI_Ruby.ResetCount();
		
		SetClearCondition();
		
		SetItemView();
		
		closeType = 0;
		mPP_CallBackDelegate = null;
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		Switch.SetActive(true);
		
		// Main
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime,  new TweenParms().Prop("localPosition",  new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack));

		// Analytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay,
			DorteRiaAnalytics.EventSlide_BombExplode);
	}
	
	public void SetClearCondition()
	{
		// Only the final else branch below moves Condition_1 to x 136.38. Without this reset, a
		// stage that has a second condition would show it still shifted from an earlier call.
		Condition_1.transform.localPosition = new Vector3(0f, Condition_1.transform.localPosition.y, Condition_1.transform.localPosition.z);
		
		Condition_2_Label_ConditionInfo_2_1.gameObject.SetActive(true);
		Condition_2_Label_ConditionInfo_2_2.gameObject.SetActive(true);
		Condition_2_img_checkbox2.SetActive(true);
		Condition_2_Label_slash_2.SetActive(true);
		
		// When ClearScoreSwitch is false, the row-1 icons and label are not touched and keep their
		// previous state.
		if (mPP_GameClearManager.ClearScoreSwitch)
		{
			// The target counts as met on equality. For example, ClearScore 1000 with CurrentScore
			// 1000 shows the check and label "1".
			if (mPP_GameClearManager.ClearScore <= mPP_GameClearManager.mGameScoreManager.CurrentScore)
			{
				Condition_1_icn_check.SetActive(true);
				Condition_1_icn_X.SetActive(false);

				Condition_1_Label_ConditionInfo_1_1.text = "1";
			}
			else
			{
				Condition_1_icn_check.SetActive(false);
				Condition_1_icn_X.SetActive(true);

				Condition_1_Label_ConditionInfo_1_1.text = "0";
			}
		}
		
		// The flags are tested in the order break, bring, quota, and the first true one wins, so
		// only one kind of target is shown. Break shows the candy image, bring the icecream image
		// and quota the choco image.
		if (mPP_GameClearManager.ClearTargetBreak)
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(true);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
			
			// For example, 3 broken out of a goal of 5 shows the X, with labels "3" and "5".
			if ( mPP_GameClearManager.ClearTargetBreakCount <= mPP_GameClearManager.CurrentBreakTargetCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentBreakTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearTargetBreakCount.ToString();
		}
		else if ( mPP_GameClearManager.ClearTargetBring )
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(true);
			
			if ( mPP_GameClearManager.ClearTargetBringCount <= mPP_GameClearManager.CurrentBringTargetCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentBringTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearTargetBringCount.ToString();
		}
		else if ( mPP_GameClearManager.ClearQuota )
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(true);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
			
			if ( mPP_GameClearManager.ClearQuotaCount <= mPP_GameClearManager.CurrentQuotaCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentQuotaCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearQuotaCount.ToString();
		}
		else
		{
			// With no second condition, every row-2 widget is hidden and Condition_1 is shifted
			// right.
			Condition_1.transform.localPosition = new Vector3(136.38f, Condition_1.transform.localPosition.y, Condition_1.transform.localPosition.z);
			
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
			Condition_2_icn_check.SetActive(false);
			Condition_2_icn_X.SetActive(false);
			
			Condition_2_Label_ConditionInfo_2_1.gameObject.SetActive(false);
			Condition_2_Label_ConditionInfo_2_2.gameObject.SetActive(false);
			Condition_2_img_checkbox2.SetActive(false);
			Condition_2_Label_slash_2.SetActive(false);
		}
	}
	
	
	
	public void SetItemView()
	{
		mPP_UI_Ruby.ResetCount();
		
		// Each iid test is independent, and items with other ids are ignored. If an id is absent
		// from the list, its widgets keep their earlier state.
		foreach (PP_ITEM o in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if (o.iid.Equals("5"))
			{
				// Both values are parsed as integers and equality unlocks. For example,
				// unlock_level 10 with game_level 12 is unlocked; with game_level 9 it is locked.
				if (Convert.ToInt32(o.unlock_level)<=Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
				{
					// A positive count shows the counter with the raw leftCount string. Zero or
					// below shows the plus widget instead.
					if ( Convert.ToInt32(o.leftCount)>0 )
					{
						BoostCounter01.SetActive(true);
						BoostCounter01_Label.Text = o.leftCount;
						BoostPlus01.SetActive(false);
					}
					else
					{
						BoostCounter01.SetActive(false);
						BoostPlus01.SetActive(true);
					}
					BoostLock01.SetActive(false);
					// The collider is enabled only while the tool is unlocked, so a locked tool
					// takes no taps.
					Boost01_Collider.enabled = true;
				}
				else
				{
					Boost01_Collider.enabled = false;
					BoostCounter01.SetActive(false);
					BoostPlus01.SetActive(false);
					BoostLock01.SetActive(true);
				}
			}
			
			if (o.iid.Equals("6"))
			{
				if (Convert.ToInt32(o.unlock_level)<=Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
				{
					if ( Convert.ToInt32(o.leftCount)>0 )
					{
						BoostCounter02.SetActive(true);
						BoostCounter02_Label.Text = o.leftCount;
						BoostPlus02.SetActive(false);
					}
					else
					{
						BoostCounter02.SetActive(false);
						BoostPlus02.SetActive(true);
					}
					BoostLock02.SetActive(false);
					Boost02_Collider.enabled = true;
				}
				else
				{
					Boost02_Collider.enabled = false;
					BoostCounter02.SetActive(false);
					BoostPlus02.SetActive(false);
					BoostLock02.SetActive(true);
				}
			}
			
			// The "7" item has no collider field, so locking it only toggles visuals.
			if (o.iid.Equals("7"))
			{
				// Unlike the two tools above, it has no collider to switch.
				if (Convert.ToInt32(o.unlock_level)<=Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
				{
					if ( Convert.ToInt32(o.leftCount)>0 )
					{
						BoostCounter03.SetActive(true);
						BoostCounter03_Label.Text = o.leftCount;
						BoostPlus03.SetActive(false);
					}
					else
					{
						BoostCounter03.SetActive(false);
						BoostPlus03.SetActive(true);
					}
					
					BoostLock03.SetActive(false);
				}
				else
				{
					BoostCounter03.SetActive(false);
					BoostPlus03.SetActive(false);
					BoostLock03.SetActive(true);
				}
			}
		}
	}
	
	private void ClosePopup()
	{
		// Main is placed off screen and the close is completed at once, without a tween.
		Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
		
		CloseTweenComplete();
		
		// Analytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(
			DorteRiaAnalytics.EventScene_GamePlay,
			DorteRiaAnalytics.EventSlide_BombExplode);
	}

	// 클릭 +5Times
	public void Click_Plus5Times()
	{
		// Only the first item with iid "14" is used, then the loop breaks. If no such item exists,
		// nothing happens.
		foreach (PP_ITEM o in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if (o.iid.Equals("14"))
			{
				// Equal amounts are enough. For example, price 9 with jewel 9 sends the request;
				// jewel 8 opens the ruby popup.
				if (Convert.ToInt32(o.price)<=Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					Protocol_Exchange_Jewel.Request("+5times", "14", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}
				
				break;
			}
		}
	}
	
	// 클릭 +5Moves
	public void Click_Plus5Moves()
	{
		foreach (PP_ITEM o in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if (o.iid.Equals("15"))
			{
				if (Convert.ToInt32(o.price)<=Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					// The click is logged whether the request was sent or the ruby popup was
					// shown.
					Protocol_Exchange_Jewel.Request("+5movesNoMoreMoves", "15", null);
				}
				else
				{
					ShowNeedJewelPopup();
				}

				// Analytics
				DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(
					DorteRiaAnalytics.EventScene_GamePlay,
					DorteRiaAnalytics.EventSlide_BombExplode,
					DorteRiaAnalytics.EventButton_BuyExtraMoves);
				
				break;
			}
		}
	}
	
	public void ShowNeedJewelPopup()
	{
		mPopUp_Ruby.ShowPopUp();
	}

	/// <summary>
	/// Stores the returned jewel balance, saving device data only in the Guest state. It adds 5 to
	/// TimePudding_Current_ScoreCount and refreshes its text. It closes with closeType 2, so
	/// CloseTweenComplete clears the "GameOver" touch block and the fail flag.
	/// </summary>
	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		// 시간 +5 초 추가 하는 부분
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}
		
		PP_GamePlayDatas.TimePudding_Current_ScoreCount += 5;
		mTimePuddingManager.SetTextCounts();
		
		closeType = 2;
		
		ClosePopup();
	}

	// 클릭 망치
	public void Click_Hammer()
	{
		// Only a true result from the item's click removes the touch block, clears the fail flag
		// and closes with type 3. The click is logged either way.
		if ( mPP_BT_Itm_hammer.Click_Item_ForBombExplode() )
		{
			PP_PuddingTouchManager.RemoveTouch("GameOver");
			mPP_GameClearManager.isAlreadyFail = false;

			closeType = 3;
			
			ClosePopup();
		}

		// Analytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(
			DorteRiaAnalytics.EventScene_GamePlay,
			DorteRiaAnalytics.EventSlide_BombExplode,
			DorteRiaAnalytics.EventButton_UseHammer);
	}

	// 클릭 마법봉
	public void Click_Wand()
	{
		// Same flow as Click_Hammer with the wand item and closeType 4.
		if ( mPP_BT_Itm_wand.Click_Item_ForBombExplode() )
		{
			PP_PuddingTouchManager.RemoveTouch("GameOver");
			mPP_GameClearManager.isAlreadyFail = false;

			closeType = 4;
			
			ClosePopup();
		}

		// Analytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(
			DorteRiaAnalytics.EventScene_GamePlay,
			DorteRiaAnalytics.EventSlide_BombExplode,
			DorteRiaAnalytics.EventButton_UseWand);
	}
	
	/// <summary>
	/// Raises CurrentMoves by exactly one and redraws the move display, with no upper bound
	/// checked.
	/// </summary>
	public void Add1Moves()
	{
		mPP_GameMoveManager.CurrentMoves = mPP_GameMoveManager.CurrentMoves + 1;
		mPP_GameMoveManager.SetMoveCurrentView();
	}
	
	
	/// <summary>
	/// Type 1 makes CloseTweenComplete report the stage as failed and leave for the world map.
	/// </summary>
	public void Close_ForGameOver()
	{
		closeType = 1;
		
		ClosePopup();
	}


	private void CloseTweenComplete()
	{
		// Switch is hidden before the callback runs, and the callback runs before the closeType
		// branch for every type.
		Switch.SetActive(false);
		
		if (mPP_CallBackDelegate!=null)
		{
			mPP_CallBackDelegate();
		}
		
		if (closeType==1)
		{
			// Sets Is_Success_GamePlay to -3 and sends the end request with the stage number,
			// "fail", the current score and the session key. It then locates PP_SceneManager by
			// object name to load WorldMap.
			PP_GamePlayDatas.Is_Success_GamePlay 		= -3;															
			PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(),"fail",mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(),PP_GamePlayDatas.Session_Key);
			
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
		}
		else if (closeType==2)
		{
			// The jewel path repeats here what the hammer and wand handlers do themselves before
			// closing.
			PP_PuddingTouchManager.RemoveTouch("GameOver");
			mPP_GameClearManager.isAlreadyFail = false;
		}
	}
}
