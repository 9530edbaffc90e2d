using UnityEngine;
using System;
using Holoville.HOTween;

/// <summary>
/// Halloween event popup with a "don't show again today" checkbox whose state is stored by the
/// event manager, and buttons to the event's life, jewel and coin shops.
/// </summary>
public class Popup_Halloween : MonoBehaviour
{
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate 	mPP_CallBackDelegate;
	public GameObject Switch;
	public GameObject Main;
	
	public HalloweenEventManager mHalloweenEventManager;
	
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
	/// <summary>
	/// Skipped until the day stored by the checkbox has passed; the callback then runs at once so
	/// the caller's popup queue goes on.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		// A tick count; the default "0" means the popup shows the first time.
		long time = long.Parse(PlayerPrefs.GetString("PrefShowHalloweenEventPopUp_Date", "0"));
		if(DateTime.UtcNow.Ticks > time)
		{
			ShowPopUp();
		}
		else
		{
			mPP_CallBackDelegate();
		}
		
		FullCheckBox.SetActive(true);
	}
	#endregion
	
	
	#region PopUp
	public void ShowPopUp()
	{
		if(isTween)
			return;
		
		FullCheckBox.SetActive(false);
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
	
	/// <summary>
	/// Also called by the event managers when the event time runs out, so it does nothing while
	/// the popup is already closed.
	/// </summary>
	public void ClosePopUp()
	{
		if(isTween)
			return;
		
		if(!Switch.activeSelf)
			return;
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		isTween = true;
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
			mPP_CallBackDelegate();
		}
	}
	#endregion
	
	/// <summary>
	/// Toggles the stored flag between 0 and 1; setting 1 also stores the date one day ahead.
	/// </summary>
	public void Click_CheckBox()
	{
		if(mHalloweenEventManager.GetPrefShowEventPopUp() == 1)
		{
			mHalloweenEventManager.SetPrefShowEventPopUp(0);
		}
		else if(mHalloweenEventManager.GetPrefShowEventPopUp() == 0)
		{
			mHalloweenEventManager.SetPrefShowEventPopUp(1);
		}
		SetCheckBox();
	}
	
	private void SetCheckBox()
	{
		if(mHalloweenEventManager.GetPrefShowEventPopUp() == 1)
		{
			CheckBox.SetActive(true);
		}
		else if(mHalloweenEventManager.GetPrefShowEventPopUp() == 0)
		{
			CheckBox.SetActive(false);
		}
	}
	
	/// <summary>
	/// The shop opens over this popup; the manager picks the Halloween shop while the event runs.
	/// </summary>
	public void Click_LifeShop()
	{
		mHalloweenEventManager.ShowHeartPopUp();
	}
	
	public void Click_JewelShop()
	{
		mHalloweenEventManager.ShowJewelPopUp();
	}
	
	public void Click_CoinShop()
	{
		mHalloweenEventManager.ShowCoinPopUp();
	}
}
