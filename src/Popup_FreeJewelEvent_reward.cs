/*
 * Shows the free jewel reward panel with a slide-in tween. Closing it hides the panel, removes its
 * touch entry and calls LoginRewardManager.EndLogic to continue that flow.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_FreeJewelEvent_reward : MonoBehaviour {
	public LoginRewardManager mLoginRewardManager;
	
	public GameObject Switch;
	public GameObject Main;
	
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
		
		// The panel jumps off-screen with no tween before cleanup.
		Main.transform.localPosition = new Vector3(900,0,0);
		CloseTweenComplete();	
	}
	void CloseTweenComplete(){
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(name);
		
		mLoginRewardManager.EndLogic();
	}
}
