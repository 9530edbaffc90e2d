/*
 * Shows one level node on the world map: its number, a ball image for reached levels, and the
 * earned star badge. ManagedStart looks up child objects, sets star positions and calls
 * RefreshStage. The order inside RefreshStage matters because SetLevelBall sets mIsDisabledStage,
 * which SetStars and ClickStage then read. The reached level comes from game_level, lowered by one
 * right after a clear or while the next box's level requirement equals it. Clicking a reached
 * level opens the rank popup with this level and its stars.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour, IInitObject
{
    public GameObject Img_Background;

    const int mMaxStarCount = 3;
    tk2dTextMesh mLevelText;
    tk2dSlicedSprite mLevelBallSprite;
    /// <summary>
    /// mStars[i] holds child Img/(i+1)Star, so index 0 is the one-star badge.
    /// </summary>
    GameObject[] mStars = new GameObject[mMaxStarCount];
    Vector3[] mStarPosition = new Vector3[mMaxStarCount];
    Vector3 mStarScale = new Vector3(0.8f, 0.8f, 1f);
    int starCount;

    int mLevel;
    public int Level
    { 
        get
        { 
            return mLevel;
        } 
        set
        { 
            mLevel = value;
        }
    }

    /// <summary>
    /// Starts true, so the node ignores clicks and skips stars until SetLevelBall finds the level
    /// reached.
    /// </summary>
    bool mIsDisabledStage = true;

    public void ManagedStart()
    {
        Init();
        InitStarPosition();
        RefreshStage();
    }

    public void Init()
    {
        mLevelText = transform.FindChild("Img/ball/Label_levelNo").GetComponent<tk2dTextMesh>();
        mLevelBallSprite = transform.FindChild("Img/ball/LevelBall").GetComponent<tk2dSlicedSprite>();
        for (int i = 0; i < mStars.Length; i++)
            mStars[i] = transform.FindChild(string.Format("Img/{0}Star", i + 1)).gameObject;
    }

    void InitStarPosition()
    {
        mStarPosition[0] = new Vector3(0, -58, -6);
        mStarPosition[2] = new Vector3(0, -67, -6);
        mStarPosition[1] = new Vector3(0, -60, -6);
    }

    public int GetStarCount()
    {
        return starCount;
    }

    public void RefreshStage()
    {
        SetLevelText();
        SetLevelBall();
        SetStars();
    }

    public void SetLevelBall()
    {
        try
        {
            int level = Level;
            // GAMEs is 0-based, so level 1 reads GAMEs[0]. A missing entry or an unparsable number
            // throws and is only logged, leaving the ball unchanged.
            PP_GAME mLevelInfo = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[level - 1];
            int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);

            if (PP_WorldMap_StartPoint.IsClearStage)
                gameLevel--;

            bool Result = true;
            // Lowers gameLevel at most once in total, because the box check subtracts only when
            // IsClearStage did not. Only the first unopened box in array order is compared.
            if ((PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay")))
            {
                foreach (PP_TBOX temp in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
                {
                    if (temp.opened.Equals("false"))
                    {
                        if (temp.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))
                        {
                            if (!PP_WorldMap_StartPoint.IsClearStage)
                                gameLevel--;
                            Result = false;
                        }
                        break;
                    }
                }
            }

            SetLevelBallSprite(level, mLevelInfo, gameLevel);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// The values are the mission numbers read from data, and score is 1. A mission with no name
    /// here prints as its number, so "7" gives levelball_7.
    /// </summary>
    enum LevelBallType : int
    {
        grey = 0,
        score,
        collect = 3,
        bringdown = 5,
        chocolate = 9
    }

    void SetLevelBallSprite(int stageNum, PP_GAME data, int gameLevel)
    {
        // For example, with gameLevel 12, levels 1 to 12 get their mission ball and become
        // clickable, while level 13 onward stays grey and disabled.
        if (stageNum <= gameLevel)
        {
            mIsDisabledStage = false;

            LevelBallType num = (LevelBallType)int.Parse(data.mission);
            string descType = num.ToString();
            mLevelBallSprite.SetSprite(string.Format("levelball_{0}", descType));
        }
        else
        {
            mIsDisabledStage = true;

            LevelBallType num = LevelBallType.grey;
            string descType = num.ToString();
            mLevelBallSprite.SetSprite(string.Format("levelball_{0}", descType));
        }
    }

    void SetLevelText()
    {
        mLevelText.text = Level.ToString();
    }

    void TutorialLogic()
    {
        // 2Stage 클리어해서 첫 페이지 넘어갈때 튜토리얼 보여줌
        if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_1
            && Level == 2)
        {
            PP_ChapterMover.RemoveTouch("UI_Tutorial_WorldMap");
            GameObject GamePlay = GameObject.Find("GamePlay");
            if (GamePlay != null)
            {
                PP_GamePlay mPP_GamePlay = GamePlay.GetComponent<PP_GamePlay>();
                mPP_GamePlay.mTutorialChecker.FirstOrNextShowTutorial();
            }
        }
    }

    public void ClickStage()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        TutorialLogic();
        
        // The tutorial step runs before the touch check, so it fires even when the click is
        // otherwise ignored.
        if (PP_ChapterMover.IsTouch())
            return;

        if (!mIsDisabledStage)
        {
            GameObject.Find("Popup_RankAndStage").GetComponent<PP_Popup_RankAndStage>().CurrentStageNum = Level;
            GameObject.Find("Popup_RankAndStage").GetComponent<PP_Popup_RankAndStage>().ShowPopup(Level, starCount);
        }
    }

    public void SetStars()
    {
        if (mIsDisabledStage)
            return;

        int level = Level;
              
        starCount = 0;
        int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);
        if (PP_WorldMap_StartPoint.IsClearStage)
            gameLevel--;

        //현재 스테이지는 체크해줄 필요 없음
        if (level == gameLevel)
        {
            return;
        }
        
        // A rank entry for this uid overwrites the saved star count. The count is then read back,
        // so a level without an entry uses whatever was saved.
        if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= level && PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[level - 1].RANKINFO != null)
        {
            foreach (PP_RANK temp in PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[level - 1].RANKINFO.RANKs)
            {
                if (temp.uid.Equals(PP_GamePlayDatas.GAMEINFOs.uid))
                {
                    starCount = int.Parse(temp.star_point);
                    PP_PreferenceManager.SetStarCount(level, starCount);
                    break;
                }
            }
        }
        starCount = PP_PreferenceManager.GetStarCount(level);

        AdjustStarObject(starCount);
    }

    void AdjustStarObject(int starCount)
    {
        if (GameUtility.IsAnyArrayEmpty(mStars))
            return;

        // Only the badge for the exact count is turned on: 2 stars activates mStars[1], placed at
        // mStarPosition[1].
        mStars[starCount - 1].transform.localPosition = mStarPosition[starCount - 1];
        mStars[starCount - 1].transform.localScale = mStarScale;
        mStars[starCount - 1].SetActive(true);
    }
}
