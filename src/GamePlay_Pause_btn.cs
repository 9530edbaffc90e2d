using UnityEngine;

public class GamePlay_Pause_btn : MonoBehaviour
{
	public GamePlay_PopUp_GamePause mGamePlay_PopUp_GamePause ;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void ButtonClick ()
	{
		// Locks block touches while paused; ClickContinue releases the same key.
		PP_PuddingTouchManager.AddTouch ("GamePlay_PopUp_GamePause") ;
		mGamePlay_PopUp_GamePause.ShowPopUp () ;
	}
}
