/*
 * In-game settings popup that toggles music and effect sound preferences and offers continue,
 * retry and exit. Opening moves Main to x=900 and tweens it to the origin; closing jumps it to
 * -900, hides Switch at once and then runs the stored callback. Retry and exit both report a
 * "fail" game end with the current score and return to WorldMap. Managed_Start must run first so
 * Switch starts hidden.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_Popup_Setting_Ingame : MonoBehaviour {
	
	/// <summary>
	/// Set only by the parameterless ShowPopup and cleared on close; it keeps ShowPopup_Force from
	/// reopening an open popup.
	/// </summary>
	private bool isPopUpOpen;
	
	public delegate void PP_CallBackDelegate();
	
	/// <summary>
	/// Runs once when the popup closes; the parameterless ShowPopup sets it to null.
	/// </summary>
	public PP_CallBackDelegate mPP_CallBackDelegate;

	public HeartManager mHeartManager;
	
	public GameObject Main;
	
	public GameObject Switch;
	
	public PP_PuddingDragManager mPP_PuddingDragManager;
	
	
	public GameObject btn_EffectOn;
	
	public GameObject btn_EffectOff;
	
	public GameObject btn_SoundOff;
	
	public GameObject btn_SoundOn;
	
	public GameObject btn_PurchaseOff;
	
	public GameObject btn_PurchaseOn;

	public PP_GamePlay mPP_GamePlay;

	public Popup_NeedMoreLives mPopup_NeedMoreLives;	public PP_GameClearManager mPP_GameClearManager;
	public PP_Pudding_Mover mPP_Pudding_Mover;
	
	
	/// <summary>
	/// Landscape shrinks the popup to 0.8; other orientations leave the current scale unchanged.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			this.gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Managed_Start(){
		
		isPopUpOpen = false;
		
		Switch.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Unlike the parameterless overload, this one resets drag input but does not set isPopUpOpen
	/// or log a popup-show event.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate){


		PP_SoundManager.PlaySound_PopUpOpenClose();
		mPP_PuddingDragManager.Reset();
		
		
	
		
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		
		Switch.SetActive(true);
		
		SetButtons();
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0,0,0) ).Ease(EaseType.EaseOutBack));
		
	}
	
	public void Click_Retry()
	{
		// Retry records 0 and ClickExit records 2 in Is_Success_GamePlay.
		PP_GamePlayDatas.Is_Success_GamePlay = 0;
		PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(),"fail",mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(),PP_GamePlayDatas.Session_Key);
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
		
		GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().ResetTutorial();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_Retry);
	}
	
	public void Click_PurchaseOff()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		PP_PreferenceManager.SetIsNotification(true);
		
		SetButtons();	
	}
	
	public void Click_PurchaseOn()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		PP_PreferenceManager.SetIsNotification(false);
		
		SetButtons();	
	}
	
	/// <summary>
	/// Named for the button shown while music is on, so clicking it mutes BGMs and stores false.
	/// </summary>
	public void Click_Sound_On()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		AudioController.SetCategoryVolume("BGMs", 0);
		
		PP_PreferenceManager.SetIsMusicSound(false);
		
		SetButtons();	
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_SoundOff);
	}
	
	public void Click_Sound_Off()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		AudioController.SetCategoryVolume("BGMs", 1);
		
		// BGM restarts only for the WorldMap and GamePlay scenes; any other scene gets none.
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap")){
			PP_SoundManager.PlaySound_BGMLobby();
		}
		if(PP_SceneManager.CurrentSceneName.Equals("GamePlay")){
			PP_SoundManager.PlaySound_BGMGamePlay();
		}
		
		
		PP_PreferenceManager.SetIsMusicSound(true);
		
		SetButtons();	
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_SoundOn);
	}	
	public void Click_Effect_On()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		AudioController.SetCategoryVolume("Effects", 0);
		
		PP_PreferenceManager.SetIsEffectSound(false);
		
		SetButtons();	
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_EffectOff);
	}
	
	public void Click_Effect_Off()
	{
		// The click sound plays last, after the effect volume has been restored to 1.
		AudioController.SetCategoryVolume("Effects", 1);
		
		PP_PreferenceManager.SetIsEffectSound(true);
		
		SetButtons();	
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_EffectOn);
		
		PP_SoundManager.PlaySound_ButtonClick();
	}
		
	/// <summary>
	/// Refreshes only the effect and music pairs, showing exactly one button of each pair to match
	/// the stored preference.
	/// </summary>
	private void SetButtons(){

		if(PP_PreferenceManager.GetIsEffectSound()){
			btn_EffectOn.SetActive(true);
			btn_EffectOff.SetActive(false);
		} else {
			btn_EffectOn.SetActive(false);
			btn_EffectOff.SetActive(true);
		}
		
		if(PP_PreferenceManager.GetIsMusicSound()){
			btn_SoundOn.SetActive(true);
			btn_SoundOff.SetActive(false);
		} else {
			btn_SoundOn.SetActive(false);
			btn_SoundOff.SetActive(true);
		}
	}
	public void ShowPopup_Force(){
		
		PP_SoundManager.PlaySound_ButtonClick();
		
		// Opening is refused while puddings parade, while any drag is in progress, while
		// IsDestroyMagicPuddings or IsMove() is false, or while already open.
		if(mPP_GameClearManager.IsParadePudding || mPP_PuddingDragManager.dragPuddingList.Count > 0 || mPP_Pudding_Mover.IsDestroyMagicPuddings==false || mPP_Pudding_Mover.IsMove()==false ||isPopUpOpen)
		{
			return;
		}
		
		ShowPopup();
	}
	
	public void ShowPopup(){

		isPopUpOpen = true;
		PP_SoundManager.PlaySound_PopUpOpenClose();
		SetButtons();
		
		mPP_CallBackDelegate = null;
		
		
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		
		Switch.SetActive(true);
		
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0,0,0) ).Ease(EaseType.EaseOutBack));
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting);
		
	}
	
	public void ClosePopup(){

		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		// No closing tween runs; the panel jumps off screen and CloseTweenComplete is called
		// directly.
		Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
			
		CloseTweenComplete();
		
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting);
			
	}
	
	private void CloseTweenComplete(){
		
		Switch.SetActive(false);
		
		// The callback runs before isPopUpOpen is cleared, so during the callback the popup still
		// counts as open.
		if(mPP_CallBackDelegate != null) {
			mPP_CallBackDelegate();
		}
		
		isPopUpOpen = false;
	}
	
	
	public void ClickContinue(){		
		PP_SoundManager.PlaySound_ButtonClick();
		// Releases the pause touch lock held under this key before closing, so gameplay touches
		// work again.
		PP_PuddingTouchManager.RemoveTouch("GamePlay_PopUp_GamePause");
		ClosePopup();
		
	}
	
	public void ClickExit(){

		PP_SoundManager.PlaySound_ButtonClick();
		PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(),"fail",mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(),PP_GamePlayDatas.Session_Key);
		PP_GamePlayDatas.Is_Success_GamePlay = 2;
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
		
		GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().ResetTutorial();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click (DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_Setting,DorteRiaAnalytics.EventButton_GameQuit);
	}
}
