using UnityEngine;

public class GameStartManager : MonoBehaviour
{
    public HeartManager mHeartManager;
    public Popup_Common_X Popup_Common_1;

    private int currentStageNum;

    public void GameStart(int _currentStageNum)
    {
        // A value of -1 means no chapter has been played yet, so it is normalised to 0 before
        // starting.
        if(GamePlayDatas.LastPlayChapter == -1)
        {
            GamePlayDatas.LastPlayChapter = 0;
        }


        currentStageNum = _currentStageNum;
        // The request is sent only if a heart could be spent; if not, nothing happens. The scene
        // changes when the server answers.
        if (mHeartManager.UseHeart())
        {
            Protocol_GameStart.Request("GameStartManager", currentStageNum.ToString(), "0", "0", "0", "0");
            GamePlayDatas.GameStageNum = currentStageNum;
        }
    }

    public void Protocol_GameStart_Response(OBTAREX_GameStart xmlOBTAREX_GameStart)
    {
        // A success response stores the session key, then moves to the GamePlay scene through
        // PP_SceneManager.
        if (xmlOBTAREX_GameStart.result.Equals("success"))
        {
            GamePlayDatas.Session_Key = xmlOBTAREX_GameStart.session_key;
            GamePlayDatas.GameStageNum = currentStageNum;

            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("GamePlay");
        }
    }
}
