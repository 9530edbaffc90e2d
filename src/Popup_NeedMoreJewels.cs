/*
 * Shows a popup telling the player that more jewels are needed. It slides in, and then either
 * closes or hides itself and opens the ruby popup. Each open, close and store click is logged to
 * analytics, but only in the world map or gameplay scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_NeedMoreJewels : MonoBehaviour
{
	public GameObject		Main;
	public GameObject		Switch;
	
	public PopUp_Ruby		mPopUp_Ruby;
	
	/// <summary>
	/// Scales the whole object, depth included, to 0.8 in landscape; any other orientation keeps
	/// the current scale.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{	
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Starts the panel off screen to the left and springs it to the centre over
	/// StaticSet.PopUpOpenTime; in any scene other than the two named, no log is sent.
	/// </summary>
	public void ShowPopup_()
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.Spring));
		
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreJewels);
		}
		else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreJewels);
		}
	}
	
	/// <summary>
	/// Hides at once with no tween; the x=900 position is replaced on the next open.
	/// </summary>
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
		CloseTweenComplete();
		
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreJewels);
		}
		else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreJewels);
		}
	}
	
	private void CloseTweenComplete()
	{
		Switch.SetActive(false);
	}
	
	/// <summary>
	/// Hides this popup at once and opens the ruby popup through its no-click-sound call, since the
	/// click sound has already played here.
	/// </summary>
	public void Click_GotoStore()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
		Click_GotoStoreTweenComplete();
		
		if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreJewels, DorteRiaAnalytics.EventButton_GoToStore);
		}
		else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreJewels, DorteRiaAnalytics.EventButton_GoToStore);
		}
	}
	
	private void Click_GotoStoreTweenComplete()
	{
		Switch.SetActive(false);
		mPopUp_Ruby.ShowPopUp_NoClickSound();
	}
}
