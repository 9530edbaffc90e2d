/*
 * Drives a per-stage sequence of tutorial popups. Each call to FirstOrNextShowTutorial checks that
 * the current stage has a tutorial not yet marked as played in PlayerPrefs, advances the static
 * CurrentTutorialState by one step, and lets VisibleTutorial clear the tutorial UI root and attach
 * the prefab for the new step. Prefabs are loaded from Resources under a name built from the stage
 * number and step, parented under a root found by name, and then sent an orientation message. When
 * a stage's last step is passed, the stage is recorded as played, the state returns to None and
 * the root is emptied, so later calls for that stage do nothing. Because the state is static it
 * carries across instances, and Managed_Start clears it except at one mid-sequence step of stage
 * 2.
 */
using UnityEngine;

public class TutorialChecker : MonoBehaviour
{
    /// <summary>
    /// Root under which tutorial prefabs are parented. FindTutor overwrites it by name on every
    /// VisibleTutorial call, so a value set in the Inspector only matters to ResetTutorial or
    /// OnApplicationQuit before the first lookup. While it is null, ResetTutor does nothing.
    /// </summary>
    public GameObject UI_Tutorial;
    /// <summary>
    /// Instance created by the latest GetTutorialGO call, kept so
    /// BroadcastMessage_ChangeOrientation can reach it. VisibleTutorial sets it to null before each
    /// redraw, so after a step that loads no prefab (the end of a sequence, or Tutorial002_3) the
    /// broadcast goes nowhere.
    /// </summary>
    private GameObject TutorialGO;

    /// <summary>
    /// Step currently shown. It is static, so every TutorialChecker reads and writes the same value
    /// and it outlives any one instance. Steps are only ever compared by equality, so the numeric
    /// order of the enum values carries no meaning in this class.
    /// </summary>
    public static DefTutorialState CurrentTutorialState = DefTutorialState.None;
    /// <summary>
    /// Steps are named TutorialSSS_K, where SSS is the stage number padded to three digits and K is
    /// the step within that stage. For most steps the name equals the prefab VisibleTutorial loads,
    /// but stage 2 differs: Tutorial002_3 and Tutorial002_5 to Tutorial002_10 load nothing,
    /// Tutorial002_4 loads prefab Tutorial002_3, and Tutorial002_11 loads prefab Tutorial002_4.
    /// </summary>
    public enum DefTutorialState
    {
        None = 0,
        Lobby,          // first map start after the title screen (set by PP_SceneManager, cleared by PP_WorldMap)
        Tutorial001_1,
        Tutorial001_2,
        Tutorial001_3,
        Tutorial002_1,
        Tutorial002_2,
        Tutorial002_3,
        Tutorial002_4,
        Tutorial002_5,
        Tutorial002_6,
        Tutorial002_7,
        Tutorial002_8,
        Tutorial002_9,
        Tutorial002_10,
        Tutorial002_11,
        Tutorial004_1,
        Tutorial005_1,
        Tutorial007_1,
        Tutorial009_1,
        Tutorial009_2,
        Tutorial011_1,
        Tutorial013_1,
        Tutorial015_1,
        Tutorial015_2,
        Tutorial018_1,
        Tutorial020_1,
        Tutorial021_1,
        Tutorial024_1,
        Tutorial031_1,
        Tutorial041_1,
        Tutorial051_1,
        Tutorial061_1,
        Tutorial071_1,
        Tutorial081_1,
        Tutorial091_1,
        Tutorial101_1,
        Tutorial111_1,
        Tutorial121_1,
        Tutorial131_1,
        Tutorial141_1,
        Tutorial151_1,
        Tutorial171_1,
        Tutorial191_1,
        Tutorial211_1,
        Tutorial231_1,
        Tutorial251_1,
        Tutorial271_1,
        Tutorial291_1,
        Tutorial341_1,
        Tutorial741_1,
        Tutorial781_1,
        Tutorial841_1,
    };

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /*
     * 해당 튜토리얼을 플레이했는지 확인 > PlayerPrefs에 저장되어있는 값으로
     */ 
    public static int GetPlayTutorial(int stageNum)
    {
        // Reads the played flag for a stage; for example, stage 15 reads key PlayTutorial_15. A
        // key that was never written yields the default 0, meaning not yet played, and
        // SetPlayTutorial writes 1.
        return PlayerPrefs.GetInt("PlayTutorial_" + stageNum, 0);
    }
    /*
     * 초기화
     */ 
    public void Managed_Start()
    {
        // Tutorial002_3 survives this reset. At that step stage 2 has already shown its world-map
        // popups, so keeping it means the next FirstOrNextShowTutorial moves straight to
        // Tutorial002_4 instead of restarting the stage from Tutorial002_1.
        if (CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_3) {
            // Not Reset
        }
		else
		{
			// Clearing any other leftover step matters because FirstOrNextShowTutorial only
			// advances from steps that belong to the current stage. A stale value such as
			// Tutorial009_1 while in stage 1 matches no branch, and no tutorial would start.
			CurrentTutorialState = TutorialChecker.DefTutorialState.None;
		}
    }
    /*
     * 튜토리얼을 보여준다.
     */
    public void FirstOrNextShowTutorial()
    {
        // Nothing runs unless the stage is one of those listed in CheckTutorial and its
        // PlayerPrefs flag is still 0. Once a sequence finishes, SetPlayTutorial makes this false
        // for that stage from then on.
        bool checkTuto = CheckTutorial();
        if (checkTuto)
        {
            // Each stage branch needs GameStageNum and the game_level string to name the same
            // stage, for example GameStageNum 1 with game_level "1"; if they disagree, no branch
            // runs. Within a branch, each call moves the state one step forward and redraws, and a
            // state that belongs to no step of this stage leaves everything unchanged.
            if (PP_GamePlayDatas.GameStageNum == 1 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("1"))
            {
                // Stage 1 runs three prefabs in turn: the first, second and third calls show
                // Tutorial001_1, Tutorial001_2 and Tutorial001_3 under UI_Tutorial, and the fourth
                // call marks the stage played.
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial001_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial001_1)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial001_2;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial001_2)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial001_3;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial001_3)
                {
                    // Closing pattern shared by every stage: mark the stage played, return to
                    // None, then redraw. With state None the redraw only empties the tutorial root
                    // and attaches nothing.
                    SetPlayTutorial(1);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 2 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("2"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    // When stage 2 is entered directly in the GamePlay scene, it skips its first
                    // steps. Trace: state None becomes Tutorial002_3; the recursive call sees the
                    // same stage and the same flag, takes the Tutorial002_3 branch, sets
                    // Tutorial002_4 and shows prefab Tutorial002_3 under UI_Tutorial.
                    if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
                    {
                        CurrentTutorialState = DefTutorialState.Tutorial002_3;
                        // The recursion ends after one level because the state is no longer None
                        // on the second pass.
                        FirstOrNextShowTutorial();
                    }
                    else
                    {
                        // Outside GamePlay the sequence starts at step 1, and FindTutor sends
                        // Tutorial002_1 and Tutorial002_2 to the UI_Tutorial_WorldMap root.
                        CurrentTutorialState = DefTutorialState.Tutorial002_1;
                        VisibleTutorial();
                    }
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_1)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_2;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_2)
                {
                    // Tutorial002_3 attaches no prefab, so this redraw only finds the world-map
                    // root and clears it.
                    CurrentTutorialState = DefTutorialState.Tutorial002_3;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_3)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_4;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_4)
                {
                    // Steps Tutorial002_5 through Tutorial002_10 advance the state without calling
                    // VisibleTutorial. Prefab Tutorial002_3, shown at Tutorial002_4, stays on
                    // screen, and TutorialGO still points to it across these calls. The seventh
                    // call after reaching Tutorial002_4 is the one that replaces it.
                    CurrentTutorialState = DefTutorialState.Tutorial002_5;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_5)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_6;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_6)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_7;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_7)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_8;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_8)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_9;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_9)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_10;
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_10)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial002_11;
                    // The only redraw after Tutorial002_4; it shows prefab Tutorial002_4 under
                    // UI_Tutorial, and the following call closes stage 2.
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial002_11)
                {
                    SetPlayTutorial(2);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 4 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("4"))
            {
                // Single-step pattern used by most stages: the first call shows the one prefab,
                // and the second marks the stage played and clears it. For stage 4, FindTutor
                // picks the world-map root by stage number, so both the show and the clear act on
                // UI_Tutorial_WorldMap.
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial004_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial004_1)
                {
                    SetPlayTutorial(4);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 5 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("5"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial005_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial005_1)
                {
                    SetPlayTutorial(5);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 7 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("7"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial007_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial007_1)
                {
                    SetPlayTutorial(7);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 9 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("9"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    // Stage 9 has two steps, so its third call closes the sequence.
                    CurrentTutorialState = DefTutorialState.Tutorial009_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial009_1)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial009_2;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial009_2)
                {
                    SetPlayTutorial(9);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
					// After stage 9 finishes, an active object named BT_Itm_hammer with a
					// BoxCollider must exist, otherwise this lookup throws. Its collider center is
					// set to (0.5, 0.5, -50) in that object's local space.
					GameObject.Find ("BT_Itm_hammer").GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -50.0f);
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 11 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("11"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial011_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial011_1)
                {
                    SetPlayTutorial(11);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 13 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("13"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    // Like stage 4, stage 13 is routed to UI_Tutorial_WorldMap by FindTutor,
                    // whatever the step.
                    CurrentTutorialState = DefTutorialState.Tutorial013_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial013_1)
                {
                    SetPlayTutorial(13);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 15 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("15"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    // Stage 15 also has two steps before its closing call.
                    CurrentTutorialState = DefTutorialState.Tutorial015_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial015_1)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial015_2;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial015_2)
                {
                    SetPlayTutorial(15);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
					// Same collider change as stage 9, applied to BT_Itm_wand once both stage 15
					// steps are done.
					GameObject.Find ("BT_Itm_wand").GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -50.0f);
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 18 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("18"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial018_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial018_1)
                {
                    SetPlayTutorial(18);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
					// Stage 18 repeats the collider change for BT_Itm_swap after its single step.
					GameObject.Find ("BT_Itm_swap").GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -50.0f);
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 20 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("20"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial020_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial020_1)
                {
                    SetPlayTutorial(20);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 21 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("21"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    // Stage 21 is the third stage that FindTutor sends to the world-map root by
                    // stage number.
                    CurrentTutorialState = DefTutorialState.Tutorial021_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial021_1)
                {
                    SetPlayTutorial(21);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 24 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("24"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial024_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial024_1)
                {
                    SetPlayTutorial(24);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 31 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("31"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial031_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial031_1)
                {
                    SetPlayTutorial(31);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 41 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("41"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial041_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial041_1)
                {
                    SetPlayTutorial(41);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 51 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("51"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial051_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial051_1)
                {
                    SetPlayTutorial(51);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 61 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("61"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial061_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial061_1)
                {
                    SetPlayTutorial(61);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 71 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("71"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial071_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial071_1)
                {
                    SetPlayTutorial(71);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 81 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("81"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial081_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial081_1)
                {
                    SetPlayTutorial(81);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 91 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("91"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial091_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial091_1)
                {
                    SetPlayTutorial(91);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 101 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("101"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial101_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial101_1)
                {
                    SetPlayTutorial(101);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 111 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("111"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial111_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial111_1)
                {
                    SetPlayTutorial(111);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 121 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("121"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial121_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial121_1)
                {
                    SetPlayTutorial(121);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 131 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("131"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial131_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial131_1)
                {
                    SetPlayTutorial(131);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 141 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("141"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial141_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial141_1)
                {
                    SetPlayTutorial(141);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 151 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("151"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial151_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial151_1)
                {
                    SetPlayTutorial(151);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 171 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("171"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial171_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial171_1)
                {
                    SetPlayTutorial(171);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 191 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("191"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial191_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial191_1)
                {
                    SetPlayTutorial(191);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 211 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("211"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial211_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial211_1)
                {
                    SetPlayTutorial(211);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 231 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("231"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial231_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial231_1)
                {
                    SetPlayTutorial(231);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 251 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("251"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial251_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial251_1)
                {
                    SetPlayTutorial(251);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 271 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("271"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial271_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial271_1)
                {
                    SetPlayTutorial(271);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 291 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("291"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial291_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial291_1)
                {
                    SetPlayTutorial(291);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 341 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("341"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial341_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial341_1)
                {
                    SetPlayTutorial(341);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 741 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("741"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial741_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial741_1)
                {
                    SetPlayTutorial(741);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 781 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("781"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial781_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial781_1)
                {
                    SetPlayTutorial(781);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
            else if (PP_GamePlayDatas.GameStageNum == 841 &&
                PP_GamePlayDatas.GAMEINFOs.game_level.Equals("841"))
            {
                if (CurrentTutorialState == DefTutorialState.None)
                {
                    CurrentTutorialState = DefTutorialState.Tutorial841_1;
                    VisibleTutorial();
                }
                else if (CurrentTutorialState == DefTutorialState.Tutorial841_1)
                {
                    SetPlayTutorial(841);
                    CurrentTutorialState = DefTutorialState.None;
                    VisibleTutorial();
                }
            }
        }
    }
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /*
     * 보여줄 튜토리얼을 대입
     */
    private void VisibleTutorial()
    {
        // Cleared first so that a step which loads no prefab leaves no stale target for
        // BroadcastMessage_ChangeOrientation.
        TutorialGO = null;
        // Order matters: FindTutor must pick the root for the new state before ResetTutor empties
        // it and before SetSrcPos parents under it.
        FindTutor();
        // Removes whatever the root held, so only the tutorial attached in this call remains.
        // Unity carries out Destroy at the end of the frame, so the old children briefly coexist
        // with the new one.
        ResetTutor();

        // None attaches nothing and leaves the root empty, which is how every finished sequence
        // clears its last popup. Lobby has no branch in this chain, so it behaves the same way.
        if (CurrentTutorialState == DefTutorialState.None)
        {
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial001_1)
        {
            // Each branch loads the prefab named by stage and step and attaches it; for example,
            // Tutorial001_1 loads Resources path Tutorial/Tutorial001_1.
            SetSrcPos(GetTutorialGO(1, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial001_2)
        {
            SetSrcPos(GetTutorialGO(1, 2));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial001_3)
        {
            SetSrcPos(GetTutorialGO(1, 3));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_1)
        {
            SetSrcPos(GetTutorialGO(2, 1));
        } 
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_2)
        {
            SetSrcPos(GetTutorialGO(2, 2));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_3)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_4)
        {
            // Step numbers diverge from prefab numbers here: state Tutorial002_4 loads prefab
            // Tutorial002_3.
            SetSrcPos(GetTutorialGO(2, 3));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_5)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_6)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_7)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_8)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_9)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_10)
        {

        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial002_11)
        {
            // State Tutorial002_11 loads prefab Tutorial002_4.
            SetSrcPos(GetTutorialGO(2, 4));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial004_1)
        {
            SetSrcPos(GetTutorialGO(4, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial005_1)
        {
            SetSrcPos(GetTutorialGO(5, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial007_1)
        {
            SetSrcPos(GetTutorialGO(7, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial009_1)
        {
            SetSrcPos(GetTutorialGO(9, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial009_2)
        {
            SetSrcPos(GetTutorialGO(9, 2));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial011_1)
        {
            SetSrcPos(GetTutorialGO(11, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial013_1)
        {
            SetSrcPos(GetTutorialGO(13, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial015_1)
        {
            SetSrcPos(GetTutorialGO(15, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial015_2)
        {
            SetSrcPos(GetTutorialGO(15, 2));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial018_1)
        {
            SetSrcPos(GetTutorialGO(18, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial020_1)
        {
            SetSrcPos(GetTutorialGO(20, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial021_1)
        {
            SetSrcPos(GetTutorialGO(21, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial024_1)
        {
            SetSrcPos(GetTutorialGO(24, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial031_1)
        {
            SetSrcPos(GetTutorialGO(31, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial041_1)
        {
            SetSrcPos(GetTutorialGO(41, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial051_1)
        {
            SetSrcPos(GetTutorialGO(51, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial061_1)
        {
            SetSrcPos(GetTutorialGO(61, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial071_1)
        {
            SetSrcPos(GetTutorialGO(71, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial081_1)
        {
            SetSrcPos(GetTutorialGO(81, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial091_1)
        {
            SetSrcPos(GetTutorialGO(91, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial101_1)
        {
            SetSrcPos(GetTutorialGO(101, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial111_1)
        {
            SetSrcPos(GetTutorialGO(111, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial121_1)
        {
            SetSrcPos(GetTutorialGO(121, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial131_1)
        {
            SetSrcPos(GetTutorialGO(131, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial141_1)
        {
            SetSrcPos(GetTutorialGO(141, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial151_1)
        {
            SetSrcPos(GetTutorialGO(151, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial171_1)
        {
            SetSrcPos(GetTutorialGO(171, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial191_1)
        {
            SetSrcPos(GetTutorialGO(191, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial211_1)
        {
            SetSrcPos(GetTutorialGO(211, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial231_1)
        {
            SetSrcPos(GetTutorialGO(231, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial251_1)
        {
            SetSrcPos(GetTutorialGO(251, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial271_1)
        {
            SetSrcPos(GetTutorialGO(271, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial291_1)
        {
            SetSrcPos(GetTutorialGO(291, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial341_1)
        {
            SetSrcPos(GetTutorialGO(341, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial741_1)
        {
            SetSrcPos(GetTutorialGO(741, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial781_1)
        {
            SetSrcPos(GetTutorialGO(781, 1));
        }
        else if (CurrentTutorialState == DefTutorialState.Tutorial841_1)
        {
            SetSrcPos(GetTutorialGO(841, 1));
        }
    }
    /*
     * 튜토리얼 UI를 찾는다.
     */
    private void FindTutor()
    {
        // The world-map root is chosen for the first three stage 2 steps by state, and for stages
        // 4, 13 and 21 by stage number whatever the state, so their closing None redraw also
        // clears the world-map root. Everything else uses UI_Tutorial, including stage 2 from
        // Tutorial002_4 on and its final None redraw.
        if (CurrentTutorialState == DefTutorialState.Tutorial002_1 ||
            CurrentTutorialState == DefTutorialState.Tutorial002_2 ||
            CurrentTutorialState == DefTutorialState.Tutorial002_3 ||
            PP_GamePlayDatas.GameStageNum == 4 ||
            PP_GamePlayDatas.GameStageNum == 13 ||
            PP_GamePlayDatas.GameStageNum == 21)
        {
            // GameObject.Find only returns active objects and yields null when none matches. The
            // named root must therefore be active in the scene whenever a prefab is to be
            // attached, because SetSrcPos parents under it.
            UI_Tutorial = GameObject.Find("UI_Tutorial_WorldMap");
        }
        else
        {
            UI_Tutorial = GameObject.Find("UI_Tutorial");
        }
    }
    /*
     * 튜토리얼 초기화
     */ 
    public void ResetTutorial()
    {
        // Public entry that only clears the children of the current root. It leaves
        // CurrentTutorialState and the PlayerPrefs flags as they are, so the next
        // FirstOrNextShowTutorial advances from the step that was showing.
        ResetTutor();
    }
    void OnApplicationQuit()
    {
        // Unity calls this on quit. It removes the attached tutorial children of the last root
        // found, without changing the state or the flags.
        ResetTutorial();
    }
    /*
     * 튜토리얼 제거
     */
    private void ResetTutor()
    {
        if (null == UI_Tutorial)
        {
            return;
        }

        // The count is read once. Because Destroy only takes effect at the end of the frame, the
        // children stay in place during the loop, and GetChild(i) stays valid for every i below
        // tc.
        int tc = UI_Tutorial.transform.childCount;
        for(int i =0; i < tc; i++)
        {
            Destroy(UI_Tutorial.transform.GetChild(i).gameObject);
        }

    }
    /*
     * 튜토리얼 보여주기
     */
    private void SetSrcPos(GameObject _go)
    {
        // Assigning transform.parent keeps the instance's world placement, so the local values are
        // overwritten next. Scale is forced to 1, while local x and y keep whatever the
        // world-space position converts to under the root.
        _go.transform.parent = UI_Tutorial.transform;
        _go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Zeroing only the local z puts the popup in the root's local XY plane without moving it
        // sideways.
        _go.transform.localPosition = new Vector3(_go.transform.localPosition.x, _go.transform.localPosition.y, 0.0f);
        // Sends the orientation message to the new instance, since GetTutorialGO has just stored
        // it in TutorialGO.
        BroadcastMessage_ChangeOrientation();
    }
    /*
     * 있는 튜토리얼인지 체크
     */
    private bool CheckTutorial()
    {
        // Stays false for any stage outside the list, in which case FirstOrNextShowTutorial does
        // nothing.
        bool retValueB = false;

        // These are 37 stages, and the list must stay in step with the stage branches in
        // FirstOrNextShowTutorial, the branches in VisibleTutorial, the enum and the prefabs under
        // Resources/Tutorial. A stage listed here without a branch passes the check and still
        // shows nothing.
        if (PP_GamePlayDatas.GameStageNum == 1 ||
            PP_GamePlayDatas.GameStageNum == 2 ||
            PP_GamePlayDatas.GameStageNum == 4 ||
            PP_GamePlayDatas.GameStageNum == 5 ||
            PP_GamePlayDatas.GameStageNum == 7 ||
            PP_GamePlayDatas.GameStageNum == 9 ||
            PP_GamePlayDatas.GameStageNum == 11 ||
            PP_GamePlayDatas.GameStageNum == 13 ||
            PP_GamePlayDatas.GameStageNum == 15 ||
            PP_GamePlayDatas.GameStageNum == 18 ||
            PP_GamePlayDatas.GameStageNum == 20 ||
            PP_GamePlayDatas.GameStageNum == 21 ||
            PP_GamePlayDatas.GameStageNum == 24 ||
            PP_GamePlayDatas.GameStageNum == 31 ||
            PP_GamePlayDatas.GameStageNum == 41 ||
            PP_GamePlayDatas.GameStageNum == 51 ||
            PP_GamePlayDatas.GameStageNum == 61 ||
            PP_GamePlayDatas.GameStageNum == 71 ||
            PP_GamePlayDatas.GameStageNum == 81 ||
            PP_GamePlayDatas.GameStageNum == 91 ||
            PP_GamePlayDatas.GameStageNum == 101 ||
            PP_GamePlayDatas.GameStageNum == 111 ||
            PP_GamePlayDatas.GameStageNum == 121 ||
            PP_GamePlayDatas.GameStageNum == 131 ||
            PP_GamePlayDatas.GameStageNum == 141 ||
            PP_GamePlayDatas.GameStageNum == 151 ||
            PP_GamePlayDatas.GameStageNum == 171 ||
            PP_GamePlayDatas.GameStageNum == 191 ||
            PP_GamePlayDatas.GameStageNum == 211 ||
            PP_GamePlayDatas.GameStageNum == 231 ||
            PP_GamePlayDatas.GameStageNum == 251 ||
            PP_GamePlayDatas.GameStageNum == 271 ||
            PP_GamePlayDatas.GameStageNum == 291 ||
            PP_GamePlayDatas.GameStageNum == 341 ||
            PP_GamePlayDatas.GameStageNum == 741 ||
            PP_GamePlayDatas.GameStageNum == 781 ||
            PP_GamePlayDatas.GameStageNum == 841)
        {
            // 안 한 튜토리얼이면...
            if (GetPlayTutorial(PP_GamePlayDatas.GameStageNum) == 0)
            {
                // True only while the flag is 0, that is, the stage's key was never written. Any
                // other stored value, such as the 1 written by SetPlayTutorial, counts as played.
                retValueB = true;
            }
            
        }
        return retValueB;
    }
    /*
     * 플레이한 튜토리얼 저장
     */
    private void SetPlayTutorial(int stageNum)
    {
        // Writes 1 under key PlayTutorial_ followed by the stage number; for example,
        // PlayTutorial_9 is set after stage 9. GetPlayTutorial and CheckTutorial read this same
        // key.
        PlayerPrefs.SetInt("PlayTutorial_" + stageNum, 1);
    }

    /*
    * 프리팹 불러오기
    */
    private GameObject GetTutorialGO(int stageNum, int count)
    {
        // Pads the stage number to three digits: 9 becomes 009, 41 becomes 041, and 341 stays 341.
        string str = string.Empty;
        if (stageNum < 10)
            str = "00" + stageNum.ToString();
        else if (stageNum < 100)
            str = "0" + stageNum.ToString();
        else
            str = stageNum.ToString();

        // The step is appended without padding, so (15, 2) gives Tutorial015_2 and the loaded path
        // is Tutorial/Tutorial015_2.
        string tutorStr = "Tutorial" + str + "_" + count;

        // Loads from any Resources folder. A prefab must exist at exactly this path, since a
        // missing one gives null and Instantiate cannot copy null.
        GameObject obj = Resources.Load("Tutorial/" + tutorStr) as GameObject;
        GameObject inst = Instantiate(obj) as GameObject;
        // Stored so that BroadcastMessage_ChangeOrientation targets this instance; the caller,
        // SetSrcPos, then parents it under the root.
        TutorialGO = inst;
        return inst;
    }

    /// <summary>
    /// Public, so callers outside this class can forward an orientation change as well. Within this
    /// class, SetSrcPos calls it right after attaching a prefab.
    /// </summary>
    public void BroadcastMessage_ChangeOrientation()
    {
        if (TutorialGO != null)
        {
            // SendMessage invokes a method named BroadcastMessage_ChangeOrientation on the
            // components of the tutorial's own GameObject only, not its children.
            // DontRequireReceiver means a prefab without such a method is skipped without error.
            TutorialGO.SendMessage("BroadcastMessage_ChangeOrientation", SendMessageOptions.DontRequireReceiver);
        }
    }
}
