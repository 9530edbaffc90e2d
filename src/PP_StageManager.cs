/*
 * Runs the world-map step after a level clear: stars for the stage just played, then, unless a
 * treasure-box requirement holds it back, the level ball on the next stage and a new starting
 * point, and finally the callback stored by MoveNextStage.
 */
using UnityEngine;
using System;
using System.Collections;

public class PP_StageManager : MonoBehaviour {
    public PP_ChapterMover mPP_ChapterMover;
    public PP_StartingPointChecker mPP_StartingPointChecker;

    public delegate void PP_CallBackDelegate();
    public PP_CallBackDelegate mPP_CallBackDelegate;

    public void MoveNextStage(PP_CallBackDelegate _mPP_CallBackDelegate) {
        mPP_CallBackDelegate = _mPP_CallBackDelegate;
        StartCoroutine("MoveNextStage_Coroutine");
    }

    private IEnumerator MoveNextStage_Coroutine() {
        int gamelevel = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level);
        gamelevel = gamelevel - 1;

        GameObject.Find("Stage_" + gamelevel).GetComponent<PP_Stage_X>().SetStars();
        PP_SoundManager.PlaySound_GetStars();

        bool isOpen = true;

        // Only every tenth stage, coming from Loader or GamePlay, can be held. Example: game_level
        // "21" sets stars on Stage_20, and the first unopened box requiring "21" keeps stage 21
        // closed.
        if(gamelevel % 10 == 0) {
            if(PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay")) {
                foreach (PP_TBOX mPP_TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs) {
                    if (mPP_TBOX.opened.Equals("false")) {

                        if (mPP_TBOX.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level)) {
                            isOpen = false;
                        }
                        break;
                    }
                }
            }
        }

        if (isOpen) {
            gamelevel = gamelevel + 1;
            GameObject.Find("Stage_" + gamelevel).GetComponent<PP_Stage_X>().SetLevelBall();

            mPP_StartingPointChecker.SetStartingPoint();
            PP_SoundManager.PlaySound_LevelClear();
        }

        yield return null;
        // Runs one frame later with no null check.
        mPP_CallBackDelegate();
    }
}
