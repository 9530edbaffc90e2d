/*
 * Drives the slide-in panel shown when the player runs out of moves. The panel offers extra moves
 * for jewels, or the two boost items, as a way to continue. Either ShowPopup overload resets the
 * ruby count, refreshes the boost slots, clears closeType, and tweens Main in from x 900 to 0
 * while Switch is active. Each closing path sets closeType and then calls ClosePopup, which snaps
 * Main to x -900 and runs CloseTweenComplete at once. CloseTweenComplete deactivates Switch and
 * fires any stored callback, then either ends the stage as failed (closeType 1) or releases the
 * game-over touch lock (closeType 2).
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Slide_NoMoreMoves : MonoBehaviour {
	//콜백함수에 대한 delegate 선언.
    public delegate void PP_CallBackDelegate();

    /// <summary>
    /// Optional callback stored by ShowPopup and invoked in CloseTweenComplete on every close,
    /// before the closeType handling. The parameterless ShowPopup sets it to null, and it is not
    /// cleared after running, so it stays until the next ShowPopup call.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate;

    /// <summary>
    /// PopUP 구성 오브젝트들
    /// </summary>
    public Popup_NeedMoreJewels mPopup_NeedMoreJewels;
    public PP_GameMoveManager mPP_GameMoveManager;
    /// <summary>
    /// Root of the sliding panel: ShowPopup places it at x 900 and tweens it to 0, and ClosePopup
    /// sets it straight to x -900.
    /// </summary>
    public GameObject Main;
    /// <summary>
    /// Turned on by ShowPopup and off in CloseTweenComplete, so its active state marks whether the
    /// panel is open.
    /// </summary>
    public GameObject Switch;
    public PP_GameClearManager mPP_GameClearManager;

	/// <summary>
    /// Boost
    /// </summary>
    public GameObject Boost01;
    public GameObject BoostLock01;
    public GameObject BoostCounter01;
    public EasyFontTextMesh BoostCounter01_Label;
	public GameObject BoostPlus01;
    public BoxCollider Boost01_Collider;

    public GameObject Boost02;
    public GameObject BoostLock02;
    public GameObject BoostCounter02;
    public EasyFontTextMesh BoostCounter02_Label;
	public GameObject BoostPlus02;
    public BoxCollider Boost02_Collider;

    public GameObject Boost03;
    public GameObject BoostLock03;
    public GameObject BoostCounter03;
    public EasyFontTextMesh BoostCounter03_Label;
	public GameObject BoostPlus03;

    /// <summary>
    /// Item
    /// </summary>
    public PP_BT_Itm_hammer mPP_BT_Itm_hammer;
    public PP_BT_Itm_wand mPP_BT_Itm_wand;
	
	/// <summary>
	/// ClearCondition
	/// </summary>
	//Condition	1
	public GameObject Condition_1;
	public GameObject Condition_1_icn_check;
	public GameObject Condition_1_icn_X;
	public tk2dTextMesh Condition_1_Label_ConditionInfo_1_1;
	//Condition	2
	public GameObject Condition_2_icn_check;
	public GameObject Condition_2_icn_X;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_1;
	public tk2dTextMesh Condition_2_Label_ConditionInfo_2_2;
	public GameObject Condition_2_Img_clearCondition_candy_2;
	public GameObject Condition_2_Img_clearCondition_choco_2;
	public GameObject Condition_2_Img_clearCondition_icecream_2;
	public GameObject Condition_2_img_checkbox2;
	public GameObject Condition_2_Label_slash_2;
	
	/// <summary>
	/// Ruby
	/// </summary>
    public PP_UI_Ruby mPP_UI_Ruby;
	
	public GameObject Img_Bomb;
	
	public TimePuddingManager mTimePuddingManager;
	
	public PopUp_Ruby mPopUp_Ruby;

    /// <summary>
    /// 0 = 슬라이드 팝업만 닫기
    /// 1.5 GameOver로 넘어가기.
    /// 2 res에 응답후 슬라이드 팝업만 닫기
    /// 3 hammer
    /// 4 wand
    /// </summary>
    private int closeType;
	
	/// <summary>
	/// Scales the panel to full size in portrait and to 0.8 in either landscape orientation; any
	/// other orientation value leaves the current scale as it was.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation(){
		if(OrientationManager.currentOrientation==ScreenOrientation.Portrait){
			gameObject.transform.localScale = new Vector3(1,1,1);
		}
		else if(OrientationManager.currentOrientation==ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation==ScreenOrientation.LandscapeRight){
			gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
	}
	
	// Use this for initialization
	void Start () {
	
     
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
    /// 지진 사용시
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
    {
        PP_SoundManager.PlaySound_MissionContinue();

		mPP_UI_Ruby.ResetCount();
		
		// Unlike the parameterless overload, this one skips SetClearCondition, so the condition
		// rows keep whatever state the last SetClearCondition call left them in. SetItemView calls
		// ResetCount again itself.
		SetItemView();

        closeType = 0;
        this.mPP_CallBackDelegate = _mPP_CallBackDelegate;

        // Starting off-screen to the right at x 900 lets the tween below slide the panel to the
        // centre with an overshooting ease-out-back.
        Main.transform.localPosition = new Vector3(900,0,0);

        Switch.SetActive(true);
		
		HOTween.To(Main.transform,StaticSet.PopUpOpenTime, new TweenParms().
		           Prop("localPosition",new Vector3(0,0,0)).
		           Ease(EaseType.EaseOutBack));

		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves);
		
    }
	
	/// <summary>
    /// 팝업 사용시
    /// </summary>
    public void ShowPopup()
    {
        PP_SoundManager.PlaySound_MissionContinue();

        mPP_UI_Ruby.ResetCount();
		
		SetClearCondition();

        SetItemView();

        closeType = 0;
        this.mPP_CallBackDelegate = null;

        Main.transform.localPosition = new Vector3(900,0,0);

        Switch.SetActive(true);
		
		HOTween.To(Main.transform,StaticSet.PopUpOpenTime, new TweenParms().
		           Prop("localPosition",new Vector3(0,0,0)).
		           Ease(EaseType.EaseOutBack));

		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves);
    }
	
	/// <summary>
	/// Fills the two clear-condition rows from mPP_GameClearManager. Row 1 is the score goal. Row 2
	/// shows the break, bring or quota goal, tested in that order, so only the first enabled one is
	/// displayed. Each goal is met when its current count reaches the target: ClearTargetBreakCount
	/// 20 with CurrentBreakTargetCount 20 shows the check, and 19 shows the X.
	/// </summary>
	public void SetClearCondition(){
		// Resets row 1 to x 0 and re-shows the row-2 widgets first, because the no-second-goal
		// branch below moves row 1 to x 136.38 and hides them. Without this reset a later call
		// would keep that layout.
		Condition_1.transform.localPosition = new Vector3(0,Condition_1.transform.localPosition.y,Condition_1.transform.localPosition.z);
		
    	Condition_2_Label_ConditionInfo_2_1.gameObject.SetActive(true);
		Condition_2_Label_ConditionInfo_2_2.gameObject.SetActive(true);
		Condition_2_img_checkbox2.SetActive(true);
		Condition_2_Label_slash_2.SetActive(true);
    	
    	//점수
    	if(mPP_GameClearManager.ClearScoreSwitch){
	    	if(mPP_GameClearManager.ClearScore <= mPP_GameClearManager.mGameScoreManager.CurrentScore){
	    		Condition_1_icn_check.SetActive(true);
	    		Condition_1_icn_X.SetActive(false);
	    		Condition_1_Label_ConditionInfo_1_1.text = "1";
	    	}
	    	else{
	    		Condition_1_icn_check.SetActive(false);
	    		Condition_1_icn_X.SetActive(true);
	    		Condition_1_Label_ConditionInfo_1_1.text = "0";
	    	}
    	}
    	
    	
    	//브레이크 타겟
    	if(mPP_GameClearManager.ClearTargetBreak){
			// Each goal type turns on one of the three images: break uses the candy image, bring
			// the ice-cream one and quota the choco one.
			Condition_2_Img_clearCondition_candy_2.SetActive(true);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
	    	if(mPP_GameClearManager.ClearTargetBreakCount <= mPP_GameClearManager.CurrentBreakTargetCount){
	    		Condition_2_icn_check.SetActive(true);
	    		Condition_2_icn_X.SetActive(false);
	    	}
	    	else{
	    		Condition_2_icn_check.SetActive(false);
	    		Condition_2_icn_X.SetActive(true);
	    	}
	    		// The labels read current then target, so 12 of 30 broken puts "12" in label 2_1
	    		// and "30" in 2_2.
	    		Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentBreakTargetCount.ToString();				
	    		Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearTargetBreakCount.ToString();					
    	}
    	//브레이크 타겟
    	
    	//브링 타겟
    	else if(mPP_GameClearManager.ClearTargetBring){
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(false);
			Condition_2_Img_clearCondition_icecream_2.SetActive(true);
	    	if(mPP_GameClearManager.ClearTargetBringCount <= mPP_GameClearManager.CurrentBringTargetCount){
	    		Condition_2_icn_check.SetActive(true);
	    		Condition_2_icn_X.SetActive(false);
	    	}
	    	else{
	    		Condition_2_icn_check.SetActive(false);
	    		Condition_2_icn_X.SetActive(true);
	    	}
	    		Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentBringTargetCount.ToString();				
	    		Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearTargetBringCount.ToString();					
    	}
    	//브링 타겟

    	//쿼터
    	else if(mPP_GameClearManager.ClearQuota){
			Condition_2_Img_clearCondition_candy_2.SetActive(false);
			Condition_2_Img_clearCondition_choco_2.SetActive(true);
			Condition_2_Img_clearCondition_icecream_2.SetActive(false);
	    	if(mPP_GameClearManager.ClearQuotaCount <= mPP_GameClearManager.CurrentQuotaCount){
	    		Condition_2_icn_check.SetActive(true);
	    		Condition_2_icn_X.SetActive(false);
	    	}
	    	else{
	    		Condition_2_icn_check.SetActive(false);
	    		Condition_2_icn_X.SetActive(true);
	    	}
	    		Condition_2_Label_ConditionInfo_2_1.text = mPP_GameClearManager.CurrentQuotaCount.ToString();				
	    		Condition_2_Label_ConditionInfo_2_2.text = mPP_GameClearManager.ClearQuotaCount.ToString();					
    	}
    	//쿼터
    	else{
			// No second goal: row 1 is shifted to x 136.38 and every row-2 widget is hidden, so
			// only the score row remains.
			Condition_1.transform.localPosition = new Vector3(136.38f,Condition_1.transform.localPosition.y,Condition_1.transform.localPosition.z);
			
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

    /// <summary>
    /// Refreshes the bomb marker and the three boost slots from the shared game data. Item fields
    /// are strings parsed with Convert.ToInt32, which throws on non-numeric text. A slot is
    /// unlocked when unlock_level is at or below game_level. An unlocked slot shows its counter
    /// when leftCount is above 0, or the plus badge at 0. For example, unlock_level "12" at
    /// game_level "10" locks slot 01 and disables its collider.
    /// </summary>
    public void SetItemView()
    {
		mPP_UI_Ruby.ResetCount();

		// The bomb image appears only when the time-pudding score count has reached 0 while time
		// puddings are still present.
		if(PP_GamePlayDatas.TimePudding_Current_ScoreCount==0 && PP_GamePlayDatas.TimePudding_Current_PuddingCount>0){
			Img_Bomb.SetActive(true);
		}
		else{
			Img_Bomb.SetActive(false);
		}

        // A slot whose item id never appears in ITEMs is not touched and keeps its previous state;
        // if an id repeats, its later record wins.
        foreach (PP_ITEM mPP_ITEM in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
        {						
            if (mPP_ITEM.iid.Equals("5"))				// 망치
            {
                if (System.Convert.ToInt32(mPP_ITEM.unlock_level) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
                {
                    if (System.Convert.ToInt32(mPP_ITEM.leftCount) > 0)
                    {
                        BoostCounter01.SetActive(true);
						// The counter shows leftCount as its raw string, not the parsed number.
						BoostCounter01_Label.Text = mPP_ITEM.leftCount;
						BoostPlus01.SetActive(false);
                    }
                    else
                    {
                        BoostCounter01.SetActive(false);
						BoostPlus01.SetActive(true);
                    }
                    BoostLock01.SetActive(false);
                    // The collider is re-enabled here because the locked branch turns it off, so
                    // the button only takes taps while unlocked.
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

            if (mPP_ITEM.iid.Equals("6"))				// 마법봉
            {
                if (System.Convert.ToInt32(mPP_ITEM.unlock_level) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
                {
                    if (System.Convert.ToInt32(mPP_ITEM.leftCount) > 0)
                    {
                        BoostCounter02.SetActive(true);
						BoostCounter02_Label.Text = mPP_ITEM.leftCount;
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

            
            if (mPP_ITEM.iid.Equals("7"))				// 핀볼
            {
                // Unlike the two above, this item has no collider to toggle.
                if (System.Convert.ToInt32(mPP_ITEM.unlock_level) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
                {
                    if (System.Convert.ToInt32(mPP_ITEM.leftCount) > 0)
                    {
                        BoostCounter03.SetActive(true);
						BoostCounter03_Label.Text = mPP_ITEM.leftCount;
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

    /// <summary>
    /// Closes without a tween: the panel moves to x -900, CloseTweenComplete runs immediately, and
    /// then the close is logged. Callers must set closeType first, since CloseTweenComplete reads
    /// it.
    /// </summary>
    private void ClosePopup()
    {
        Main.transform.localPosition = new Vector3(-900,0,0);
        CloseTweenComplete();

		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves);
    }

    /// <summary>
    /// Looks up item "15". If its price is at or below the jewel balance (price 9 with 9 jewels is
    /// enough), it sends an exchange request; otherwise it opens the ruby popup. The loop stops at
    /// the first match. If no such item exists nothing is requested, but the click is still logged.
    /// </summary>
    public void Click_Plus5Moves()
    {
        foreach (PP_ITEM mPP_ITEM in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
        {
            if (mPP_ITEM.iid.Equals("15"))
            {
                if (System.Convert.ToInt32(mPP_ITEM.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
                {
                    Protocol_Exchange_Jewel.Request("+5movesNoMoreMoves", "15",null);
                }
                else
                {
					ShowNeedJewelPopup();
                }
                break;
            }
        }
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves,DorteRiaAnalytics.EventButton_BuyExtraMoves);
    }
	
	public void ShowNeedJewelPopup(){
		mPopUp_Ruby.ShowPopUp();
	}

    /// <summary>
    /// Stores the jewel balance from the response, starts adding five moves, and saves device data
    /// during guest play. It then closes with closeType 2, so CloseTweenComplete lifts the
    /// game-over touch lock and clears the failure flag.
    /// </summary>
    public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
    {
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
		
		// The coroutine is started by its name string, so renaming Add5Moves_Coroutine breaks this
		// call without a compile error.
		StartCoroutine("Add5Moves_Coroutine");

		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest){
			SyncManager.SaveDeviceGameData();
		}
		
		//가짜 폭탄
		if(PP_GamePlayDatas.TimePudding_Current_ScoreCount<=5 && PP_GamePlayDatas.TimePudding_Current_PuddingCount>0){
			PP_GamePlayDatas.TimePudding_Current_ScoreCount += 5;
			mTimePuddingManager.SetTextCounts();
		}
		//가짜 폭탄
		
        closeType = 2;
        ClosePopup();
    }
	
	/// <summary>
	/// Adds one move five times, 0.2 s apart, so the counter climbs over 0.8 s and ends 5 higher.
	/// </summary>
	IEnumerator Add5Moves_Coroutine()
	{
		Add1Moves();
		
		yield return new WaitForSeconds(0.2f);
		Add1Moves();
		
		yield return new WaitForSeconds(0.2f);
		Add1Moves();
		
		yield return new WaitForSeconds(0.2f);
		Add1Moves();
		
		yield return new WaitForSeconds(0.2f);
		Add1Moves();
	}

    /// <summary>
    /// Click_Item_ForNoMoreMoves reports whether the hammer was used; only then is the game-over
    /// touch lock removed, the failure flag cleared and the panel closed. closeType 3 has no branch
    /// in CloseTweenComplete, so those resets must happen here. The click is logged either way.
    /// </summary>
    public void Click_Hammer()
    {
        if (mPP_BT_Itm_hammer.Click_Item_ForNoMoreMoves())
        {
            PP_PuddingTouchManager.RemoveTouch("GameOver");
            mPP_GameClearManager.isAlreadyFail = false;
            closeType = 3;
            ClosePopup();
        }
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves,DorteRiaAnalytics.EventButton_UseHammer);
    }

    /// <summary>
    /// Same flow as Click_Hammer for the wand with closeType 4, whose resets are likewise done here
    /// rather than in CloseTweenComplete.
    /// </summary>
    public void Click_Wand()
    {
        if (mPP_BT_Itm_wand.Click_Item_ForNoMoreMoves())
        {
            PP_PuddingTouchManager.RemoveTouch("GameOver");
            mPP_GameClearManager.isAlreadyFail = false;
            closeType = 4;
            ClosePopup();
        }
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,DorteRiaAnalytics.EventSlide_NoMoreMoves,DorteRiaAnalytics.EventButton_UseWand);
    }
	
	/// <summary>
	/// Writes the incremented move count back and redraws the move display; Add5Moves_Coroutine
	/// calls it once per step.
	/// </summary>
	public void Add1Moves(){
		mPP_GameMoveManager.CurrentMoves = mPP_GameMoveManager.CurrentMoves + 1;
        mPP_GameMoveManager.SetMoveCurrentView();
	
	}

    /// <summary>
    /// closeType 1 makes CloseTweenComplete record a failed play, send the game-end request and
    /// load the world map.
    /// </summary>
    public void Close_ForGameOver()
    {
        closeType = 1;
        ClosePopup();
    }

    #region [ Private Function ]

    /// <summary>
    /// Runs the stored callback first, then acts on closeType. For 1, it sets Is_Success_GamePlay
    /// to -1, sends the stage number, "fail", the final score and the session key, and loads
    /// "WorldMap" through the object named PP_SceneManager, which must exist in the scene. For 2,
    /// it releases the game-over touch lock and clears the failure flag. Values 0, 3 and 4 only
    /// hide Switch and run the callback.
    /// </summary>
    private void CloseTweenComplete()
    {
        Switch.SetActive(false);

        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }
        if (closeType == 1)
        {
			PP_GamePlayDatas.Is_Success_GamePlay = -1;
			PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(),"fail",mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(),PP_GamePlayDatas.Session_Key);
			
            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
        }
        else if (closeType == 2)
        {
            PP_PuddingTouchManager.RemoveTouch("GameOver");
            mPP_GameClearManager.isAlreadyFail = false;

        }
    }

    #endregion
}
