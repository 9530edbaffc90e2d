/*
 * Shows a panel that offers a login button and a checkbox. On close, if the box is ticked, it
 * records the guest event reward time with LoginRewardManager. It then always hands control back
 * through LoginRewardManager.EndLogic.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_FreeJewelEvent : MonoBehaviour {
	public Slot_ConnectFacebook mSlot_ConnectFacebook;
	
	public GameObject Switch;
	public GameObject Main;
	
	public GameObject Check_1;
	public LoginRewardManager mLoginRewardManager;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowPopup (){
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(name);
		
		Main.transform.localPosition = new Vector3(-900,0,0);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform,StaticSet.PopUpOpenTime,new TweenParms()
							.Prop("localPosition", new Vector3(0,0,0))
							.Ease(EaseType.EaseOutBounce));
	}
	public void ClosePopup(){
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(900,0,0);
		CloseTweenComplete();	
	}
	public void Click_BT_Login(){
		mSlot_ConnectFacebook.Click_FacebookLogin();
	}
	/// <summary>
	/// Switches the checkbox mark on and off, and the mark's state is read on close.
	/// </summary>
	public void Click_Check(){
		if(Check_1.activeSelf){
			Check_1.SetActive(false);
		}else{
			Check_1.SetActive(true);
		}
	}
	void CloseTweenComplete(){
		
		// The reward time is saved before EndLogic runs.
		if(Check_1.activeSelf){
			mLoginRewardManager.SetGuestEventRewardTime();
		}
		
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(name);
		
		mLoginRewardManager.EndLogic();
	}
}
