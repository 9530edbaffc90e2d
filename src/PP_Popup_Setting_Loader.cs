/*
 * Drives the settings popup. ShowPopup syncs the Facebook label and every on/off button pair with
 * stored preferences, then slides the panel in with HOTween. Each click handler logs an analytics
 * event, plays a click sound, writes the new preference and redraws only its own button pair, so
 * what is shown follows the stored value. The notification area switches between a collapsed and
 * an extended layout tracked in isNotiExtend. ClosePopup hides the panel at once, with no tween.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PP_Popup_Setting_Loader : MonoBehaviour
{
	public GameObject Main;
	public GameObject Switch;
	public GameObject btn_EffectOn;
	public GameObject btn_EffectOff;
	public GameObject btn_SoundOff;
	public GameObject btn_SoundOn;
	public GameObject Noti_Extend;
	public GameObject Noti_Normal;
	public GameObject Scroll_Tumb;
	public tk2dUIScrollableArea Panel_Scroll;
	public Transform Content_Transform;
	public Transform Bar_Transform;
	
	public GameObject btn_NotiLifeOn;
	public GameObject btn_NotiLifeOff;
	public GameObject btn_NotiStageOn;
	public GameObject btn_NotiStageOff;
	
	public tk2dTextMesh FacebookText;
	
	/// <summary>
	/// True while the notification area shows its extended layout. Start resets it,
	/// Click_NotificationButton flips it, and SetNotiExtend only redraws from it, so reopening
	/// keeps the last layout.
	/// </summary>
	bool isNotiExtend;
	bool isTween;


	void Start()
	{
		isNotiExtend = false;
		isTween = false;
	}

	/// <summary>
	/// Finds the FacebookManager object by name on every call, so that object must exist in the
	/// scene. The label reads LOGOUT! while logged in and CONNECT otherwise.
	/// </summary>
	public void SetFacebookType()
	{
		if (GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isLogin == true)
		{
			FacebookText.text = "LOGOUT!";
		}
		else
		{
			FacebookText.text = "CONNECT";
		}
	}

	/// <summary>
	/// The label and buttons are set before Switch is activated, so the first visible frame already
	/// reflects the stored preferences.
	/// </summary>
	public void ShowPopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting);
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();

		SetFacebookType();
		
		SetButtons();
		
		// Puts the panel off screen at x=-900. The tween then moves it to the origin over
		// StaticSet.PopUpOpenTime with an overshooting EaseOutBack.
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);

		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
	}

	void SetEffectSoundButton()
	{
		if (PP_PreferenceManager.GetIsEffectSound() == true)
		{
			btn_EffectOn.SetActive(true);
			btn_EffectOff.SetActive(false);
		}
		else
		{
			btn_EffectOn.SetActive(false);
			btn_EffectOff.SetActive(true);
		}
	}

	void SetMusicSoundButton()
	{
		if (PP_PreferenceManager.GetIsMusicSound() == true)
		{
			btn_SoundOn.SetActive(true);
			btn_SoundOff.SetActive(false);
		}
		else
		{
			btn_SoundOn.SetActive(false);
			btn_SoundOff.SetActive(true);
		}
	}
	
	/// <summary>
	/// Extended: thumb shown, content length 105, content at y=104 and bar at y=-245 (x and z
	/// kept). Collapsed: thumb hidden, length 0, both back at y=0. Click_NotificationButton repeats
	/// these values, so change both together.
	/// </summary>
	void SetNotiExtend()
	{
		if (isNotiExtend == true)
		{
			Scroll_Tumb.SetActive(true);
			
			Noti_Normal.SetActive(false);
			Noti_Extend.SetActive(true);
			Panel_Scroll.ContentLength = 105;
			
			Content_Transform.localPosition = new Vector3(0, 104, 0);
			Bar_Transform.localPosition = new Vector3(Bar_Transform.localPosition.x, -245, Bar_Transform.localPosition.z);
		}
		else if (isNotiExtend == false)
		{
			Scroll_Tumb.SetActive(false);
			
			Noti_Normal.SetActive(true);
			Noti_Extend.SetActive(false);
			Panel_Scroll.ContentLength = 0;
			
			Content_Transform.localPosition = new Vector3(0, 0, 0);
			Bar_Transform.localPosition = new Vector3(Bar_Transform.localPosition.x, 0, Bar_Transform.localPosition.z);
		}
	}
	
	void SetNotiLifeButton()
	{
		if (PP_PreferenceManager.GetNotification_Life() == true)
		{
			btn_NotiLifeOn.SetActive(true);
			btn_NotiLifeOff.SetActive(false);
		}
		else if (PP_PreferenceManager.GetNotification_Life() == false)
		{
			btn_NotiLifeOn.SetActive(false);
			btn_NotiLifeOff.SetActive(true);
		}		
	}
	
	void SetNotiOpenStage()
	{
		if (PP_PreferenceManager.GetNotification_OpenStage() == true)
		{
			btn_NotiStageOn.SetActive(true);
			btn_NotiStageOff.SetActive(false);
		}
		else if (PP_PreferenceManager.GetNotification_OpenStage() == false)
		{
			btn_NotiStageOn.SetActive(false);
			btn_NotiStageOff.SetActive(true);
		}		
	}

	/// <summary>
	/// Called from ShowPopup, so each opening reads the current preferences again.
	/// </summary>
	void SetButtons()
	{
		SetEffectSoundButton();
		SetMusicSoundButton();
		
		SetNotiExtend();
		
		SetNotiLifeButton();
		SetNotiOpenStage();
	}

	/// <summary>
	/// Closing does not tween: the panel jumps to x=900 and CloseTweenComplete hides Switch in the
	/// same call.
	/// </summary>
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting);
		Main.transform.localPosition = new Vector3(900, 0, 0);
		CloseTweenComplete();
	}

	void CloseTweenComplete()
	{
		Switch.SetActive(false);
	}

	/// <summary>
	/// Mutes music: sets the BGMs category volume to 0 and saves false before redrawing the music
	/// buttons.
	/// </summary>
	public void Click_Sound_On()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_SoundOff);
		PP_SoundManager.PlaySound_ButtonClick();
		AudioController.SetCategoryVolume("BGMs", 0f);
		PP_PreferenceManager.SetIsMusicSound(false);
		
		SetMusicSoundButton();
	}

	/// <summary>
	/// Unmutes music at volume 1 and restarts the track for the current scene: lobby music in
	/// Loader, gameplay music in GamePlay, and none in any other scene.
	/// </summary>
	public void Click_Sound_Off()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_SoundOn);
		PP_SoundManager.PlaySound_ButtonClick();
		AudioController.SetCategoryVolume("BGMs", 1f);

		if (PP_SceneManager.CurrentSceneName.Equals("Loader") == true)
		{
			PP_SoundManager.PlaySound_BGMLobby();
		}

		if (PP_SceneManager.CurrentSceneName.Equals("GamePlay") == true)
		{
			PP_SoundManager.PlaySound_BGMGamePlay();
		}

		PP_PreferenceManager.SetIsMusicSound(true);

		SetMusicSoundButton();
	}

	/// <summary>
	/// Mutes effects; the click sound is started before the Effects volume drops to 0.
	/// </summary>
	public void Click_Effect_On()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_EffectOff);
		PP_SoundManager.PlaySound_ButtonClick();
		AudioController.SetCategoryVolume("Effects", 0f);
		PP_PreferenceManager.SetIsEffectSound(false);

		SetEffectSoundButton();
	}
	
	/// <summary>
	/// Unmutes effects; here the click sound comes last, after the Effects volume is back at 1.
	/// </summary>
	public void Click_Effect_Off()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_EffectOn);
		AudioController.SetCategoryVolume("Effects", 1f);
		PP_PreferenceManager.SetIsEffectSound(true);

		SetEffectSoundButton();
		PP_SoundManager.PlaySound_ButtonClick();
	}
	
	public void Click_Quit()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		Application.Quit();
	}
	
	/// <summary>
	/// Single toggle entry: music on leads to Click_Sound_On, which mutes it; music off leads to
	/// Click_Sound_Off, which unmutes it.
	/// </summary>
	public void Click_MusicButton()
	{
		print("Click_MusicButton()");
		
		if (PP_PreferenceManager.GetIsMusicSound() == true)
		{
			Click_Sound_On();
		}
		else
		{
			Click_Sound_Off();
		}
	}
	
	public void Click_EffectSoundButton()
	{
		print("Click_EffectSoundButton()");
		
		if (PP_PreferenceManager.GetIsEffectSound() == true)
		{
			Click_Effect_On();
		}
		else
		{
			Click_Effect_Off();
		}
	}
	
	/// <summary>
	/// Flips isNotiExtend and applies the matching layout in one step, using the same values as
	/// SetNotiExtend.
	/// </summary>
	public void Click_NotificationButton()
	{
		print("Click_NotificationButton()");
		
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification);
		PP_SoundManager.PlaySound_ButtonClick();
		
		if (isNotiExtend == true)
		{
			Scroll_Tumb.SetActive(false);
			
			isNotiExtend = false;
			Noti_Normal.SetActive(true);
			Noti_Extend.SetActive(false);
			Panel_Scroll.ContentLength = 0;
			
			Content_Transform.localPosition = new Vector3(0, 0, 0);
			Bar_Transform.localPosition = new Vector3(Bar_Transform.localPosition.x, 0, Bar_Transform.localPosition.z);
		}
		else if (isNotiExtend == false)
		{
			Scroll_Tumb.SetActive(true);
			
			isNotiExtend = true;
			Noti_Normal.SetActive(false);
			Noti_Extend.SetActive(true);
			Panel_Scroll.ContentLength = 105;
			
			Content_Transform.localPosition = new Vector3(0, 104, 0);
			Bar_Transform.localPosition = new Vector3(Bar_Transform.localPosition.x, -245, Bar_Transform.localPosition.z);
			
		}
		
	}

	public void TweenComp()
	{
		isTween = false;
	}

	/// <summary>
	/// Reads the stored life notification flag, logs the event for the new value, saves the inverse
	/// and sets both buttons directly rather than through SetNotiLifeButton.
	/// </summary>
	public void Click_Noti_FullLife()
	{
		PP_SoundManager.PlaySound_ButtonClick();

		if (PP_PreferenceManager.GetNotification_Life() == true)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOff);
			
			PP_PreferenceManager.SetNotification_Life(false);
			
			btn_NotiLifeOn.SetActive(false);
			btn_NotiLifeOff.SetActive(true);
		}
		else if (PP_PreferenceManager.GetNotification_Life() == false)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOn);
			
			PP_PreferenceManager.SetNotification_Life(true);
			
			btn_NotiLifeOn.SetActive(true);
			btn_NotiLifeOff.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Uses the same toggle pattern for the open-stage notification flag and its two buttons.
	/// </summary>
	public void Click_Noti_OpenStage()
	{
		PP_SoundManager.PlaySound_ButtonClick();

		if (PP_PreferenceManager.GetNotification_OpenStage() == true)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOff);
			
			PP_PreferenceManager.SetNotification_OpenStage(false);
			
			btn_NotiStageOn.SetActive(false);
			btn_NotiStageOff.SetActive(true);
		}
		else if (PP_PreferenceManager.GetNotification_OpenStage() == false)
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_Setting, DorteRiaAnalytics.EventButton_Notification_LifeOn);
			
			PP_PreferenceManager.SetNotification_OpenStage(true);
			
			btn_NotiStageOn.SetActive(true);
			btn_NotiStageOff.SetActive(false);
		}
	}
}
