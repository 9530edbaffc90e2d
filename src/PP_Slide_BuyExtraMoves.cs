/*
 * Slide-in popup that shows the level's clear-condition progress and a buy button during play.
 * ShowPopup refreshes the condition rows from mPP_GameClearManager, activates Switch, tweens Main
 * in from the left and logs the show. ClosePopup moves Main off to the right and deactivates
 * Switch at once, with no closing tween. Click_Buy hands the purchase to mPP_GameMoveManager
 * without closing, while Click_Close closes the popup. The object's scale follows the screen
 * orientation through BroadcastMessage_ChangeOrientation.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_Slide_BuyExtraMoves : MonoBehaviour
{
	/// <summary>
	/// Switch is activated on show and deactivated on close. Main is the panel that gets moved.
	/// </summary>
	public GameObject		Main, Switch;
	
	public PP_GameClearManager	mPP_GameClearManager;
	public PP_GameMoveManager	mPP_GameMoveManager;
	
	/// <summary>
	/// Score row, showing a check or X icon and a label set to "1" or "0".
	/// </summary>
	public GameObject 		Condition_1_icn_check, Condition_1_icn_X;
	public EasyFontTextMesh	Condition_1_Label_ConditionInfo_1_1;
	
	/// <summary>
	/// Target-count row, showing a check or X icon and labels for the current and required counts.
	/// </summary>
	public GameObject			Condition_2_icn_check, Condition_2_icn_X;
	public EasyFontTextMesh		Condition_2_Label_ConditionInfo_2_1, Condition_2_Label_ConditionInfo_2_2;
	
	/// <summary>
	/// At most one of these images is shown, chosen by which target condition is active.
	/// </summary>
	public GameObject 		Condition_2_Img_clearCondition_candy_2, Condition_2_Img_clearCondition_choco_2, Condition_2_Img_clearCondition_icecream_2;
	
	public GameObject Condition_2_img_checkbox2, Condition_2_Label_slash_2;
	

	/// OrientataionManager를 통해 ScreenOrientation변경 될 때 마다 Broadcast됨.
	public void BroadcastMessage_ChangeOrientation()
	{
		// Portrait uses full scale and either landscape orientation uses 0.8. Any other
		// orientation leaves the scale unchanged.
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	// 팝업을 보여준다 
	public void ShowPopup()
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		SetClearCondition();
		
		// Starts 900 units to the left so the EaseOutBack tween slides it to the origin with a
		// slight overshoot.
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);
		HOTween.To (this.Main.transform, StaticSet.PopUpOpenTime, 
					new TweenParms().Prop ("localPosition", new Vector3 (0, 0, 0)).Ease (EaseType.EaseOutBack));
		#region DataAnalytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_BuyExtraMoves);
		#endregion		
	}
	
	// 팝업을 닫는다 
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		// Closing has no tween: the panel jumps 900 units to the right and Switch is deactivated
		// immediately through CloseTweenComplete.
		Main.transform.localPosition = new Vector3(900, 0, 0);
		CloseTweenComplete();
		
		#region DataAnalytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_BuyExtraMoves);
		#endregion			
	}

	private void CloseTweenComplete()
	{
		Switch.SetActive(false);
	}
	// 팝업 버튼 관련  
	public void Click_Close()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ClosePopup();
	}
	
	public void Click_Buy()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		// The purchase itself is left to mPP_GameMoveManager, and this popup stays open.
		mPP_GameMoveManager.Click_5MovesItem();
		
		#region DataAnalytics
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_BuyExtraMoves, DorteRiaAnalytics.EventButton_BuyItem);
		#endregion		
	}
	
	// Clear 조건 셋팅 
	public void SetClearCondition()
	{
		// Row 1 is updated only when the score condition is on. Otherwise it keeps whatever was
		// set before.
		if(mPP_GameClearManager.ClearScoreSwitch == true)
		{
			if(mPP_GameClearManager.ClearScore <= mPP_GameClearManager.mGameScoreManager.CurrentScore)
			{
				Condition_1_icn_check.SetActive(true);
				Condition_1_icn_X.SetActive(false);
				Condition_1_Label_ConditionInfo_1_1.Text = "1";
			}
			else
			{
				Condition_1_icn_check.SetActive(false);
				Condition_1_icn_X.SetActive(true);
				Condition_1_Label_ConditionInfo_1_1.Text = "0";
			}
		}
		
		// Row 2 shows the first active condition in the order break, bring, quota. Break uses the
		// candy image, bring the icecream image and quota the choco image. The check appears once
		// the current count reaches the required one (12 of 10 shows the check, 9 of 10 the X),
		// and the labels read current then required.
		if(mPP_GameClearManager.ClearTargetBreak == true)
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(true);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
			
			if(mPP_GameClearManager.ClearTargetBreakCount <= mPP_GameClearManager.CurrentBreakTargetCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.Text = mPP_GameClearManager.CurrentBreakTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.Text = mPP_GameClearManager.ClearTargetBreakCount.ToString();
		}
		else if(mPP_GameClearManager.ClearTargetBring == true)
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(true);
			
			if(mPP_GameClearManager.ClearTargetBringCount <= mPP_GameClearManager.CurrentBringTargetCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.Text = mPP_GameClearManager.CurrentBringTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.Text = mPP_GameClearManager.ClearTargetBringCount.ToString();
		}
		else if(mPP_GameClearManager.ClearQuota == true)
		{
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(true);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
			
			if(mPP_GameClearManager.ClearQuotaCount <= mPP_GameClearManager.CurrentQuotaCount)
			{
				Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
			}
			else
			{
				Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
			}
			
			Condition_2_Label_ConditionInfo_2_1.Text = mPP_GameClearManager.CurrentQuotaCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.Text = mPP_GameClearManager.ClearQuotaCount.ToString();			
		}
		else
		{
			// With no target condition, every row 2 element is hidden, including the label
			// objects, checkbox and slash. The three branches above do not call SetActive on these
			// four objects.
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
}
