/*
 * Runs a lobby settings popup that slides in from the left and shows on/off button pairs matching
 * the saved preferences. The player can toggle music, effect sounds and two notification options,
 * and each toggle stores the new value and refreshes the buttons. ShowPopup and ClosePopup share
 * the isTween flag, so a second open or close is ignored while a slide is running. They also
 * bracket the popup's life with AddTouch and RemoveTouch under this object's name. Sound toggles
 * change the audio category volume, store the choice, then call SetButtons to redraw every pair
 * from the stored values.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class PP_Popup_Setting_Lobby : MonoBehaviour {
	public GameObject Main;
	public GameObject Switch;

	//EffectSound
	public GameObject btn_EffectOn;
	public GameObject btn_EffectOff;

	// sound
	public GameObject btn_SoundOff;
	public GameObject btn_SoundOn;
		
	//Macro
	public GameObject Noti_Extend;
	public GameObject Noti_Normal;

	//Scroll
	public GameObject Scroll_Tumb;
	public tk2dUIScrollableArea Panel_Scroll;
	public Transform Content_Transform;
	public Transform Bar_Transform;

	//3명 Full 라이프
	public GameObject btn_NotiLifeOn;
	public GameObject btn_NotiLifeOff;
	//다음 라이프충전시 알림
	public GameObject btn_NotiStageOn;
	public GameObject btn_NotiStageOff;

	/// <summary>
	/// Set while the open slide runs; TweenComp or CloseTweenComplete clears it.
	/// </summary>
	private bool isTween = false;
	private bool isNotiExtend = true;

	// Use this for initialization
	void Start () {
		isNotiExtend = true;
		isTween = false;
	}
	
	/// <summary>
	/// Returns early while a slide is running. Buttons are synced before the panel is placed at x =
	/// -900 and eased to the origin over StaticSet.PopUpOpenTime with an overshoot, so no stale
	/// button state shows during the slide.
	/// </summary>
	public void ShowPopup()
	{
		if (isTween == true) {
			return;
		}
		
		PP_ChapterMover.AddTouch(gameObject.name);
		PP_SoundManager.PlaySound_ButtonClick ();
		PP_SoundManager.PlaySound_PopUpOpenClose ();
		
		SetButtons();

		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive (true);

		isTween = true;
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, 
		           new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete (TweenComp));
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show( DorteRiaAnalytics.EventScene_WorldMap ,DorteRiaAnalytics.EventPopUp_Setting );		
	}

	/// <summary>
	/// Acts on the stored music flag: when it is true, Click_Sound_On runs and turns music off;
	/// when it is false, Click_Sound_Off turns music on. The effect button below uses the same
	/// pairing.
	/// </summary>
	public void Click_MusicButton(){
		print ("Click_MusicButton()");
		
		if (PP_PreferenceManager.GetIsMusicSound()) {
			Click_Sound_On();
		}
		else{
			Click_Sound_Off();
		}
	}

	public void Click_EffectSoundButton(){
		print ("Click_EffectSoundButton()");
		
		if(PP_PreferenceManager.GetIsEffectSound()){
			Click_Effect_On();
		}
		else{
			Click_Effect_Off ();
		}
	}

	public void Click_NotificationButton(){
		print ("Click_NotificationButton()");
	}
	
	/// <summary>
	/// HOTween callback for the open slide; until it fires, ShowPopup and ClosePopup both return
	/// without doing anything.
	/// </summary>
	public void TweenComp()
	{
		isTween = false;
	}
	
	/// <summary>
	/// Redraws each on/off pair from PP_PreferenceManager so exactly one button of every pair is
	/// active, and hides the scroll thumb.
	/// </summary>
	private void SetButtons(){
		if (PP_PreferenceManager.GetIsEffectSound()) {
			btn_EffectOn.SetActive (true);
			btn_EffectOff.SetActive (false);
		} else {
			btn_EffectOn.SetActive (false);
			btn_EffectOff.SetActive (true);
		}
		
		if (PP_PreferenceManager.GetIsMusicSound()) {
			btn_SoundOn.SetActive (true);
			btn_SoundOff.SetActive (false);
		} else {
			btn_SoundOn.SetActive (false);
			btn_SoundOff.SetActive (true);
		}
		
		Scroll_Tumb.SetActive(false);
		
		if (PP_PreferenceManager.GetNotification_Life()) {
			btn_NotiLifeOn.SetActive (true);
			btn_NotiLifeOff.SetActive (false);
		} else if (!PP_PreferenceManager.GetNotification_Life()) {
			btn_NotiLifeOn.SetActive (false);
			btn_NotiLifeOff.SetActive (true);
		}
		
		if (PP_PreferenceManager.GetNotification_OpenStage()) {
			btn_NotiStageOn.SetActive (true);
			btn_NotiStageOff.SetActive (false);
		} else if (!PP_PreferenceManager.GetNotification_OpenStage()) {
			btn_NotiStageOn.SetActive (false);
			btn_NotiStageOff.SetActive (true);
		}
	}

	/// <summary>
	/// Flips the full-life notification preference and swaps its button pair directly instead of
	/// calling SetButtons.
	/// </summary>
	public void Click_Noti_FullLife(){
		PP_SoundManager.PlaySound_ButtonClick ();

		if (PP_PreferenceManager.GetNotification_Life()) {
			PP_PreferenceManager.SetNotification_Life(false);
			btn_NotiLifeOn.SetActive (false);
			btn_NotiLifeOff.SetActive (true);
		} else if (!PP_PreferenceManager.GetNotification_Life()) {
			PP_PreferenceManager.SetNotification_Life(true);
			btn_NotiLifeOn.SetActive (true);
			btn_NotiLifeOff.SetActive (false);
		}
	}
	
	public void ClosePopup()
	{
		if (isTween == true) {
			return;
		}
		
		PP_SoundManager.PlaySound_ButtonClick ();
		PP_SoundManager.PlaySound_PopUpOpenClose ();
		
		Main.transform.localPosition = new Vector3(0, 0, 0);
		isTween = true;
		Main.transform.localPosition = new Vector3(900, 0, 0);
		CloseTweenComplete();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close( DorteRiaAnalytics.EventScene_WorldMap ,DorteRiaAnalytics.EventPopUp_Setting );		
	}
	
	/// <summary>
	/// Clears the lock, releases the touch entry added in ShowPopup and hides the Switch object.
	/// </summary>
	void CloseTweenComplete()
	{
		isTween = false;
		PP_ChapterMover.RemoveTouch(gameObject.name);
		Switch.SetActive (false);
	}

	/// <summary>
	/// Sets the BGMs category volume to 0 and stores music as off.
	/// </summary>
	public void Click_Sound_On(){
		PP_SoundManager.PlaySound_ButtonClick ();
		AudioController.SetCategoryVolume("BGMs", 0.0f);
		PP_PreferenceManager.SetIsMusicSound (false);

		SetButtons ();
	}
	
	/// <summary>
	/// Restores BGMs to volume 1 and restarts the background track for the current scene, but only
	/// when that scene is "WorldMap" or "GamePlay".
	/// </summary>
	public void Click_Sound_Off(){
		PP_SoundManager.PlaySound_ButtonClick ();
		AudioController.SetCategoryVolume("BGMs", 1.0f);

		if (PP_SceneManager.CurrentSceneName.Equals ("WorldMap")) {
			PP_SoundManager.PlaySound_BGMLobby();
		}
		
		if (PP_SceneManager.CurrentSceneName.Equals ("GamePlay")) {
			PP_SoundManager.PlaySound_BGMGamePlay();
		}
		
		PP_PreferenceManager.SetIsMusicSound (true);
		SetButtons ();
	}
	
	public void Click_Effect_On(){
		PP_SoundManager.PlaySound_ButtonClick ();
		AudioController.SetCategoryVolume("Effects", 0.0f);
		PP_PreferenceManager.SetIsEffectSound(false);
		
		SetButtons ();
	}
	/// <summary>
	/// Effects are unmuted before the click sound plays, so this click is heard; Click_Effect_On
	/// plays its click before muting.
	/// </summary>
	public void Click_Effect_Off(){
		AudioController.SetCategoryVolume("Effects", 1.0f);
		PP_PreferenceManager.SetIsEffectSound(true);

		SetButtons ();
		PP_SoundManager.PlaySound_ButtonClick ();
	}

	/// <summary>
	/// Application.Quit closes a built player; it does nothing in the editor.
	/// </summary>
	public void Click_Quit(){
		PP_SoundManager.PlaySound_ButtonClick ();
		Application.Quit();
	}

	/// <summary>
	/// Flips the open-stage notification preference, logs the click to analytics and swaps its
	/// button pair.
	/// </summary>
	public void Click_Noti_OpenStage(){
		PP_SoundManager.PlaySound_ButtonClick ();
		
		if (PP_PreferenceManager.GetNotification_OpenStage()) {
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOff);
			
			PP_PreferenceManager.SetNotification_OpenStage(false);
			btn_NotiStageOn.SetActive(false);
			btn_NotiStageOff.SetActive(true);
		} else if (!PP_PreferenceManager.GetNotification_OpenStage()) {
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOn);
			
			PP_PreferenceManager.SetNotification_OpenStage(true);
			btn_NotiStageOn.SetActive(true);
			btn_NotiStageOff.SetActive(false);
		}
	}
}
