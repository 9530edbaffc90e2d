/*
 * Shows the level-goals slide. ShowPopup fills the rows, parks Main at x = 900, activates Switch
 * and logs to the analytics singleton, but it moves nothing. ShowPopup_Tween must follow to play
 * the sound and slide Main to x = 0. ClosePopup snaps Main to x = -900 and hides Switch, with no
 * tween and no callback.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_Slide_Goals : MonoBehaviour {
	
	public GameObject Main; 
	public GameObject Switch; 
	            
	#region Condition_1
	public GameObject Condition_1; 
	public GameObject Condition_2; 
	
	public EasyFontTextMesh Label_ConditionInfo_1_2;
	#endregion
	
	#region Condition_2
	public GameObject Img_clearCondition_candy_2;
	public GameObject Img_clearCondition_choco_2;
	public GameObject Img_clearCondition_ice_2;
	public tk2dTextMesh Label_ConditionInfo_2_1;
	public EasyFontTextMesh Label_ConditionInfo_2_2;
	#endregion	

	public PP_GameClearManager mPP_GameClearManager;
		
	/// <summary>
	/// Portrait gives scale 1 and either landscape gives 0.8; other orientations keep the current
	/// scale.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
		|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	#region Show_Popup
	public void ShowPopup()
	{
		SetGoalsView();
		
		Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
		Switch.SetActive(true);			
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_Goals);
	}


	void SetGoalsView()
	{ 
		// Row 1's position and row 2's visibility are restored on each call, because the no-target
		// branch below moves row 1 and hides row 2.
		Condition_1.transform.localPosition = 
			new Vector3(49.14349f, -72.9491f, -1);
		Condition_2.SetActive(true);
		
		// With ClearScore 3000 this label reads "SCORE 3000 POINTS!".
		Label_ConditionInfo_1_2.Text = 
		"SCORE " + mPP_GameClearManager.ClearScore + " POINTS!";
        
        // 캔디만
        if(mPP_GameClearManager.ClearTargetBreak)
        {
            // The first true flag wins, in the order break, bring, quota; any later true flag is
            // ignored.
            Img_clearCondition_candy_2.SetActive(true);
			Img_clearCondition_choco_2.SetActive(false);
			Img_clearCondition_ice_2.SetActive(false);             
			
			// The required count is passed through PP_Utils.AddZero_00 and then given the "X "
			// prefix.
			Label_ConditionInfo_2_1.text = 
				"X " + PP_Utils.AddZero_00(mPP_GameClearManager.ClearTargetBreakCount.ToString());										
        	
        	Label_ConditionInfo_2_2.Text = 
        		"COLLECT ALL CANDIES!";
        }
        // 아이스크림만
        else if(mPP_GameClearManager.ClearTargetBring)
        {
            Img_clearCondition_candy_2.SetActive(false);
			Img_clearCondition_choco_2.SetActive(false);
			Img_clearCondition_ice_2.SetActive(true);                        
			
			Label_ConditionInfo_2_1.text = 
				"X " + PP_Utils.AddZero_00(mPP_GameClearManager.ClearTargetBringCount.ToString());										
        	
        	Label_ConditionInfo_2_2.Text = 
        		"BRING DOWN ICE CREAMS!";
        }
        // 초코만
        else if(mPP_GameClearManager.ClearQuota)
        {
            Img_clearCondition_candy_2.SetActive(false);
			Img_clearCondition_choco_2.SetActive(true);
			Img_clearCondition_ice_2.SetActive(false);                        
			
			Label_ConditionInfo_2_1.text = 
				"X " + PP_Utils.AddZero_00(mPP_GameClearManager.ClearQuotaCount.ToString());										
        	
        	Label_ConditionInfo_2_2.Text = 
        		"COLLECT ALL THE CHOCOLATES!";
        }
        else
        {
			// No target goal is set, so row 2 is hidden and row 1 moves to x = 185.
			Condition_2.SetActive(false);
			Condition_1.transform.localPosition = 
				new Vector3(185.0f, -72.9491f, -1);
        }                
		
	}

	/// <summary>
	/// Tweens Main from its current position, which is x = 900 after ShowPopup, to x = 0 with an
	/// overshooting ease.
	/// </summary>
	public void ShowPopup_Tween()
	{
		PP_SoundManager.PlaySound_StartSlide();
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.EaseOutBack) );
	}
	#endregion

	#region Close_Popup
	/// <summary>
	/// Main jumps straight to -900 and Switch is hidden in the same call.
	/// </summary>
	public void ClosePopup()
	{		
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		CloseTweenComplete();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_Goals);
	}
		
	void CloseTweenComplete()
	{
		Switch.SetActive(false);		
	}
	#endregion
}
