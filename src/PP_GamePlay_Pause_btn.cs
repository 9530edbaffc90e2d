/*
 * Pause button handler: a click registers the key "GamePlay_PopUp_GamePause" with
 * PP_PuddingTouchManager and then shows the pause popup, whose ClickContinue removes the same key.
 */
using UnityEngine;

public class PP_GamePlay_Pause_btn : MonoBehaviour
{
    public PP_GamePlay_PopUp_GamePause mGamePlay_PopUp_GamePause;
    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

    public void ButtonClick()
    {
        PP_PuddingTouchManager.AddTouch("GamePlay_PopUp_GamePause");
        mGamePlay_PopUp_GamePause.ShowPopUp();
    }

    public void BroadcastMessage_ChangeOrientation()
    {
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
        }
        else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
        {
        }
        
    }
    
}
