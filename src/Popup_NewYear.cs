/*
 * New Year gift popup, opened through ShowPopup with a callback that runs when the popup closes.
 * The get-gift button sends a reward request that names this object and
 * "Click_GetFreeGift_Complete" as the method to call when it succeeds. That method swaps the box
 * for the item, plays a collect animation that is hidden again after 0.3 s, swaps the gift button
 * for Okay, and adds 3 to the count of item index 4 locally. NetworkFail only closes the popup.
 * Opening slides in on a tween that blocks show and close until it ends, and closing is immediate.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class Popup_NewYear : MonoBehaviour
{	
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate 	mPP_CallBackDelegate;
	
	public GameObject Switch;
	public GameObject Main;	
	
	public GameObject Box;
	public GameObject Ani_collect;
	public GameObject Item;
	public GameObject btn_getFreeGift;
	public GameObject btn_Okay;
	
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
	
	
	#region Click_Ok
	public void Click_GetFreeGift()
	{
		PP_Protocol_NewYearReward.Request(gameObject.name, "Click_GetFreeGift_Complete");
	}
	
	public void Click_GetFreeGift_Complete()
	{
		print("Click_GetFreeGift_Complete");
		Box.SetActive(false);
		Item.SetActive(true);
		Ani_collect.SetActive(true);
		Ani_collect.GetComponent<Animator>().Play("Anim_collect");
		
		btn_getFreeGift.SetActive(false);
		btn_Okay.SetActive(true);
		
		StartCoroutine("DeleteAnim");
		
		// leftCount is stored as a string, so "2" becomes "5"; index 4 is fixed.
		PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount) + 3).ToString();
	}
	
	private IEnumerator DeleteAnim()
	{
		// Gives the collect animation 0.3 s on screen before its object is switched off.
		yield return new WaitForSeconds(0.3f);
		
		Ani_collect.SetActive(false);
	}
	
	public void NetworkFail()
	{
		ClosePopUp();
	}
	#endregion
	

	#region PopUp
	public void ShowPopUp()
	{
		if(isTween)
			return;
		
		// The touch entry keyed by this object's name is removed in CloseTweenComplete.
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
		
		// No close animation: the panel jumps to +900 and cleanup runs at once.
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
		
		// The callback is not cleared, so every later close runs it again unless ShowPopup
		// replaces it.
		if(mPP_CallBackDelegate != null)
		{
			mPP_CallBackDelegate();
		}
	}
	#endregion
}
