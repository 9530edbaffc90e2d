using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Christmas event notice, queued after loading while the game info's xmas_event_left_time is not
/// "0" (the same time gives the pre-game boosts their discount). The callback given to ShowPopup
/// runs when it closes.
/// </summary>
public class Popup_Chrismas : MonoBehaviour
{
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate 	mPP_CallBackDelegate;
	
	public GameObject Switch;
	public GameObject Main;
	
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
		
		ShowPopUp();
	}
	#endregion
	
	
	#region PopUp
	public void ShowPopUp()
	{
		if(isTween)
			return;
		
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
}
