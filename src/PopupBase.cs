/*
 * Base for sliding popups. ShowPopup marks the popup on, registers a touch under the object's
 * name, stores a close callback, and tweens Main in from 900 units left. ClosePopup snaps Main 900
 * units right without a tween and calls CloseTweenComplete. That method hides Switch, releases the
 * touch, and runs the stored callback. Orientation changes only resize the popup.
 */
using UnityEngine;

using Holoville.HOTween;

public class PopupBase : MonoBehaviour 
{
	public GameObject Switch;
	public GameObject Main;
	public PP_UI_Ruby mGemBox;
	public PP_UI_Coin mCoinBox;
	
	public HeartManager mHeartManager;
	
	public PP_CallBackDelegate mPP_CallBackDelegate = null;
	
	/// <summary>
	/// Horizontal offset that places Main off-screen: negative x before opening, positive x after
	/// closing.
	/// </summary>
	protected const float mHidePos = 900f;
		
	protected bool mIsTween = false;
	
	protected bool mIsOn = false;
	public bool IsOn {
		get {
			return mIsOn;
		}
	}
	
	/// <summary>
	/// Routes through the callback overload, so subclasses that override that overload also gate
	/// this parameterless call.
	/// </summary>
	public virtual void ShowPopup()
	{
		ShowPopup(null);
	}

	/// <summary>
	/// Toggles based on mIsOn, which ShowPopup sets and ClosePopup clears.
	/// </summary>
	public virtual void ReverseState()
	{
		if(mIsOn)
		{
			ClosePopup();
		}
		else
		{
			ShowPopup();
		}
	}
	
	public virtual void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		mIsOn = true;
		
		GameUtility.SetPopupSize(transform);

		PP_SoundManager.PlaySound_PopUpOpenClose ();

		PP_ChapterMover.AddTouch(gameObject.name);
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		PP_GamePlay.RefreshAllSceneText(gameObject);
		
		
		Main.transform.localPosition = new Vector3(-mHidePos, 0f, 0f);
		Switch.SetActive (true);
		// Slides Main from -900 to the origin over StaticSet.PopUpOpenTime seconds, overshooting
		// slightly with EaseOutBack.
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms()
		           	.Prop("localPosition", new Vector3(0f, 0f, 0f))
					.Ease(EaseType.EaseOutBack));
	}
	
	public virtual void ClosePopup()
	{
		mIsOn = false;

		PP_SoundManager.PlaySound_PopUpOpenClose ();

		const float value = mHidePos;
		Main.transform.localPosition = new Vector3(value, 0f, 0f);

		CloseTweenComplete();
	}
	
	protected virtual void CloseTweenComplete()
	{
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		// The callback set by the last ShowPopup runs here on every close.
		if(mPP_CallBackDelegate != null)
			mPP_CallBackDelegate();
	}

	public delegate void PP_CallBackDelegate();

	public virtual void BroadcastMessage_ChangeOrientation()
	{
		GameUtility.SetPopupSize(transform);
	}

	protected virtual void AddStartPopup()
	{
		Singleton<PP_WorldMap>.Instance.mPP_WorldMap_StartPoint.AddShowPopupList();
	}
}
