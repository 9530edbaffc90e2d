/*
 * Shows the game-failed slide, fills its goal rows from the clear manager and ends the run. The
 * parameterless ShowPopup refreshes the rows and slides Main in from x = 900. Two seconds after
 * that tween ends it closes: Main snaps to x = -900, Switch is hidden, any stored callback runs,
 * the stage is reported as failed with the current score, and the WorldMap scene is loaded. The
 * callback overload stores a delegate and slides in, but it refreshes no rows and attaches no
 * completion handler. Both show paths and the close path log to the analytics singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween; 

public class PP_Slide_GameFailed : MonoBehaviour {

    #region Delegate_CallBack
    public delegate void PP_CallBackDelegate();
    /// <summary>
    /// Invoked at most once per close, in CloseTweenComplete, and only when non-null; the
    /// parameterless ShowPopup sets it to null.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate;
	#endregion

	public GameObject Main; 
	public GameObject Switch; 

    public PP_GameClearManager mPP_GameClearManager;

	#region Condition_1
	public GameObject Condition_1; 
	public GameObject Condition_1_icn_check;
	public GameObject Condition_1_icn_X;
	public tk2dTextMesh Condition_1_Label_ConditionInfo_1_1;	
	#endregion
	
	#region Condition_2
	public GameObject Condition_2_icn_check;
	public GameObject Condition_2_icn_X;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_1;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_2;
	
	public GameObject Condition_2_Img_clearCondition_candy_2;
	public GameObject Condition_2_Img_clearCondition_choco_2;
	public GameObject Condition_2_Img_clearCondition_icecream_2;
	
	public GameObject Condition_2_img_checkbox2;
	public GameObject Condition_2_Label_slash_2;
	#endregion	

	private int closeType;

	#region unity_Functions	
	void Start () {
	
	}	
	// Update is called once per frame
	void Update () {	}
	#endregion

	#region Show_Popup
    /// <summary>
    /// Main is reset to x = 900 before the tween so each showing slides in from the same side, even
    /// though a close leaves it at -900.
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		PP_SoundManager.PlaySound_MissionContinue();
        closeType = 0;
        mPP_CallBackDelegate = _mPP_CallBackDelegate;
        Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
        Switch.SetActive(true);

		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.EaseOutBack) );
        
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_GameFailed);
	}
	#endregion

	#region Show_Popup
    public void ShowPopup()
	{
		PP_SoundManager.PlaySound_MissionContinue();
		
		SetClearCondition();
		
		closeType = 0;
        mPP_CallBackDelegate = null;        
        Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
        Switch.SetActive(true);

		// OnComplete chains into the two-second hold and then the close, so this path ends the run
		// with no further call needed.
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, 
			new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.EaseOutBack).OnComplete(ShowPopup_Complete) );
        
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_GameFailed);
	}    
    
    void ShowPopup_Complete()
    {
		// Started by name, so StopCoroutine with the same string would cancel the pending close.
		StartCoroutine("ShowPopup_Complete_Coroutine");
	}
	
	IEnumerator ShowPopup_Complete_Coroutine()
	{
		yield return new WaitForSeconds(2f);
		
		ClosePopup();
	}	
	#endregion
	
	
	#region SetClearCondition
	/// <summary>
	/// Row 1 shows the score goal and row 2 shows one target goal, each with a check or an X. For
	/// row 2 the first true flag wins, in the order break, bring, quota, so a level with several
	/// flags set shows only the break goal.
	/// </summary>
	public void SetClearCondition()
	{
		// Row 1 goes back to x = 0 on every call, which undoes the shift the no-target branch
		// applies further down.
		Condition_1.transform.localPosition = 
			new Vector3(0.0f, Condition_1.transform.localPosition.y, Condition_1.transform.localPosition.z);								
				
		// Row 1 is updated only when the score goal is enabled; otherwise its icons and label keep
		// what they showed before.
		if(mPP_GameClearManager.ClearScoreSwitch)
		{
   			// The test is inclusive. With ClearScore 5000 and a CurrentScore of 5000 the check
   			// shows and the label reads "1"; at 4200 the X shows and the label reads "0".
   			if(mPP_GameClearManager.ClearScore <= mPP_GameClearManager.mGameScoreManager.CurrentScore)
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
	            
        if(mPP_GameClearManager.ClearTargetBreak)
        {
            Condition_2_Img_clearCondition_candy_2.SetActive(true);
            Condition_2_Img_clearCondition_choco_2.SetActive(false);
            Condition_2_Img_clearCondition_icecream_2.SetActive(false);

            // The same inclusive test applies here. With 10 required, 10 broken gives a check and
            // 9 gives an X; the labels then read current then required, e.g. 9 and 10.
            if(mPP_GameClearManager.ClearTargetBreakCount <= mPP_GameClearManager.CurrentBreakTargetCount)
            {
            	Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
            }else{
            	Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
            }

			Condition_2_Label_ConditionInfo_2_1.text = 
				mPP_GameClearManager.CurrentBreakTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = 
				mPP_GameClearManager.ClearTargetBreakCount.ToString();
        }
        else if(mPP_GameClearManager.ClearTargetBring)
        {
            Condition_2_Img_clearCondition_candy_2.SetActive(false);
            Condition_2_Img_clearCondition_choco_2.SetActive(false);
            Condition_2_Img_clearCondition_icecream_2.SetActive(true);
            
            if(mPP_GameClearManager.ClearTargetBringCount <= mPP_GameClearManager.CurrentBringTargetCount)
            {
            	Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
            }else{
            	Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
            }
            
			Condition_2_Label_ConditionInfo_2_1.text = 
				mPP_GameClearManager.CurrentBringTargetCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = 
				mPP_GameClearManager.ClearTargetBringCount.ToString();
        }
        else if(mPP_GameClearManager.ClearQuota)
        {
            Condition_2_Img_clearCondition_candy_2.SetActive(false);
            Condition_2_Img_clearCondition_choco_2.SetActive(true);
            Condition_2_Img_clearCondition_icecream_2.SetActive(false);
            
            if(mPP_GameClearManager.ClearQuotaCount <= mPP_GameClearManager.CurrentQuotaCount)
            {
            	Condition_2_icn_check.SetActive(true);
				Condition_2_icn_X.SetActive(false);
            }else{
            	Condition_2_icn_check.SetActive(false);
				Condition_2_icn_X.SetActive(true);
            }
            
			Condition_2_Label_ConditionInfo_2_1.text = 
				mPP_GameClearManager.CurrentQuotaCount.ToString();
			Condition_2_Label_ConditionInfo_2_2.text = 
				mPP_GameClearManager.ClearQuotaCount.ToString();
        }
        else
        {            
			// No target goal is set, so row 1 moves to x = 136.308 and every row 2 element is
			// hidden.
			Condition_1.transform.localPosition = 
				new Vector3(136.308f, Condition_1.transform.localPosition.y, Condition_1.transform.localPosition.z);								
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
	#endregion

	#region Close_Popup
	private void ClosePopup()
	{		
		// No closing tween runs; Main jumps off to -900 and all close work happens within this
		// same call.
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		CloseTweenComplete();

		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_GameFailed);
	}
		
	private void CloseTweenComplete()
	{
		Switch.SetActive(false);	
		
        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }	
        
        // Records the run as failed. The end request below carries the stage number, the literal
        // result "fail", the current score and the session key.
        PP_GamePlayDatas.Is_Success_GamePlay = -2;
		PP_Protocol_GameEnd.Request( 
			PP_GamePlayDatas.GameStageNum.ToString(), 
			"fail",
            mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(), 
			PP_GamePlayDatas.Session_Key 
        );            
		// The scene manager is looked up by object name on each close, so a GameObject named
		// PP_SceneManager must exist or this line throws.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");

	}
	#endregion

	/// <summary>
	/// Portrait gives scale 1 and either landscape gives 0.8; any other orientation leaves the
	/// current scale unchanged.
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
}
