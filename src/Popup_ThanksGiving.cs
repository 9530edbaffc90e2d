/*
 * Thanksgiving event popup. ShowPopup opens it only when the current time is past the ticks stored
 * under "PrefShowThanksGivingEventPopUp_Date", and otherwise runs the callback at once. A checkbox
 * switches the manager's show-popup preference between 0 and 1, and the check mark is set to
 * match. Closing the popup also runs the callback. Opening slides in on a tween that blocks show
 * and close until it ends. The three shop click handlers have empty bodies.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class Popup_ThanksGiving : MonoBehaviour
{
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate 	mPP_CallBackDelegate;
	public GameObject Switch;
	public GameObject Main;
	
	public ThanksGivingEventManager mThanksGivingEventManager;
	
	public GameObject CheckBox;
	public GameObject FullCheckBox;
	
	private bool isTween = false;
	
	#region ChangeOrientation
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
	#endregion
	
	
	#region ShowPopUp
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		// The "0" default for an unset key makes the popup show; a stored time one day ahead hides
		// it until that time passes.
		long time = long.Parse(PlayerPrefs.GetString("PrefShowThanksGivingEventPopUp_Date", "0"));
		print("time = " + time);
		if(DateTime.UtcNow.Ticks > time)
		{
			ShowPopUp();
		}
		else
		{
			mPP_CallBackDelegate();
		}
		
		// Runs after either branch, so FullCheckBox ends up active even right after ShowPopUp has
		// hidden it.
		FullCheckBox.SetActive(true);
	}
	#endregion
	
	
	#region PopUp
	public void ShowPopUp()
	{
		if(isTween)
			return;
		
		FullCheckBox.SetActive(false);
		// The check mark matches the stored preference before the popup slides in.
		SetCheckBox();
		
		PP_ChapterMover.AddTouch(gameObject.name);
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(-900.0f,0.0f,0.0f);
		
		Switch.SetActive(true);
		
		isTween = true;
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f,0.0f,0.0f)).Ease(EaseType.EaseOutBack)
			.OnComplete(TweenComp)
		);
		
		PP_GamePlay.RefreshAllSceneText(gameObject);
	}
	
	public void TweenComp()
	{
		isTween = false;
	}
	
	public void ClosePopUp()
	{
		if(isTween)
			return;
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		isTween = true;
		// No close animation: the panel jumps to +900 and CloseTweenComplete runs at once.
		Main.transform.localPosition = new Vector3(900.0f,0.0f,0.0f);
		CloseTweenComplete();
	}
	
	private void CloseTweenComplete()
	{
		isTween = false;
		Switch.SetActive(false);
		
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		if(mPP_CallBackDelegate != null)
		{
			// The callback is not cleared, so every later close runs it again unless ShowPopup
			// replaces it.
			mPP_CallBackDelegate();
		}
	}
	#endregion
	
	/// <summary>
	/// Switches 1 to 0 and 0 to 1; any other stored value is left as it is.
	/// </summary>
	public void Click_CheckBox()
	{
		if(mThanksGivingEventManager.GetPrefShowEventPopUp() == 1)
		{
			mThanksGivingEventManager.SetPrefShowEventPopUp(0);
		}
		else if(mThanksGivingEventManager.GetPrefShowEventPopUp() == 0)
		{
			mThanksGivingEventManager.SetPrefShowEventPopUp(1);
		}
		SetCheckBox();
	}
	
	/// <summary>
	/// For any value other than 0 or 1, CheckBox keeps its current state.
	/// </summary>
	private void SetCheckBox()
	{
		if(mThanksGivingEventManager.GetPrefShowEventPopUp() == 1)
		{
			CheckBox.SetActive(true);
		}
		else if(mThanksGivingEventManager.GetPrefShowEventPopUp() == 0)
		{
			CheckBox.SetActive(false);
		}
	}
	
	public void Click_LifeShop()
	{
		
	}
	
	public void Click_JewelShop()
	{
		
	}
	
	public void Click_CoinShop()
	{
		
	}
}
