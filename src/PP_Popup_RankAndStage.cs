/*
 * Shows one stage popup in three modes: a pre-play panel (ShowPopup) with stars, clear conditions
 * and boost slots, a fail panel (ShowFailPopUp) explaining why the run ended, and a success panel
 * (ShowSuccessPopUp) with score, coins and stars. Each Show method passes this object's name to
 * PP_ChapterMover.AddTouch, hides UI_Bottom, enables Switch, places Main at x -900 and tweens it
 * to the centre, holding isTween true until TweenComp. ReturnWorldMap does nothing while isTween
 * is set; otherwise it refunds boosts, jumps Main off to x 900 and calls CloseTweenComplete. That
 * clears spawned children, restores the bottom UI and finally runs the stored callback. The fail
 * panel's continue button swaps that callback for ReplayShowPopUp, so closing reopens the pre-play
 * panel for the same stage.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_Popup_RankAndStage:MonoBehaviour{
	
	/// <summary>
	/// Signature of the callback that CloseTweenComplete runs once the popup has closed.
	/// </summary>
	public delegate void PP_CallBackDelegate();
	/// <summary>
	/// Set from the caller in ShowFailPopUp and ShowSuccessPopUp, set to null in ShowPopup, and
	/// replaced by ReplayShowPopUp in Click_Continue_LevelFailed; invoked last in
	/// CloseTweenComplete.
	/// </summary>
	public PP_CallBackDelegate mPP_CallBackDelegate;
	/// <summary>
	/// Each Show method activates one of these three panels and deactivates the other two.
	/// </summary>
	public GameObject Fail_Panel;
	public GameObject Normal_Panel;
	public GameObject Success_Panel;
	
	public PP_Bottom_Friend mPP_Bottom_Friend;
	public PP_BoostsBuyManager mPP_BoostsBuyManager;
	
	//Default Setting
	public GameObject Main;
	public GameObject UI_Bottom;
	/// <summary>
	/// Turned on by every Show method and off in Managed_Start and CloseTweenComplete, so it is
	/// active exactly while the popup is open.
	/// </summary>
	public GameObject Switch; //컨티뉴같은거 눌렀을때 방지.
	
	/// <summary>
	/// True from the start of an open slide until its OnComplete calls TweenComp; ReturnWorldMap
	/// returns early while it is set, so a close cannot interrupt the opening animation.
	/// </summary>
	private bool isTween;
	
	/// <summary>
	/// Stage that PlayGame starts; within this class it is assigned only by ReplayShowPopUp.
	/// </summary>
	public int CurrentStageNum;
	public PP_GameStartManager mGameStartManager;
	
	/// <summary>
	/// The scroll area's layoutItems list is cleared in the same steps that destroy Content's
	/// children, so the list and the content are reset together.
	/// </summary>
	public tk2dUIScrollableArea Panel_Scroll;
	public GameObject Content;
	
	//Rank Cheker
	public GameObject Img_star01_empty;
	public GameObject Img_star01_full;
	public GameObject Img_star02_empty;
	public GameObject Img_star02_full;
	public GameObject Img_star03_empty;
	public GameObject Img_star03_full;
	
	public tk2dTextMesh Label_StageNum;
	
	public EasyFontTextMesh Label_ConditionInfo_1;
	public tk2dSlicedSprite Img_clearCondition01;
	public PP_WorldMap_Popup_RankAndStage_Items mWorldMap_Popup_RankAndStage_Items;
	
	//Top 3 FriendRank_Board
	public PP_WorldMap_Panel_TopFriendRankBoard mWorldMap_Panel_TopFriendRankBoard;
	
	
	//Clear 조건 꽃!
	public GameObject Img_clearCondition_flower_1;
	
	//Clear 조건 첫번째.
	public GameObject Condition_1;
	public EasyFontTextMesh Label_ConditionInfo_1_2;
	
	public GameObject Img_clearCondition_candy_2;
	public GameObject Img_clearCondition_choco_2;
	public GameObject Img_clearCondition_ice_2;
	
	public tk2dTextMesh Label_ConditionInfo_2_1;
	public EasyFontTextMesh Label_ConditionInfo_2_2;
	
	// 레벨 클리어 했을시...
	public GameObject GameClear_check_1;
	
	public EasyFontTextMesh GameClear_RewardCoinText;
	public tk2dTextMesh GameClear_ScoreText;
	
	public GameObject GameClear_Img_star01_empty;
	public GameObject GameClear_Img_star02_empty;
	public GameObject GameClear_Img_star03_empty;
	
	public GameObject GameClear_Img_star01_full;
	public GameObject GameClear_Img_star02_full;
	public GameObject GameClear_Img_star03_full;

	//////////// Fail
	public GameObject Fail_checkBox_1;
	public GameObject Fail_checkBox_2;
	public GameObject Fail_check_1;
	public GameObject Fail_check_2;
	public GameObject Fail_x_1;
	public GameObject Fail_x_2;
	
	public tk2dTextMesh Fail_Label_ConditionInfo_2;
	public GameObject Fail_Img_clearCondition_candy_2;
	public GameObject Fail_Img_clearCondition_choco_2;
	public GameObject Fail_Img_clearCondition_flower_2;
	public GameObject Fail_Img_clearCondition_ice_2;
	public tk2dTextMesh Fail_Label_Failed;
	
	
	//Item.
	//마법 푸딩.
	public GameObject MagicPudding_Btn_Buy01;
	public GameObject MagicPudding_Btn_Lock01;
	public GameObject MagicPudding_Check01;
	public GameObject MagicPudding_Lock01;
	public GameObject MagicPudding_CountBg;
	
	//보너스 무브.
	public GameObject ExtraMoves_Btn_Buy01;
	public GameObject ExtraMoves_Btn_Lock01;
	public GameObject ExtraMoves_Check01;
	public GameObject ExtraMoves_Lock01;
	public GameObject ExtraMoves_CountBg;
	
	//더블 포인트.
	public GameObject DoublePoints_Btn_Buy01;
	public GameObject DoublePoints_Btn_Lock01;
	public GameObject DoublePoints_Check01;
	public GameObject DoublePoints_Lock01;
	public GameObject DoublePoints_CountBg;
	
	public GameObject BonusMove;
	public GameObject BonusMoveGuest;
	/// <summary>
	/// Children spawned under this are destroyed in Managed_Start, ShowPopup and
	/// CloseTweenComplete.
	/// </summary>
	public GameObject MyItem;
	
	/// <summary>
	/// Forced to CONTINUE for guests on the success panel and toggled between CONTINUE and SHARE by
	/// the share check box.
	/// </summary>
	public tk2dTextMesh ContinueText;
	
	/// <summary>
	/// Puts the popup into its closed state without any animation, mirroring the end of
	/// CloseTweenComplete.
	/// </summary>
	public  void Managed_Start()
	{
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		Switch.SetActive(false);
		UI_Bottom.SetActive(true);
		
		// Unity's Destroy takes effect after the current frame, so children stay in place while
		// the loop walks them by index and childCount does not shrink mid-loop.
		for(int i=0; i < MyItem.transform.childCount; i++)
		{
			Destroy(MyItem.transform.GetChild(i).gameObject);
		}
		
	}

	// Rank 표시
	private void SetStarCount(int starCount)
	{
		// Empty outlines always stay visible and full stars are layered over the first starCount
		// slots; for example, 2 turns on full stars 1 and 2 and leaves star 3 empty, while values
		// outside 0..3 leave the images as they were.
		if(starCount == 0){

			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(false);
			
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount == 1){
			
			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(true);
			
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount == 2){
			
			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(true);
			
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(true);
			
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount == 3){
			
			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(true);
			
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(true);
			
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(true);
		}
	}
	
	// Fail
	public void ShowFailPopUp( int _stageNum ,  PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		// Logs the show event, then picks the failure message from Is_Success_GamePlay before
		// opening the fail panel; this path does not clear Content.
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_RankAndStage);
		
		print("Is_Success_GamePlay == " + PP_GamePlayDatas.Is_Success_GamePlay);
		// The codes map as 0 quit, -1 out of moves, -2 no matches left and -3 bomb; any other
		// value leaves the label's previous text and scale.
		if(PP_GamePlayDatas.Is_Success_GamePlay == 0 )
		{
			Fail_Label_Failed.scale = new Vector3(0.7f, 0.7f,1f);
			Fail_Label_Failed.text = "You quit the game";
		}
		else if(PP_GamePlayDatas.Is_Success_GamePlay == -1)
		{
			Fail_Label_Failed.scale = new Vector3(0.7f, 0.7f,1f);
			Fail_Label_Failed.text = "You ran out of moves";
		}
		else if(PP_GamePlayDatas.Is_Success_GamePlay == -2)
		{
			Fail_Label_Failed.scale = new Vector3(0.7f, 0.7f,1f);
			Fail_Label_Failed.text = "No more puddings to match";
		}
		else if(PP_GamePlayDatas.Is_Success_GamePlay == -3)
		{
			// The bomb message spans two lines, so it uses a 0.5 scale instead of 0.7.
			Fail_Label_Failed.scale = new Vector3(0.5f, 0.5f,1f);
			Fail_Label_Failed.text = "You did not remove\nthe bomb in time!";
		}
		
		// Paired with RemoveTouch in ReturnWorldMap and Managed_Start.
		PP_ChapterMover.AddTouch(gameObject.name);
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		// Stored here and run only after the popup closes, unless Click_Continue_LevelFailed
		// replaces it first.
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		Fail_Panel.SetActive(true);
		Success_Panel.SetActive(false);
		Normal_Panel.SetActive(false);
		
		mPP_BoostsBuyManager.SetItemView();

		UI_Bottom.SetActive(false);
		// Off-screen start position; landscape uses y 30 and the tween target keeps the same y, so
		// the slide is purely horizontal in either orientation.
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Main.transform.localPosition = new Vector3(-900f,0f,0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft||OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Main.transform.localPosition = new Vector3(-900f,30f,0f);
		}
		
		Switch.SetActive(true);
		
		// Set before the tween starts; the tween's OnComplete, TweenComp, clears it.
		isTween = true;
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,0f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft||OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,30f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		
		Label_StageNum.text = "LEVEL " + _stageNum.ToString();	
		mPP_Bottom_Friend.SetFirendsList(_stageNum);
		
		// Conditions are filled in before RefreshAllSceneText runs on this popup.
		SetFailPopupView();
		PP_GamePlay.RefreshAllSceneText(this.gameObject);
		
	}
	
	// Fail 팝업용.
	private void SetFailPopupView() {
		
		// Starts from the two-condition layout with the first box at x -190 and all target icons
		// hidden, then enables the icons the results call for.
		Fail_Img_clearCondition_candy_2.SetActive(false);
		Fail_Img_clearCondition_choco_2.SetActive(false);
		Fail_Img_clearCondition_ice_2.SetActive(false);
		Fail_checkBox_2.SetActive(true);
		
		Fail_checkBox_1.transform.localPosition = new Vector3( -190f, Fail_checkBox_1.transform.localPosition.y, Fail_checkBox_1.transform.localPosition.z);
		
		// 1 shows a check and 2 a cross for the score condition; any other value leaves both marks
		// as they were.
		if(PP_GamePlayDatas.Is_Success_ClearTypeSCORE == 1){
			Fail_check_1.SetActive(true);
			Fail_x_1.SetActive(false);	
		}
		else if( PP_GamePlayDatas.Is_Success_ClearTypeSCORE == 2 )
		{
			Fail_check_1.SetActive(false);
			Fail_x_1.SetActive(true);
		}
		
		// Only one second condition is shown: TGTBRK is tested first, then TGTDRP, then QUOTA, and
		// the first status of 1 or 2 wins, giving the candy, ice or choco icon respectively.
		if(PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK == 1){
			Fail_check_2.SetActive(true);
			Fail_x_2.SetActive(false);
			
			Fail_Img_clearCondition_candy_2.SetActive(true);
			// Shows the count recorded for that mission type, formatted by PP_Utils.AddZero_00.
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_TGTBRK.ToString());
		}
		else if(PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK == 2){
			Fail_check_2.SetActive(false);
			Fail_x_2.SetActive(true);
			
			Fail_Img_clearCondition_candy_2.SetActive(true);
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_TGTBRK.ToString());
		}
		
		else 
			
			if(PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP == 1){
			Fail_check_2.SetActive(true);
			Fail_x_2.SetActive(false);
			
			Fail_Img_clearCondition_ice_2.SetActive(true);
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_TGTDRP.ToString());
		}
		else if(PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP == 2){
			Fail_check_2.SetActive(false);
			Fail_x_2.SetActive(true);
			
			Fail_Img_clearCondition_ice_2.SetActive(true);
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_TGTDRP.ToString());
		}
		else if(PP_GamePlayDatas.Is_Success_ClearTypeQUOTA == 1){
			Fail_check_2.SetActive(true);
			Fail_x_2.SetActive(false);
			
			Fail_Img_clearCondition_choco_2.SetActive(true);
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_QUOTA.ToString());
		}
		else if(PP_GamePlayDatas.Is_Success_ClearTypeQUOTA == 2){
			Fail_check_2.SetActive(false);
			Fail_x_2.SetActive(true);
			
			Fail_Img_clearCondition_choco_2.SetActive(true);
			Fail_Label_ConditionInfo_2.text = "x " + PP_Utils.AddZero_00( PP_GamePlayDatas.ClearCount_QUOTA.ToString());
		}
		else{
			// With only the score condition, the first box moves to x -66 and the second box is
			// hidden.
			Fail_checkBox_1.transform.localPosition = new Vector3( -66f, Fail_checkBox_1.transform.localPosition.y, Fail_checkBox_1.transform.localPosition.z);
			Fail_checkBox_2.SetActive(false);
		}
	}
	
	
	// success2
	public void ShowSuccessPopUp(int _stageNum, PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		// Opens the success panel; unlike the other two Show methods, it sends no analytics show
		// event.
		PP_ChapterMover.AddTouch(gameObject.name);
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		PP_GamePlay.RefreshAllSceneText(gameObject);
		
		Fail_Panel.SetActive(false);
		Success_Panel.SetActive(true);
		Normal_Panel.SetActive(false);
		
		// Only guests get CONTINUE forced here; for other users the label keeps whatever the share
		// check box last set.
		if( SyncManager.CurrentGameState==SyncManager.DefCurrentGameState.Guest ){
			ContinueText.text="CONTINUE";
		}
		
		mPP_BoostsBuyManager.SetItemView();

		UI_Bottom.SetActive(false);
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Main.transform.localPosition = new Vector3(-900f,0f,0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Main.transform.localPosition = new Vector3(-900f,30f,0f);
		}
		
		Switch.SetActive(true);
		
		isTween = true;
		
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,0f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,30f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		
		Label_StageNum.text = "LEVEL " + _stageNum.ToString();
		mPP_Bottom_Friend.SetFirendsList(_stageNum);
		
		// RefreshAllSceneText runs a second time, after the level label has been changed.
		PP_GamePlay.RefreshAllSceneText(gameObject);
		
		// Score, coins and stars come from PP_GamePlayDatas and saved preferences, not from
		// _stageNum.
		SetRewardCoins();
		SetFlowerCount();
	}
	
	// 성공 레벨의 보상 코인
	public void SetRewardCoins() {
		// Both values are shown through PP_Utils.AddComma.
		GameClear_ScoreText.text = PP_Utils.AddComma(PP_GamePlayDatas.LastGameScore);
		GameClear_RewardCoinText.Text = PP_Utils.AddComma(PP_GamePlayDatas.RewardCoins);
	}
	
	// 성공 레벨의 꽃 개수
	public void SetFlowerCount() {
		// Stars are read for PP_GamePlayDatas.GameStageNum; there is no zero branch, so 0 or any
		// value outside 1..3 leaves the star images unchanged.
		int star = PP_PreferenceManager.GetStarCount(PP_GamePlayDatas.GameStageNum);
		if(star == 1){
			GameClear_Img_star01_empty.SetActive(true);
			GameClear_Img_star01_full.SetActive(true);
	
			GameClear_Img_star02_empty.SetActive(true);
			GameClear_Img_star02_full.SetActive(false);
	
			GameClear_Img_star03_empty.SetActive(true);
			GameClear_Img_star03_full.SetActive(false);
		}
		else if(star == 2){
			GameClear_Img_star01_empty.SetActive(true);
			GameClear_Img_star01_full.SetActive(true);
		
			GameClear_Img_star02_empty.SetActive(true);
			GameClear_Img_star02_full.SetActive(true);
		
			GameClear_Img_star03_empty.SetActive(true);
			GameClear_Img_star03_full.SetActive(false);
		}
		else if(star == 3){
			GameClear_Img_star01_empty.SetActive(true);
			GameClear_Img_star01_full.SetActive(true);
		
			GameClear_Img_star02_empty.SetActive(true);
			GameClear_Img_star02_full.SetActive(true);
		
			GameClear_Img_star03_empty.SetActive(true);
			GameClear_Img_star03_full.SetActive(true);
		}
	}
	
	
	
	// 일시정지 레벨, 실패 레벨
	public void ShowPopup(int _stageNum, int starCount)
	{
		// Pre-play panel: clears spawned content, drops any callback, sets up boost slots, slides
		// in, shows stars, conditions and friends, then may start a level tutorial.
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_RankAndStage);
		
		for(int i=0; i < Content.transform.childCount; i++)
		{
			Destroy(Content.transform.GetChild(i).gameObject);
		}
		
		Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();
		
		for(int i=0; i < MyItem.transform.childCount; i++)
		{
			Destroy(MyItem.transform.GetChild(i).gameObject);
		}
		
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		PP_ChapterMover.AddTouch(gameObject.name);
		// With no callback, a plain close from this panel ends in CloseTweenComplete without
		// calling anything further.
		mPP_CallBackDelegate = null;
		
		Fail_Panel.SetActive(false);
		Success_Panel.SetActive(false);
		Normal_Panel.SetActive(true);
		
		// Locks are set first, then SetItemView, then saved boost toggles are reapplied by
		// SetSaveData_ItemCheck.
		SetSelectBoosts();
		mPP_BoostsBuyManager.SetItemView();

		UI_Bottom.SetActive(false);
		
		SetSaveData_ItemCheck();
		
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Main.transform.localPosition = new Vector3(-900f,0f,0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Main.transform.localPosition = new Vector3(-900f,30f,0f);
		}
		
		Switch.SetActive(true);
		isTween = true;

		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,0f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			HOTween.To( Main.transform, StaticSet.PopUpOpenTime,
		           new TweenParms()
		           .Prop( "localPosition", new Vector3(0f,30f,0f) )
		           .Ease ( EaseType.EaseOutBack )
		           .OnComplete(TweenComp));
		}
		
		SetStarCount(starCount);
		
		Label_StageNum.text = "LEVEL " + _stageNum.ToString();

		SetClearConditions(_stageNum);
		mPP_Bottom_Friend.SetFirendsList(_stageNum);
		
		PP_GamePlay.RefreshAllSceneText(gameObject);
		
		// Tutorials fire only for game_level "4", "13" or "21", only when that tutorial's played
		// flag is 0 and no tutorial is running; GameStageNum is overwritten before
		// FirstOrNextShowTutorial is called.
		if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("4")){
			
			if(TutorialChecker.GetPlayTutorial(4)==0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.None){
				PP_GamePlayDatas.GameStageNum = 4;

				GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
			}
			
		}else if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("13")){
			
			if(TutorialChecker.GetPlayTutorial(13)==0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.None){
				PP_GamePlayDatas.GameStageNum = 13;

				GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
			}
			
		}else if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("21")){
			
			if(TutorialChecker.GetPlayTutorial(21)==0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.None){
				PP_GamePlayDatas.GameStageNum = 21;

				GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
			}
		}
		
	}
	
	/// <summary>
	/// OnComplete target of every open tween; it ends the lock that keeps ReturnWorldMap from
	/// acting.
	/// </summary>
	public void TweenComp()
	{
		isTween = false;
	}
	
	/// <summary>
	/// For each of the three boost slots, a nonzero saved on/off flag and an item not already
	/// bought (isBuy_0N false) leads to the slot's NoSound click call with false; a flag of 0 does
	/// nothing.
	/// </summary>
	private void SetSaveData_ItemCheck() {
		if(PP_PreferenceManager.GetItem_1_OnOff() == 0){
			
		}
		else{
			if(mPP_BoostsBuyManager.isBuy_01 == false){
				mPP_BoostsBuyManager.NoSound_Click_Item1_MagicPudding(false);
			}
		}
		
		if(PP_PreferenceManager.GetItem_2_OnOff() == 0){
			
		}
		else{
			if(mPP_BoostsBuyManager.isBuy_02 == false){
				mPP_BoostsBuyManager.NoSound_Click_Item2_ExtraMoves(false);
			}
		}
		
		if(PP_PreferenceManager.GetItem_3_OnOff() == 0){
			
		}
		else{
			if(mPP_BoostsBuyManager.isBuy_03 == false){
				mPP_BoostsBuyManager.NoSound_Click_Item3_DoublePoints(false);
			}
		}
		
		
	
	}
	
	//부스트, 마이아이템 보이게 할껀가?
	private void SetSelectBoosts() {
		// Items with iid "1", "2" and "3" drive the MagicPudding, ExtraMoves and DoublePoints
		// slots, and any other iid is ignored. A slot unlocks when game_level is at least
		// unlock_level as integers, e.g. level 8 with unlock_level 10 stays locked.
		// Convert.ToInt32 throws FormatException on non-numeric strings.
		foreach(PP_ITEM mItem in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if(mItem.iid.Equals("1")){
				if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) >= System.Convert.ToInt32(mItem.unlock_level)){
					MagicPudding_Btn_Buy01.SetActive(true);
					MagicPudding_Check01.SetActive(true);
					// The count background is hidden whether the slot is locked or not.
					MagicPudding_CountBg.SetActive(false);
					MagicPudding_Btn_Lock01.SetActive(false);
					MagicPudding_Lock01.SetActive(false);
				}else{
					MagicPudding_Btn_Buy01.SetActive(false);
					MagicPudding_Check01.SetActive(false);
					MagicPudding_CountBg.SetActive(false);
					MagicPudding_Btn_Lock01.SetActive(true);
					MagicPudding_Lock01.SetActive(true);	
				}
			}else if(mItem.iid.Equals("2")){
				if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) >= System.Convert.ToInt32(mItem.unlock_level)){
					ExtraMoves_Btn_Buy01.SetActive(true);
					ExtraMoves_Check01.SetActive(true);
					ExtraMoves_CountBg.SetActive(false);
					ExtraMoves_Btn_Lock01.SetActive(false);
					ExtraMoves_Lock01.SetActive(false);
				}else{
					ExtraMoves_Btn_Buy01.SetActive(false);
					ExtraMoves_Check01.SetActive(false);
					ExtraMoves_CountBg.SetActive(false);
					ExtraMoves_Btn_Lock01.SetActive(true);
					ExtraMoves_Lock01.SetActive(true);	
				}
			}else if(mItem.iid.Equals("3")){
				if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) >= System.Convert.ToInt32(mItem.unlock_level)){
					DoublePoints_Btn_Buy01.SetActive(true);
					DoublePoints_Check01.SetActive(true);
					DoublePoints_CountBg.SetActive(false);
					DoublePoints_Btn_Lock01.SetActive(false);
					DoublePoints_Lock01.SetActive(false);
				}else{
					DoublePoints_Btn_Buy01.SetActive(false);
					DoublePoints_Check01.SetActive(false);
					DoublePoints_CountBg.SetActive(false);
					DoublePoints_Btn_Lock01.SetActive(true);
					DoublePoints_Lock01.SetActive(true);
				}
			}
		}

		// Always the non-guest bonus-move view.
		BonusMove.SetActive(true);
		BonusMoveGuest.SetActive(false);
	}
	
	/// <summary>
	/// Stage numbers are 1-based, so stage 5 reads GAMEs[4]; when the stage is beyond the array,
	/// nothing changes. The mission type picks the target icon and count (TGTBRK candy, QUOTA
	/// choco, TGTDRP ice). Any other mission hides the second condition and moves Condition_1 to x
	/// 115. The score line always uses star_point_1.
	/// </summary>
	private void SetClearConditions(int _stageNum)
	{
		if	( PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= _stageNum)
		{
			PP_GAME mGAME = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum -1];
			
			// x 0 is the two-condition layout and is reset on every call, so a previous
			// single-condition stage does not leave the row shifted.
			Condition_1.transform.localPosition = new Vector3 (0.0f,  -245.8527f , 0.0f );
			
			if(mGAME.mission.Equals(PP_DefType.CLEAR_TYPE_TGTBRK))
			{
				Img_clearCondition_choco_2.SetActive(false);
				Img_clearCondition_ice_2.SetActive(false);
				
				Img_clearCondition_candy_2.SetActive(true);
				Label_ConditionInfo_2_1.gameObject.SetActive(true);
				Label_ConditionInfo_2_1.text = "X " + PP_Utils.AddZero_00(mGAME.target_break_blocks);
			}else if(mGAME.mission.Equals(PP_DefType.CLEAR_TYPE_QUOTA)){
				Img_clearCondition_candy_2.SetActive(false);
				Img_clearCondition_ice_2.SetActive(false);
				
				Img_clearCondition_choco_2.SetActive(true);
				Label_ConditionInfo_2_1.gameObject.SetActive(true);
				Label_ConditionInfo_2_1.text = "X " + PP_Utils.AddZero_00(mGAME.target_tile_blocks);
			}else if(mGAME.mission.Equals(PP_DefType.CLEAR_TYPE_TGTDRP)){
				Img_clearCondition_candy_2.SetActive(false);
				Img_clearCondition_choco_2.SetActive(false);
				
				Img_clearCondition_ice_2.SetActive(true);
				Label_ConditionInfo_2_1.gameObject.SetActive(true);
				Label_ConditionInfo_2_1.text = "X " + PP_Utils.AddZero_00(mGAME.target_drop_blocks);
			}else{
				Condition_1.transform.localPosition = new Vector3 (115.0f,  -245.8527f , 0.0f );
				
				Img_clearCondition_candy_2.SetActive(false);
				Img_clearCondition_choco_2.SetActive(false);
				Img_clearCondition_ice_2.SetActive(false);	
				Label_ConditionInfo_2_1.gameObject.SetActive(false);
			}
			
			Label_ConditionInfo_1_2.Text = "SCORE " + PP_Utils.AddComma(mGAME.star_point_1) + " POINTS!";
			
		}
		
	}

	/// <summary>
	/// Close handler for all three panels; it is ignored while the open slide is still running.
	/// </summary>
	public void ReturnWorldMap()
	{
		if(isTween)
		{
			return;
		}
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_RankAndStage);
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		//보너스 아이템 클로즈일 때.
		mPP_BoostsBuyManager.RefundItem_ForClosePopup();
		
		
		// Both positions and the isTween flag are set in one call, so the popup jumps off-screen
		// at x 900 with no animation, and CloseTweenComplete clears isTween again straight away.
		Main.transform.localPosition = new Vector3(0f,0f,0f);
		isTween = true;
	
		Main.transform.localPosition = new Vector3(900f,0f,0f);
		CloseTweenComplete();
	}
	
	/// <summary>
	/// Clears the lock and spawned content, restores the bottom UI, tells the ranking board to
	/// handle the orientation, resets the friend view, and runs the callback last. That way a
	/// callback such as ReplayShowPopUp finds the popup fully closed and can reopen it.
	/// </summary>
	private void CloseTweenComplete()
	{
		isTween = false;
		
		for(int i=0; i < Content.transform.childCount; i++)
		{
			Destroy(Content.transform.GetChild(i).gameObject);
		}
		
		Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();
		
		for(int i=0; i < MyItem.transform.childCount; i++)
		{
			Destroy(MyItem.transform.GetChild(i).gameObject);
		}
		
		Switch.SetActive(false);
		UI_Bottom.SetActive(true);
		
		Singleton<PP_WorldMap>.Instance.mPP_WorldMap_Ranking_Board.BroadcastMessage_ChangeOrientation();
		
		//Popup에 있던 친구들은 리셋 꼭해주기. 세팅되어있도록..
		mPP_Bottom_Friend.viewType = 0;
		
		//Home으로 갈때 던져줄 메세지
		if(mPP_CallBackDelegate != null)
		{
			// Not cleared after the call, so the stored delegate remains until the next Show
			// method or continue click replaces it.
			mPP_CallBackDelegate();
		}
		
	}
	
	/// <summary>
	/// In tutorial state Tutorial002_2, advances the tutorial through the GamePlay object's checker
	/// when that object exists, then always starts CurrentStageNum.
	/// </summary>
	public void PlayGame()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_2){
			
			GameObject mGamePlay = GameObject.Find("GamePlay");
			
			if(mGamePlay != null)
			{
				PP_GamePlay mPP_GamePlay= mGamePlay.GetComponent<PP_GamePlay>();
				mPP_GamePlay.mTutorialChecker.FirstOrNextShowTutorial();
			}
		}
		
		mGameStartManager.GameStart(CurrentStageNum);
	}
	
	
	
	//비용결재로 아이템 구매하기.
	public void BuyItem_Laddle()
	{
		// Each buy button sends a credit exchange request of type "item" with its own item id and
		// this popup's name as the source tag.
		Protocol_Exchange_Credit.Request("item","1","Popup_RankAndStage");
	}
	
	public void BuyItem_Champagne()
	{
		Protocol_Exchange_Credit.Request("item","2","Popup_RankAndStage");
	}
	
	public void BuyItem_ColorPot()
	{
		Protocol_Exchange_Credit.Request("item","4","Popup_RankAndStage");
	}
	
	public void BuyItem_Whisk()
	{
		Protocol_Exchange_Credit.Request("item","5","Popup_RankAndStage");
	}
	
	// Clear
	public void Click_Continue_LevelComplete() {
		// Plays a click sound before ReturnWorldMap plays its own click and open/close sounds; the
		// success callback runs after the close.
		PP_SoundManager.PlaySound_ButtonClick();
		
		ReturnWorldMap();
	}
	// Clear close
	public void Click_Close_LevelComplete() {
		PP_SoundManager.PlaySound_ButtonClick();
		ReturnWorldMap();
	}
	// Clear share pudding
	public void Click_CheckBox_LevelComplete_ShareCoin() {
		// The check mark and the label move together: checked shows SHARE and unchecked shows
		// CONTINUE.
		if( GameClear_check_1.activeSelf )
		{
			GameClear_check_1.SetActive(false);
			ContinueText.text="CONTINUE";
		}
		else
		{
			GameClear_check_1.SetActive(true);
			ContinueText.text="SHARE";
		}
	}
	
	// fail continue
	public void Click_Continue_LevelFailed() {
		
		PP_SoundManager.PlaySound_ButtonClick();
		
		// Replacing the callback means the one passed to ShowFailPopUp is not run, and closing
		// reopens the pre-play panel instead.
		mPP_CallBackDelegate = ReplayShowPopUp;
		ReturnWorldMap();
	}
	
	//재시작할때 아이템 보이게.
	private void ReplayShowPopUp()
	{
		// Syncing CurrentStageNum makes PlayGame restart the stage just played; stars come from
		// saved preferences for that stage.
		CurrentStageNum = PP_GamePlayDatas.GameStageNum;
		ShowPopup(PP_GamePlayDatas.GameStageNum, PP_PreferenceManager.GetStarCount(PP_GamePlayDatas.GameStageNum));
	}
	
}
