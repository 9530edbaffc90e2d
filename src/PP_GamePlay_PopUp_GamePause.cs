/*
 * Pause popup, shown and hidden by toggling Img_Background. Both buttons record PAUSE as the
 * end-log reason. Continue removes the touch key the pause button added and hides the popup. Exit
 * hides it, reports the stage as "fail" with the current score and session key, and moves to the
 * WorldMap scene.
 */
using UnityEngine;

public class PP_GamePlay_PopUp_GamePause : MonoBehaviour
{
    public GameObject Img_Background;
    public PP_GameClearManager mPP_GameClearManager; 
      
    public void ShowPopUp()
    {
        Img_Background.gameObject.SetActive(true);
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void ClickContinue()
    {
        PP_GamePlayDatas.mGameEndLogData.result_reason = (int)PP_DefType.MSG_ID.PAUSE;
        PP_PuddingTouchManager.RemoveTouch("GamePlay_PopUp_GamePause");
        Img_Background.gameObject.SetActive(false);
    }

    public void ClickExit()
    {
        PP_GamePlayDatas.mGameEndLogData.result_reason = (int)PP_DefType.MSG_ID.PAUSE;
        Img_Background.gameObject.SetActive(false);
        // The stage number and score are sent as strings, with the session key held in
        // PP_GamePlayDatas.
        PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(), "fail",
                                    mPP_GameClearManager.mGameScoreManager.CurrentScore.ToString(), PP_GamePlayDatas.Session_Key);   
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
    }
}
