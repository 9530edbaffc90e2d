/*
 * Stage start popup that shows the stage's clear conditions. ShowPopup looks up the current stage
 * in PP_GamePlayDatas.GAMEINFOs and turns its mission into the conditions to show. It fills the
 * condition icons and labels, and only then activates the background and refreshes the scene text
 * under it.
 */
using UnityEngine;

public class PP_GamePlay_PopUp_GameStart : MonoBehaviour
{
    public GameObject Img_Background;
    public tk2dSlicedSprite Img_clearCondition01, Img_clearCondition02;
    public EasyFontTextMesh Label_ConditionInfo_1, Label_ConditionInfo_2;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void ShowPopup()
    {
        SetStageConditions();

        Img_Background.gameObject.SetActive(true);
        PP_GamePlay.RefreshAllSceneText(Img_Background);
    }

    public void ClosePopup()
    {
        Img_Background.gameObject.SetActive(false);
    }

    private void SetStageConditions()
    {
        int StageNumber = PP_GamePlayDatas.GameStageNum;
        // GameStageNum is 1-based, so stage 1 maps to GAMEs[0].
        PP_GAME CurGameInfo = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[StageNumber - 1];
      


        bool clearScoreSwitch = false;
        // Only a score mission turns on a shown condition here; the other mission types leave the
        // switch false.
        if (CurGameInfo.mission.Equals(PP_DefType.CLEAR_TYPE_SCORE))
        {
            clearScoreSwitch = true;
        }
        else if (CurGameInfo.mission.Equals(PP_DefType.CLEAR_TYPE_TGTBRK))
        {
            //타겟브레이크
            //미션 생성 시 결정.
        }
        else if (CurGameInfo.mission.Equals(PP_DefType.CLEAR_TYPE_TGTDRP))
        {
            //타겟드롭
            //미션 생성 시 결정.
        }
        else if (CurGameInfo.mission.Equals(PP_DefType.CLEAR_TYPE_QUOTA))
        {
            //Quota
            //미션 생성 시 결정.
        }
        SetClearConditions(StageNumber, clearScoreSwitch);
    }

    private void SetClearConditions(int _stageNum, bool clearScoreSwitch)
    {
       
        
        // A stage number beyond the array length leaves the icons and labels untouched.
        if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= _stageNum)
        {
            PP_GAME stageInfo = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum - 1];
            // Both labels are reset before counting, so an unused slot shows "Loading.." rather
            // than text from an earlier stage.
            Label_ConditionInfo_1.Text = "Loading..";
            Label_ConditionInfo_2.Text = "Loading..";
            int clearCount = 0;
            // clearCount numbers conditions in the order they are added and picks the slot for
            // each. For example, a score mission with star_point_1 = 1000 gives count 1: icon 1 is
            // set to Ui_levelball03 with "Score 1000 Points!" and icon 2 is hidden. Any other
            // mission leaves the count at 0 and hides both icons.
            if (clearScoreSwitch)
            {
                //ClearScore
                clearCount++;
                if (clearCount == 1)
                {
                    Img_clearCondition01.SetSprite("Ui_levelball03");
                    Label_ConditionInfo_1.Text = "Score " + stageInfo.star_point_1 + " Points!";
                } 
                else if (clearCount == 2)
                {
                    Img_clearCondition02.SetSprite("Ui_levelball03");
                    Label_ConditionInfo_2.Text = "Score " + stageInfo.star_point_1 + " Points!";
                }
            }
            //Clear 조건모두 체크하기
            if (clearCount == 0)
            {
                Img_clearCondition01.gameObject.SetActive(false);
                Img_clearCondition02.gameObject.SetActive(false);
            }
            else if (clearCount == 1)
            {
                Img_clearCondition01.gameObject.SetActive(true);
                Img_clearCondition02.gameObject.SetActive(false);
            }
            else if (clearCount == 2)
            {
                Img_clearCondition01.gameObject.SetActive(true);
                Img_clearCondition02.gameObject.SetActive(true);                
            }
        }
    }
}
