/*
 * Destroys a list of pieces on the shared PP_GamePlayDatas grid. For each piece it scores it,
 * plays its sound and effects, and then applies per-type rules to that cell and its four
 * neighbours. The public entry points set DestroyExType and start Destroy_Puddings_Coroutine. When
 * a piece in the list carries a line magic, DestroyHorizontal or DestroyVertical gathers its row
 * or column and starts new runs of the same coroutine, so one drag can grow into a tree of runs
 * working at the same time. DestroyExType is one field shared by all of these runs, and almost
 * every rule branches on it. Each run registers a move ID with PP_Pudding_Mover while it works and
 * calls MovePudding when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene component that owns the destroy pass. It holds references to the managers it delegates to,
/// and it reads and writes PP_GamePlayDatas.PuddingTile and ExternalTile directly, indexed as [x,
/// y].
/// </summary>
public class PP_Pudding_Destroyer : MonoBehaviour {

    /// <summary>
    /// Used only to advance the tutorial from Destroy_Puddings. If it is left empty in the
    /// inspector, Start looks it up by object name.
    /// </summary>
    public TutorialChecker mTutorialChecker;

    /// <summary>
    /// Gives the move lock (AddMoveID/RemoveMoveID) that brackets each destroy run, the
    /// IsDestroyMagicPuddings flag that the entry points clear, and the MovePudding call made when
    /// a run ends.
    /// </summary>
    public PP_Pudding_Mover mPP_Pudding_Mover;

    /// <summary>
    /// StartAddScore and EndAddScore bracket every run, nested runs included. The various AddScore
    /// methods return the value shown in the score popups.
    /// </summary>
    public PP_GameScoreManager mPP_GameScoreManager;

    /// <summary>
    /// Add1_CurrentBreakTargetCount is called once for each TARGET piece collected by
    /// CheckAround_Target.
    /// </summary>
    public PP_GameClearManager mPP_GameClearManager;

    /// <summary>
    /// Plays every explosion, score popup, ice, mold, bacteria and ice-break effect, addressed by
    /// grid cell.
    /// </summary>
    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;

    /// <summary>
    /// SetStartPoint is called before user-started passes. CheckMagicPuddingStartPoint decides, for
    /// each destroyed piece, which line magic (if any) fires from it.
    /// </summary>
    public PP_MagicPuddingManager mPP_MagicPuddingManager;

    /// <summary>
    /// DestroyChocolateTiles is given the cell and a level argument of 1, 2 or 3, chosen in
    /// CheckDestroyChocolate.
    /// </summary>
    public PP_GamePlay_ChocolateManager mPP_GamePlay_ChocolateManager;

    public PP_GamePlay_BringDownManager mPP_GamePlay_BringDownManager;

    /// <summary>
    /// Only its IsChange flag is touched here; it is set false whenever a bacteria piece is hit.
    /// </summary>
    public PP_GamePlay_BacteriaManager mPP_GamePlay_BacteriaManager;

    /// <summary>
    /// After a piece's type changes in place, its visuals are refreshed with
    /// SetPuddingTypeAndColor, and its movement and touch flags are recomputed with
    /// SetPuddingAllowMove and SetPuddingAllowTouch.
    /// </summary>
    public PP_GamePuddingSetter mPP_GamePuddingSetter;

    /// <summary>
    /// Cells holding CANDYDISH are activated through ForceActive when a magic line passes over
    /// them, and through CheckPumpkinAround when a neighbouring piece is destroyed outside hammer
    /// mode.
    /// </summary>
    public PP_GamePlay_PumpkinManager mPP_GamePlay_PumpkinManager;

    /// <summary>
    /// DestroyCheese, ChangeCheese or CheckAroundCheese is chosen in CheckCheese from DestroyExType
    /// and the cell's DestroyType.
    /// </summary>
    public PP_GamePlay_CheeseManager mPP_GamePlay_CheeseManager;

    /// <summary>
    /// ForceActive is called for INK cells on a magic line, and CheckInkAround after a non-hammer
    /// destroy.
    /// </summary>
    public PP_GamePlay_InkManager mPP_GamePlay_InkManager;

    /// <summary>
    /// Handles both SNOW and SNOWICE cells, through ForceChage and ForceChage_SnowIce on magic
    /// lines and through the Check*Around calls otherwise.
    /// </summary>
    public PP_GamePlay_SnowManager mPP_GamePlay_SnowManager;

    /// <summary>
    /// Used for the web-removal effect in CheckRuleAndResetPuddingData. Neighbour webs are
    /// processed through the SpiderManager singleton instead.
    /// </summary>
    public PP_GamePlay_SpiderManager mPP_GamePlay_SpiderManager;

    /// <summary>
    /// ThrowPudding_Target animates a collected target toward GoalPos.position.
    /// </summary>
    public PP_ThrowAnimManager mPP_ThrowAnimManager;

    /// <summary>
    /// Current throw destination for collected targets. BroadcastMessage_ChangeOrientation replaces
    /// it with one of the two transforms below.
    /// </summary>
    public Transform GoalPos;
    /// <summary>
    /// Goal transform used while the screen is in portrait.
    /// </summary>
    public Transform GoalPos_Port;
    /// <summary>
    /// Goal transform used in either landscape orientation.
    /// </summary>
    public Transform GoalPos_Land;

    //! SpiderWeb 처리를 한번만 해야하기 때문에 Switch로 제어한다 ~ 이해되는 사람만 이해하자 ㅜㅜ
    public bool Switch_OnceDestroy;

    public PP_GamePlay_NinjaManager mPP_GamePlay_NinjaManager;

    /// <summary>
    /// Stun is called on GHOST pieces next to a normal destroy, and on a GHOST that a magic line
    /// sweeps over.
    /// </summary>
    public GhostManager mGhostManager;

    //! 나비 박사재 패배처리에 대한 Anim 처리에 대한 DestroyExType값이 필요한 상황
    public ButterFlyManager mButterFlyManager;

    //! 구름문어 처리
    public SnowBombManager mSnowBombManager;

    /// <summary>
    /// Mode of the current pass, shared by every concurrent run. The entry points set it:
    /// Destroy_Puddings and Destroy_ForCannon set Normal, the wand and hammer calls set their own
    /// values, and Destroy_MagicPuddings leaves it unchanged. Rules read it long after it was set,
    /// because the cascading runs keep going for several frames.
    /// </summary>
    public DestroyExTypeDef DestroyExType;
    /// <summary>
    /// Kinds of destroy pass. Most rules branch on MagicHammer or MagicWand against everything
    /// else.
    /// </summary>
    public enum DestroyExTypeDef
    {
        /// <summary>
        /// Plain drag or cannon destroy. Neighbour rules (mold, target, bacteria, ghost, cheese,
        /// snow, ink, pumpkin, spider) apply.
        /// </summary>
        Normal,
        /// <summary>
        /// Hammer hit. Neighbour rules are mostly skipped, and the hit piece itself is removed
        /// outright, for example a shielded target or a mold of any level.
        /// </summary>
        MagicHammer,
        /// <summary>
        /// Wand use. It changes only the snow-bomb and butterfly handling; every other rule treats
        /// it like Normal.
        /// </summary>
        MagicWand,
        Cannon
    }

    /// <summary>
    /// Chooses the goal transform that matches the current orientation. Any orientation that is
    /// neither portrait nor one of the two landscapes, such as upside-down portrait, leaves GoalPos
    /// as it was.
    /// </summary>
    public void BroadcastMessage_ChangeOrientation()
    {
        // Scene Rotation 처리
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            // Portrait goal, used for target throws from now on.
            GoalPos = GoalPos_Port;
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            // The same goal serves both landscape directions.
            GoalPos = GoalPos_Land;
        }
    }

    /// <summary>
    /// Falls back to finding the tutorial checker by object name. If no object of that name exists,
    /// GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    void Start() 
    {
        if (mTutorialChecker == null)
        {
            // Runs only when nothing was assigned in the inspector.
            mTutorialChecker = GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>();
        }
    }

    /// <summary>
    /// Reset hook that puts the destroy mode back to Normal for a fresh game.
    /// </summary>
    public void Managed_Start()
    {
        // Clears any hammer or wand mode left from an earlier pass.
        DestroyExType = DestroyExTypeDef.Normal;
    }

    #region Destroy 처리 Co-Func. 1) Destroy_Puddings_Coroutine : 메인 Coroutine
    /* Destroy_Puddings_Coroutine - Coroutine 모음 */
    /* Destroy_Puddings_Coroutine : 메인 Coroutine */
    /* 3) DestroyHorizontal : 만들어진 매직푸딩 있으면 가로 Destroy */
    /* 4) DestroyVertical : 만들어진 매직푸딩 있으면 세로 Destroy */
    /* Destroy_Puddings_Coroutine - Coroutine 모음 */

    //! 푸딩파괴로 열리는 대포(엽총대포발사)
    public void Destroy_ForCannon(List<PP_Data_Pudding> dragPuddingList)
    {
        // Cannon-triggered destroy. It runs in Normal mode with a time of 0, so no delay is
        // inserted between pieces.
        DestroyExType = DestroyExTypeDef.Normal;

        // Clears the mover's pending magic-destroy flag before the pass starts.
        mPP_Pudding_Mover.IsDestroyMagicPuddings = false;
        // Resets the magic start point. Wand and hammer calls skip this step.
        mPP_MagicPuddingManager.SetStartPoint();

        //! 타겟매직 파괴시 SetStartPoint() 초기화 ~ 생성 Pos는 드래그 시작 점
        StartCoroutine(Destroy_Puddings_Coroutine(dragPuddingList, 0.0f, PP_DefType.PUDDING_MAGIC.NORMAL));
    }

    //! 타겟매직 파괴
    //! 유저가 직접 파괴 시에만 체크하기 때문에 Line 하나인 데이터에서 찾아야 된다
    public void Destroy_MagicPuddings()
    {
        // Destroys every magic piece on the board. It does not set DestroyExType, so the pass runs
        // in whatever mode the field already holds.
        mPP_Pudding_Mover.IsDestroyMagicPuddings = false;
        mPP_MagicPuddingManager.SetStartPoint();

        // Filled by a full scan of the grid, not from a drag.
        List<PP_Data_Pudding> dragPuddingList = new List<PP_Data_Pudding>();
        // Scans the whole grid, all of dimension 0 by all of dimension 1.
        for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
        {
            for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
            {
                // Only NORMAL and ICE pieces can carry a magic type that is collected here.
                if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL || PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    // Pieces whose magic type is not NORMAL are the ones that will fire lines.
                    if (PP_GamePlayDatas.PuddingTile[i, j].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
                    {
                        // Collected in scan order, x-major, which is also the order they are
                        // destroyed in with a 0.05 s gap.
                        dragPuddingList.Add(PP_GamePlayDatas.PuddingTile[i, j]);
                    }
                }
            }
        }

        //! 타겟매직 파괴시 SetStartPoint() 초기화 ~ 생성 Pos는 드래그 시작 점
        StartCoroutine(Destroy_Puddings_Coroutine(dragPuddingList, 0.05f, PP_DefType.PUDDING_MAGIC.NORMAL));
    }

    //! Magic Wand 아이템 사용시 DestroyPuddings 루틴
    //! 아주 간단하게 동작시킬 수 있으나 재 사용을 위하여 파라메터를 좀 추가해서 구조를 탄탄하게 만들었다
    public void Destroy_Pudding_ForWand(List<PP_Data_Pudding> dragPuddingList)
    {
        // Wand item: marks the pass as MagicWand and destroys the given list with a 0.05 s gap. It
        // does not call SetStartPoint.
        DestroyExType = DestroyExTypeDef.MagicWand;

        // Clears the mover's pending magic-destroy flag, as the other entry points do.
        mPP_Pudding_Mover.IsDestroyMagicPuddings = false;
        //! 타겟매직 파괴시 SetStartPoint() 초기화 ~ 생성 Pos는 드래그 시작 점
        StartCoroutine(Destroy_Puddings_Coroutine(dragPuddingList, 0.05f, PP_DefType.PUDDING_MAGIC.NORMAL));
    }

    //! Magic Hammer 아이템 사용시 DestroyPuddings 루틴
    //! 아주 간단하게 동작시킬 수 있으나 재 사용을 위하여 파라메터를 좀 추가해서 구조를 탄탄하게 만들었다
    public void Destroy_Pudding_ForHammer(List<PP_Data_Pudding> dragPuddingList)
    {
        // Hammer item: marks the pass as MagicHammer. That switches nearly every rule below to the
        // hammer variant, which removes the hit piece itself rather than its neighbours.
        DestroyExType = DestroyExTypeDef.MagicHammer;

        // Clears the mover's pending magic-destroy flag before the hammer run starts.
        mPP_Pudding_Mover.IsDestroyMagicPuddings = false;
        //! 타겟매직 파괴시 SetStartPoint() 초기화 ~ 생성 Pos는 드래그 시작 점
        StartCoroutine(Destroy_Puddings_Coroutine(dragPuddingList, 0.05f, PP_DefType.PUDDING_MAGIC.NORMAL));
    }


    // 푸딩을 파괴! Call by PP_Pudding_Mover Script / Check(DestroyIndex)
    public void Destroy_Puddings(List<PP_Data_Pudding> dragPuddingList)
    {
        /* 02 - Tutorial 처리에 대한 Global */
        if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_11)
        {
            // Advances the tutorial only when the drag happens at this one tutorial step.
            mTutorialChecker.FirstOrNextShowTutorial();
        }
        /* 02 - Tutorial 처리에 대한 Global */



        DestroyExType = DestroyExTypeDef.Normal;

        // Normal drag destroy, called by the mover. Mode is Normal, with a 0.05 s gap between
        // pieces.
        mPP_Pudding_Mover.IsDestroyMagicPuddings = false;
        //! 타겟매직 파괴시 SetStartPoint() 초기화 ~ 생성 Pos는 드래그 시작 점
        StartCoroutine(Destroy_Puddings_Coroutine(dragPuddingList, 0.05f, PP_DefType.PUDDING_MAGIC.NORMAL));
    }

    // 푸딩 파괴 연출용 Co-Func. 1) Destroy_Puddings_Coroutine : 메인 Coroutine
    //! Destroy_Puddings 루틴
    /* 아이템 : Hammer, Wand, */
    private IEnumerator Destroy_Puddings_Coroutine(List<PP_Data_Pudding> dragPuddingList, float time, PP_DefType.PUDDING_MAGIC destroyMagicType)
    {
        // 파괴가 진행되는 도중 일괄작업 안되도록 막음 "이유는 낙하 도중에 파괴되면 푸딩옮김 후에 공백에 파괴가 생겨 바람이 작동되지 않음"
        mPP_Pudding_Mover.AddMoveID("Destroy_Puddings");

        // Paired with EndAddScore at the end of this run. Nested runs started by magic lines call
        // both again for their own lists.
        mPP_GameScoreManager.StartAddScore();

        // Walks the list by index. The yields inside let other runs change the grid between
        // iterations, so every tile is re-read from PuddingTile and never cached.
        for (int i = 0; i < dragPuddingList.Count; i++)
        {
            PP_Data_Pudding data = dragPuddingList[i];
            // A piece already cleared by ResetPuddingData has PosX and PosY set to -1, for example
            // one removed by a neighbour rule while this list was waiting. Such an entry is
            // skipped, along with its delay and magic handling.
            if (data.PosX == -1 || data.PosY == -1)
            {
                continue;
            }

            // isDestroy is set when the explosion plays, so a tile reached again by another line
            // in the same pass is not scored or exploded a second time.
            if (!PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].isDestroy)
            {
                //! 각각의 타입에 대한 스코어 처리
                int getScore = 0;
                // Score selection. Non-magic pieces are scored by how they were reached; the piece
                // carrying magic is scored with AddScore_MagicPudding.
                if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
                {
                    // MAGICPUDDING means a magic line swept over this tile. Targets and molds are
                    // scored in CheckAround_Target and CheckAround_Mold instead, so they are
                    // skipped here.
                    if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
                    {
                        if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                        {
                            //! 이미 스코어 처리되므로 예외처리
                        }
                        else
                        {
                            // Every other swept piece earns the AddScore50_Pudding amount. The
                            // value is kept for the popup below.
                            getScore = mPP_GameScoreManager.AddScore50_Pudding();
                        }
                    }
                    else
                    {
                        // Directly destroyed pieces. Webs, ghosts, molds and ice are scored by
                        // their own rule handling, so they get 0 here.
                        if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 ||
                            PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                        {
                            //! 이미 스코어 처리되므로 예외처리
                        }
                        else
                        {
                            // Under the hammer, an empty cell over chocolate and any target,
                            // shielded target or cheese are also left to their rule handlers. The
                            // hammer rules there award AddScore200_Pudding for targets.
                            if (DestroyExType == DestroyExTypeDef.MagicHammer &&
                                PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2 &&
                                (PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                                 PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                                 PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3))
                            {
                                //! 이미 스코어 처리되므로 예외처리
                            }
                            else if (DestroyExType == DestroyExTypeDef.MagicHammer &&
                                     (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                                      PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                                      PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                                      PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                                      PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3))
                            {
                                //! 이미 스코어 처리되므로 예외처리
                            }
                            else
                            {
                                //! 스코어 체크
                                getScore = mPP_GameScoreManager.AddScore();

                                //! 구름문어 스코어 이펙트 출력 
                                if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                                {
                                    // A snow bomb gets its popup here because its branch in the
                                    // effect chain below plays no effect of its own.
                                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(data.PosX, data.PosY, getScore);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The piece that carries the magic is scored the same way however it was
                    // reached.
                    getScore = mPP_GameScoreManager.AddScore_MagicPudding();
                }

                //! 얼음일 경우 파괴처리
                if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    // Ice only loses its ice layer here and is not marked destroyed.
                    // CheckRuleAndResetPuddingData later turns it into a NORMAL piece, or removes
                    // it too under the hammer.
                    PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingClass.HideIce();
                    // Ice break effect at the cell.
                    mPP_GamePlay_EffectManager.Play_Effect_Ice(data.PosX, data.PosY);
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
                {
                    //! 거미줄이 붙어 있을 경우 직접 캐릭터를 터치하지 못하도록 예외처리
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                         PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                         PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                {
                    //! Shield안에 Target이 던져지는 모션 부분 처리 안함
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                {
                    //! Target일때 처리 예외 ~ 얼음은 파괴되어야 됨으로 지금 여기서 체크
                    //! 구름문어가 얼어있을 경우에만 이부분을 타므로 얼음 이펙트 삭제

                    //! DestroyManager가 BroadCastResetGameOption() 을 통하여 구름문어 취약페이즈로 변경 해 준다
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                {
                    //! Target일 경우 기존 파괴 Pudding이 Target안으로 사라지는 모션이 불가하므로 예외처리
                    PP_SoundManager.PlaySound_PuddingDestroy();

                    // Targets explode with the RAINBOW color and keep isDestroy false, so
                    // CheckAround_Target can still collect them and throw them to the goal.
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(data.PosX, data.PosY, PP_DefType.PUDDING_COLOR.RAINBOW);
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
                {
                    //! 치즈는 처리 예외
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
                {
                    //! 나비박사대응으로 다시 이곳으로 보냄
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    //! 빙의 도중 처리하면 안되므로 예외처리
                }
                else if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                         PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                          PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    //! 곰팡이는 처리 예외
                }
                else if (DestroyExType == DestroyExTypeDef.MagicHammer &&
                     PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2 &&
                     (PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                      PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                      PP_GamePlayDatas.ExternalTile[data.PosX, data.PosY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3))//PP_GamePlayDatas.PuddingTile는 EMPTY밖에 없음
                {
                    //! MagicHammer로 초콜릿 파괴시 이펙트 안생기도록 예외처리
                }
                else
                {
                    // Default branch for ordinary pieces: sound, colored explosion and score
                    // popup, then hiding.
                    PP_SoundManager.PlaySound_PuddingDestroy();     // 푸딩 기존 삭제 사운드 재생한다. 어차피 파괴되면 이부분을 탄다고 보면됨

                    // Uses the color captured in the list entry.
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(data.PosX, data.PosY, data.PuddingColor);
                    // Shows the getScore chosen above, which may be 0 for types scored elsewhere.
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(data.PosX, data.PosY, getScore);

                    //! 푸딩이 삭제하자마자 삭제하지 않고 모션이 끝난 후 설정을 해준다
                    if (PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingGameObject != null)
                    {
                        // Only hidden here. ResetPuddingData re-activates the object and returns
                        // it to the pool once the rules have run.
                        PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].PuddingGameObject.SetActive(false);
                    }
                    // Marks the tile so that lines from other runs skip it in their scans, and so
                    // this coroutine does not process it twice.
                    PP_GamePlayDatas.PuddingTile[data.PosX, data.PosY].isDestroy = true;
                }

                // The gap is inserted after each processed piece except the last, and never when
                // time is 0. Example: three pieces with time 0.05 give two waits, 0.10 s in total,
                // not counting magic waits.
                if (i != dragPuddingList.Count - 1 && time != 0.0f)
                    yield return new WaitForSeconds(time);

                // Asks the magic manager which line, if any, fires from this destroyed piece.
                // NORMAL means none.
                PP_DefType.PUDDING_MAGIC magicType = mPP_MagicPuddingManager.CheckMagicPuddingStartPoint(data);
                // When the line that reached this piece runs in the same direction as the one it
                // would fire, the new line is turned 90 degrees so it crosses the board instead of
                // repeating the row. Top-level calls pass NORMAL, so nothing is turned for them.
                if (magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
                {
                    //! 만들어진 매직푸딩이 파괴되는 매직마법진과 같은 타입일 경우 반대 매직푸딩을 SpawnNewMagicPuddings()에 만들어 줘야 된다
                    if (magicType == destroyMagicType)
                    {
                        // Example: a horizontal sweep hitting a horizontal magic piece fires a
                        // vertical line from it.
                        magicType = PP_DefType.PUDDING_MAGIC.VERTICAL;
                    }
                }
                else if (magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)//! 만들어진 매직푸딩이 파괴되는 매직마법진과 같은 타입일 경우 반대 매직푸딩을 SpawnNewMagicPuddings()에 만들어 줘야 된다
                {
                    // Vertical mirror of the case above. CROSS sweeps match neither direction, so
                    // they never turn anything.
                    if (magicType == destroyMagicType)
                    {
                        // A vertical sweep hitting a vertical magic piece fires a horizontal line.
                        magicType = PP_DefType.PUDDING_MAGIC.HORIZONTAL;
                    }
                }

                // Horizontal line: effect, a 0.15 s pause, the row sweep, chocolate at the source,
                // and then the rules, but only for top-level passes.
                if (magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
                {
                    // The visual line starts before the tiles are collected.
                    mPP_MagicPuddingManager.ShootMagicPuddingEffect(data.PosX, data.PosY, PP_DefType.PUDDING_MAGIC.HORIZONTAL);

                    // Lets the line effect travel before the tiles react.
                    yield return new WaitForSeconds(0.15f);

                    // Waits only for DestroyHorizontal itself. The child runs it starts for each
                    // side go on by themselves after it returns.
                    yield return StartCoroutine(DestroyHorizontal(data, PP_DefType.PUDDING_MAGIC.HORIZONTAL));
                    // Handles chocolate under the source cell once the sweep has been launched.
                    DestroyMagicPuddingSrc(data.PosX, data.PosY);

                    //! 아이템 사용시 규칙 체크는 패스합니다/
                    if (destroyMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
                        yield return StartCoroutine(CheckRuleAndResetPuddingData(data.PosX, data.PosY));
                }
                else if (magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
                {
                    // Vertical counterpart of the horizontal branch.
                    mPP_MagicPuddingManager.ShootMagicPuddingEffect(data.PosX, data.PosY, PP_DefType.PUDDING_MAGIC.VERTICAL);

                    yield return new WaitForSeconds(0.15f);

                    // Column sweep. Its child runs continue concurrently with this one.
                    yield return StartCoroutine(DestroyVertical(data, PP_DefType.PUDDING_MAGIC.VERTICAL));
                    // Handles chocolate under the source cell, as in the horizontal branch.
                    DestroyMagicPuddingSrc(data.PosX, data.PosY);

                    //! 아이템 사용시 규칙 체크는 패스합니다
                    if (destroyMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
                        yield return StartCoroutine(CheckRuleAndResetPuddingData(data.PosX, data.PosY));
                }
                else if (magicType == PP_DefType.PUDDING_MAGIC.CROSS)
                {
                    // CROSS fires both line effects from the same cell.
                    mPP_MagicPuddingManager.ShootMagicPuddingEffect(data.PosX, data.PosY, PP_DefType.PUDDING_MAGIC.HORIZONTAL);
                    mPP_MagicPuddingManager.ShootMagicPuddingEffect(data.PosX, data.PosY, PP_DefType.PUDDING_MAGIC.VERTICAL);

                    // Same 0.15 s pause as the single-line branches.
                    yield return new WaitForSeconds(0.15f);

                    // Row sweep first, then column sweep, each tagged CROSS. This branch skips the
                    // source chocolate call and the conditional rule check used by the single
                    // lines.
                    yield return StartCoroutine(DestroyHorizontal(data, PP_DefType.PUDDING_MAGIC.CROSS));
                    // Column sweep. The row's child runs may already be working by the time this
                    // one starts.
                    yield return StartCoroutine(DestroyVertical(data, PP_DefType.PUDDING_MAGIC.CROSS));
                }

                // Runs the type rules for this cell after any line has been launched. This step
                // can wait, because a wand-struck butterfly pauses 0.6 s.
                yield return StartCoroutine(CheckRuleAndResetPuddingData(data.PosX, data.PosY));
            }
        }

        // Empties the caller's list object too, so a list passed in from the mover or an item call
        // is empty once the run finishes.
        dragPuddingList.Clear();

        // Closes the score batch opened at the start of this run.
        mPP_GameScoreManager.EndAddScore();

        // Releases the move lock this run took.
        mPP_Pudding_Mover.RemoveMoveID("Destroy_Puddings");
        // The last destroy of the pass clears the blast marks left on the pieces and cells that
        // survived it, so the mark lasts only for the pass that set it.
        if (mPP_Pudding_Mover.IsMove())
            foreach (PP_Data_Pudding tile in PP_GamePlayDatas.PuddingTile)
                tile.DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;
        // Every run asks for movement at its end, including nested line runs. Pieces can therefore
        // start moving while sibling runs are still destroying.
        mPP_Pudding_Mover.MovePudding();
    }

    

    //! Destroy_Puddings - 생성된 매직푸딩 있으면 시작점 데이터 파괴
    private void DestroyMagicPuddingSrc(int posX, int posY)
    {
        // The source of a line gets only a chocolate check here. Its other rules run in
        // CheckRuleAndResetPuddingData.
        CheckDestroyChocolate(posX, posY);
    }

    //! Destroy_Puddings - 생성된 매직푸딩 있으면 가로 Destroy ~ 재귀 호출로 되어있음
    private IEnumerator DestroyHorizontal(PP_Data_Pudding puddingData, PP_DefType.PUDDING_MAGIC destroyMagicType)
    {
        // Waits one frame before scanning so the grid reflects the source piece's explosion.
        yield return null;

        // Tiles to the right, in increasing x, on the source's row.
        List<PP_Data_Pudding> rightList = new List<PP_Data_Pudding>();
        // Scans outward from the cell next to the source toward the board edge.
        for (int i = puddingData.PosX + 1; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
        {
            //! 밑에 InCheckMagicPuddingLine 호출 안에 MagicPudding이 있을 경우 이쪽으로 와서 처리한다 ~ 라인상에 puddingData.PosY가 -1 일 경우 에러 처리
            if (puddingData.PosY < 0)
                break;
            
            // Already-exploded tiles are not collected, but CheckMagicPuddingLine and the cheese
            // stop below still apply to them.
            if (!PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].isDestroy)
            {
                // Piece types a line can hit. Other types, such as EMPTY_2, CANDYDISH, INK, SNOW
                // and SNOWICE, are not collected; CheckMagicPuddingLine handles them instead.
                if (PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    // The MAGICPUDDING mark changes how Destroy_Puddings_Coroutine scores the
                    // tile, and makes the mold, target, bacteria, ghost, butterfly and chocolate
                    // rules use their swept-tile branches.
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                    // Collected in order from the nearest tile outward.
                    rightList.Add(PP_GamePlayDatas.PuddingTile[i, puddingData.PosY]);
                }
            }
            // Runs for every tile on the path, collected or not, so chocolate under empty cells,
            // candy dishes, ink and snow react to the line.
            CheckMagicPuddingLine(i, puddingData.PosY);

            // Cheese stops the line after being collected. The line passes through only when the
            // first tile is level-2 cheese, the pass is Normal and the source tile was not itself
            // swept. Example: source at x=3 with level-2 cheese at x=4 lets the scan go on to x=5.
            if (PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                //! 높이가 올라간 치즈에 충돌했을 경우 치즈는 파괴 되지만 파괴시키는 매직푸딩은 이동을 멈춰야 되므로 예외처리 한다 ~ 주의) "DestroyType == MagicPudding" 매직 처리
                if (i == (puddingData.PosX + 1) && PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingLevel == 2 && DestroyExType == DestroyExTypeDef.Normal && PP_GamePlayDatas.PuddingTile[puddingData.PosX, puddingData.PosY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                    continue;
                else
                    break;
            }
        }
        // Starts the right-hand run without waiting, with time 0, passing the line type so a magic
        // piece it reaches can turn.
        StartCoroutine(Destroy_Puddings_Coroutine(rightList, 0.0f, destroyMagicType));


        // Tiles to the left, in decreasing x. The rules are the same as for the right side.
        List<PP_Data_Pudding> leftList = new List<PP_Data_Pudding>();
        // Scans from the cell left of the source down to x=0.
        for (int i = puddingData.PosX - 1; i >= 0; i--)
        {
            //! 밑에 InCheckMagicPuddingLine 호출 안에 MagicPudding이 있을 경우 이쪽으로 와서 처리한다 ~ 라인상에 puddingData.PosY가 -1 일 경우 에러 처리
            if (puddingData.PosY < 0)
                break;

            // Skips tiles that have already exploded, as the right-hand scan does.
            if (!PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].isDestroy)
            {
                if (PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB ||
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                    leftList.Add(PP_GamePlayDatas.PuddingTile[i, puddingData.PosY]);
                }
            }
            // Non-piece tiles on the left path react too.
            CheckMagicPuddingLine(i, puddingData.PosY);

            // Same cheese stop, with the first tile now at x-1.
            if (PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                //! 높이가 올라간 치즈에 충돌했을 경우 치즈는 파괴 되지만 파괴시키는 매직푸딩은 이동을 멈춰야 되므로 예외처리 한다 ~ 주의) "DestroyType == MagicPudding" 매직 처리
                if (i == (puddingData.PosX - 1) && PP_GamePlayDatas.PuddingTile[i, puddingData.PosY].PuddingLevel == 2 && DestroyExType == DestroyExTypeDef.Normal && PP_GamePlayDatas.PuddingTile[puddingData.PosX, puddingData.PosY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                    continue;
                else
                    break;
            }
        }
        // The left run also starts without waiting. Both sides then work in parallel.
        StartCoroutine(Destroy_Puddings_Coroutine(leftList, 0.0f, destroyMagicType));
    }

    //! Destroy_Puddings - 생성된 매직푸딩 있으면 세로 Destroy ~ 재귀 호출로 되어있음
    private IEnumerator DestroyVertical(PP_Data_Pudding puddingData, PP_DefType.PUDDING_MAGIC destroyMagicType)
    {
        // Column version of DestroyHorizontal. y changes and the source's x stays fixed. It waits
        // one frame before scanning for the same reason.
        yield return null;

        // Tiles with increasing y on the source's column.
        List<PP_Data_Pudding> rightList = new List<PP_Data_Pudding>();
        // Bounded by dimension 1 of the grid.
        for (int i = puddingData.PosY + 1; i < PP_GamePlayDatas.PuddingTile.GetLength(1); i++)
        {
            //! 밑에 InCheckMagicPuddingLine 호출 안에 MagicPudding이 있을 경우 이쪽으로 와서 처리한다 ~ 라인상에 puddingData.PosX가 -1 일 경우 에러 처리
            if (puddingData.PosX < 0)
                break;
            
            // Skips tiles that have already exploded.
            if (!PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].isDestroy)
            {
                if (PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                    rightList.Add(PP_GamePlayDatas.PuddingTile[puddingData.PosX, i]);
                }
            }
            // Non-piece tiles on the column react to the line.
            CheckMagicPuddingLine(puddingData.PosX, i);

            // Cheese stops the column line, except for level-2 cheese directly next to the source,
            // as in the row scan.
            if (PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                //! 높이가 올라간 치즈에 충돌했을 경우 치즈는 파괴 되지만 파괴시키는 매직푸딩은 이동을 멈춰야 되므로 예외처리 한다 ~ 주의) "DestroyType == MagicPudding" 매직 처리
                if (i == (puddingData.PosY + 1) && PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingLevel == 2 && DestroyExType == DestroyExTypeDef.Normal && PP_GamePlayDatas.PuddingTile[puddingData.PosX, puddingData.PosY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                    continue;
                else
                    break;
            }
        }
        // Starts the increasing-y run without waiting.
        StartCoroutine(Destroy_Puddings_Coroutine(rightList, 0.0f, destroyMagicType));


        // Tiles with decreasing y, down to 0.
        List<PP_Data_Pudding> leftList = new List<PP_Data_Pudding>();
        // Scans from y-1 down to the board edge.
        for (int i = puddingData.PosY - 1; i >= 0; i--)
        {
            //! 밑에 InCheckMagicPuddingLine 호출 안에 MagicPudding이 있을 경우 이쪽으로 와서 처리한다 ~ 라인상에 puddingData.PosX가 -1 일 경우 에러 처리
            if (puddingData.PosX < 0)
                break;

            if (!PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].isDestroy)
            {
                if (PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB ||
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
                {
                    PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                    leftList.Add(PP_GamePlayDatas.PuddingTile[puddingData.PosX, i]);
                }
            }
            CheckMagicPuddingLine(puddingData.PosX, i);

            if (PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                //! 높이가 올라간 치즈에 충돌했을 경우 치즈는 파괴 되지만 파괴시키는 매직푸딩은 이동을 멈춰야 되므로 예외처리 한다 ~ 주의) "DestroyType == MagicPudding" 매직 처리
                if (i == (puddingData.PosY - 1) && PP_GamePlayDatas.PuddingTile[puddingData.PosX, i].PuddingLevel == 2 && DestroyExType == DestroyExTypeDef.Normal && PP_GamePlayDatas.PuddingTile[puddingData.PosX, puddingData.PosY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                    continue;
                else
                    break;
            }
        }
        // Starts the decreasing-y run. Both halves of the column proceed concurrently.
        StartCoroutine(Destroy_Puddings_Coroutine(leftList, 0.0f, destroyMagicType));
    }
    #endregion

    #region CheckRuleAndResetPuddingData() : 각 타입에 대한 처리 함수 ~ 몬스터과 얼음은 찍어서 없앨 수 있지만 이외의 것들은 없앨수 없음으로, 삭제 규칙을 체크한다

    //! Destroy_Puddings - 파괴된 패턴과 같이 파괴 확률도 높은 것들을 맨앞에 호출하여 파괴 처리에 와벽을 기한다
    private IEnumerator CheckRuleAndResetPuddingData(int posX, int posY)
    {
        // Cells already reset carry -1 coordinates, and for them nothing happens.
        if (posX > -1 && posY > -1)
        {
            // Spider webs skip CheckPuddingRule entirely. Under the hammer, only the chocolate
            // beneath them is handled at this point.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
            {
                //! 망치를 사용하여 거미줄을 파괴시킬 때 Pudding이 같이 파괴되는 것이 아니라 거미줄만 파괴 시키도록 규칙 체크 없음
                if (DestroyExType == DestroyExTypeDef.MagicHammer)
                {
                    // Any of the three chocolate levels under the web triggers the chocolate
                    // check.
                    if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                        PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                        PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
                    {
                        //! 규칙에서 몬스터가 초콜릿이되면 그 자리 Pudding은 파괴되는데 내부처리 루틴은 CheckDestroyChocolate() 내부에 있다
                        CheckDestroyChocolate(posX, posY);
                    }
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.ICE)
            {
                // Every type except web and ice goes through the full rule chain, which is awaited
                // because the butterfly rule can pause.
                yield return StartCoroutine(CheckPuddingRule(posX, posY));
            }

            //! 얼음일 경우 파괴처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
            {
                // Ice becomes an ordinary NORMAL piece. Both the tile data and the piece class
                // hold a type and are kept equal.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                // Only the hammer also destroys the freed piece. Other modes leave it on the board
                // as a normal piece.
                if (DestroyExType == DestroyExTypeDef.MagicHammer)
                {
                    // The score comes from AddScore200_Pudding, while the popup below shows a
                    // fixed 200.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    PP_SoundManager.PlaySound_PuddingDestroy();     // 푸딩 기존 삭제 사운드 재생한다. 어차피 파괴되면 이부분을 탄다고 보면됨

                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
                    // Popup with the literal 200 at the former ice cell.
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, 200);

                    //! 푸딩이 삭제하자마자 삭제하지 않고 모션이 끝난 후 설정을 해준다
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.SetActive(false);
                    // The mark lasts only until the reset on the next line, which sets isDestroy
                    // back to false and empties the cell.
                    PP_GamePlayDatas.PuddingTile[posX, posY].isDestroy = true;
                    // Returns the piece to the pool and makes the cell EMPTY_2. It also resets
                    // DestroyType to NORMAL, which the chocolate check below relies on.
                    ResetPuddingData(posX, posY);

                    // Chocolate under the broken ice is handled after the reset.
                    if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                    PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                    PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
                    {
                        // DestroyType is NORMAL after the reset, so in hammer mode this reaches
                        // DestroyChocolateTiles with level 1.
                        CheckDestroyChocolate(posX, posY);
                    }
                }
            }
            //! 얼음일 경우 파괴처리 ~ End
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
            {
                //! 구름문어는 세부 파괴처리 예외( 로직안에 내용있으므로 CheckPuddingRule()에서 처리 )
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
            {
                //! Ghost 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
            {
                //! Mold 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
            {
                //! Mold 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
            {
                //! Mold 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
            {
                //! Target 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
            {
                //! Target 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
            {
                //! Target 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
            {
                //! Target 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
            {
                //! 나비박사 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            //! 요청으로 DestroyManager 호출을 막고 지금부터 CheckRuleAndResetPuddingData에서 호출한다
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY_DESTROY)
            {
                // A defeated butterfly leaves an ordinary piece that can move and be touched
                // again. It is not removed.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;   // Class에 타입변수가 중복되는데...
                // Recomputes movement for the now-normal piece.
                mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
            {
                // Web removal outside the hammer-plus-chocolate case: the web sprite is hidden and
                // the piece underneath becomes NORMAL.
                mPP_GamePlay_SpiderManager.ShowEffect(posX, posY);

                //! 거미줄 Sprites 감춰준다 & 수동으로 해줘야 되는 부분 처리한다
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Web.SetActive(false);
                // Both copies of the type are set to NORMAL, so later checks treat the cell as a
                // free piece.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                // The hammer also destroys the freed piece. In other modes it stays on the board.
                if (DestroyExType == DestroyExTypeDef.MagicHammer)
                {
                    //! SpriderWeb거미줄 파괴시 파괴규칙 추가
                    PP_SoundManager.PlaySound_PuddingDestroy();     // 푸딩 기존 삭제 사운드 재생한다. 어차피 파괴되면 이부분을 탄다고 보면됨

                    // The piece keeps its color after the type change, so the explosion is
                    // colored.
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, 200);
                    // Score from AddScore200_Pudding. The popup above shows the literal 200.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();

                    //! 푸딩이 삭제하자마자 삭제하지 않고 모션이 끝난 후 설정을 해준다
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.SetActive(false);
                    // Set just before the reset, which clears it again.
                    PP_GamePlayDatas.PuddingTile[posX, posY].isDestroy = true;
                    ResetPuddingData(posX, posY);
                }

            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                //! Cheese 로직 안에 내용있으므로 CheckPuddingRule()에서 처리
            }
            else
            {
                // Everything else is returned to the pool: plain, time, rainbow, chameleon,
                // bacteria and any cell an earlier rule already emptied. On a cell that is already
                // EMPTY_2 with no object, the reset only clears WillMoveGhost.
                ResetPuddingData(posX, posY);
            }
        }
    }

    //! Destroy_Puddings - 파괴된 푸딩 Reset 처리
    public void ResetPuddingData(int posX, int posY)
    {
        // Clears one cell back to EMPTY_2. A chameleon first loses its hat and plays its
        // animation.
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
        {
            // Hides the chameleon's hat before the piece is pooled.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.HideHat();

            //! 파괴시 우웩 모션 동작요청으로 추가
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PlayAnim_EllaFen();
        }

        //! 파괴된 푸딩에 대한 유령 데이터 리셋하는 루틴이 필요
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass != null)
        {
            // Hides any ghost overlay left on the piece.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost.SetActive(false);
        }

        // Without a game object the cell is already empty, and only WillMoveGhost is cleared.
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject != null)
        {
            //! 유저가 풀링대상으로 잡으면 이쪽 루틴을 통해서 다시 Animator를 On시킨다
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.mAnimator.enabled = true;
            // The animator is re-enabled and stopped, so a pooled piece is reused in a known
            // state.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.StopAnim();

            // Pieces hidden when they exploded are made active again before going back to the
            // pool.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.SetActive(true);
            // Returns the transform to the PathologicalGames pool named "PoolManager".
            PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.transform);

             //! Main Data
            PP_GamePlayDatas.PuddingTile[posX, posY].PosX = -1;
            // -1 coordinates mark the entry as cleared; Destroy_Puddings_Coroutine and
            // CheckRuleAndResetPuddingData check for them.
            PP_GamePlayDatas.PuddingTile[posX, posY].PosY = -1;
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.NORMAL;
            PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;
            // EMPTY_2 is the empty-cell type that the chocolate checks look for.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.EMPTY_2;
            // No color for an empty cell.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
            
             //! Sub Data
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PosX = -1;
            // Clears the piece class's own copy of the coordinates before the reference is
            // dropped.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PosY = -1;
            // Clears the piece class's own color copy.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.NONE;

             //! None Data
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass = null;
            // The cell no longer owns an object, so later resets skip the pooling block.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject = null;
            // Cleared so the next piece placed here can be exploded.
            PP_GamePlayDatas.PuddingTile[posX, posY].isDestroy = false;
            // Level 1 is the default; only raised cheese checks for 2.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel = 1;
            // Empty cells neither move nor accept touch until a new piece is set.
            PP_GamePlayDatas.PuddingTile[posX, posY].AllowMove = false;
            PP_GamePlayDatas.PuddingTile[posX, posY].AllowTouch = false;
        }

        // Cleared even for cells that were already empty.
        PP_GamePlayDatas.PuddingTile[posX, posY].WillMoveGhost = false;

    }

    //! Destroy_Puddings - 매직푸딩 규칙 및 변형된 매직푸딩에 대한 처리
    private void CheckMagicPuddingLine(int posX, int posY)
    {
        // Reactions of non-piece cells on a magic line's path. Each type hands the cell to its
        // manager; other types do nothing here.
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
        {
            // Only cells with a chocolate level under an empty cell are checked.
            if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
            {
                CheckDestroyChocolate(posX, posY);
            }
        }
        else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
        {
            // Candy dish on the path.
            mPP_GamePlay_PumpkinManager.ForceActive(posX, posY);
        }
        else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.INK)
        {
            // Ink on the path.
            mPP_GamePlay_InkManager.ForceActive(posX, posY);
        }
        else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)
        {
            // Snow on the path.
            mPP_GamePlay_SnowManager.ForceChage(posX, posY);
        }
        else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
        {
            // Snow-ice on the path.
            mPP_GamePlay_SnowManager.ForceChage_SnowIce(posX, posY);
        }
    }

    #endregion

    #region CheckPuddingRule : 규칙을 체크하는 루틴 1 ~ CheckPuddingRule가 모두 불릴 경우 Loop걸림 현상 방지
    //! 각 푸딩타입에 대한 규칙 Co-func
    public IEnumerator CheckPuddingRule(int posX, int posY)
    {
        // Runs every type rule on one cell in a fixed order. Each reads the tile's current state,
        // so an earlier rule can change what a later one sees. For example, CheckAround_Target
        // resetting a hammered target leaves DestroyType NORMAL for CheckDestroyChocolate.
        CheckTimePudding(posX, posY);
        // Mold rules run before the target rules. Under a line, a mold reset restores the
        // MAGICPUDDING mark so the later rules still see the sweep.
        CheckAround_Mold(posX, posY);
        CheckPumpkin(posX, posY);
        CheckInk(posX, posY);
        CheckSnow(posX, posY);
        CheckSnowIce(posX, posY);

        CheckSpiderWeb(posX, posY);//! 사용을 제한하면 체크 X
        // Neighbour webs go through the SpiderManager singleton, not the
        // mPP_GamePlay_SpiderManager field.
        ProcessSpider(posX, posY);

        // Bacteria rule, followed by the target rule.
        CheckBacteria(posX, posY);
        // Handles targets next to a destroyed piece, or the target cell itself under the hammer or
        // a line.
        CheckAround_Target(posX, posY);

        //! Chocolate - CheckAround 와 같은 주변 패턴이 없음으로 파괴되면 처리
        CheckDestroyChocolate(posX, posY);
        // Cheese runs after the chocolate check.
        CheckCheese(posX, posY);

        // Ghost rule.
        CheckGhost(posX, posY);

        // Snow bomb rule.
        CheckSnowBomb(posX, posY);

        // The butterfly rule is the only awaited one. Its 0.6 s wand pause holds up the caller's
        // whole chain.
        yield return StartCoroutine(CheckButterFry(posX, posY));
    }

    // 구름문어 체크
    private void CheckSnowBomb(int posX, int posY)
    {
        // The hammer removes a directly hit snow bomb. Other modes hand the cell to the snow bomb
        // manager.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            //! 구름문어를 적중하여 Hammer 파괴 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Hammer branch applies only to a SNOW_BOMB tile.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                {
                    PP_SoundManager.PlaySound_PuddingDestroy();     // 푸딩 기존 삭제 사운드 재생한다. 어차피 파괴되면 이부분을 탄다고 보면됨

                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
                    
                    // Hidden, marked and then reset, as for other hammered pieces.
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.SetActive(false);
                    PP_GamePlayDatas.PuddingTile[posX, posY].isDestroy = true;
                    ResetPuddingData(posX, posY);
                }
            }
        }
        else
        {
            // Calls the manager in Normal mode for every DestroyType. In wand mode it calls only
            // when DestroyType is neither NORMAL nor MAGICPUDDING.
            if (!(DestroyExType == DestroyExTypeDef.MagicWand && PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                && !(DestroyExType == DestroyExTypeDef.MagicWand && PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING))
            {
                // The snow bomb manager decides how the bomb at this cell reacts.
                mSnowBombManager.CheckSnowBomb(posX, posY);
            }
        }
    }

    // 나비박사 체크
    private IEnumerator CheckButterFry(int posX, int posY)
    {
        // Butterfly handling depends on the mode. The hammer removes a directly hit butterfly. A
        // line reaching a butterfly, in any mode, calls DefeatButterFly. The wand also plays the
        // defeat and waits before removing it.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            //! 나비박사를 적중하여 Hammer 파괴 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Direct hammer hit on a butterfly.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
                {
                    PP_SoundManager.PlaySound_PuddingDestroy();
                    // Score from AddScore200_Pudding, shown at the cell.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_DefType.PUDDING_COLOR.RAINBOW);

                    // Flags are set before the reset. The reset then clears them again, because
                    // the cell still has its object.
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    ResetPuddingData(posX, posY);
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                //! Magic을 통하여 처리 ~ Anim & ResetPuddingData 둘다 실환다
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
                {
                    // The defeat animation and reset are left to the butterfly manager.
                    mButterFlyManager.DefeatButterFly(posX, posY);
                }
            }
        }
        else if (DestroyExType == DestroyExTypeDef.MagicWand)
        {
            //! 나비박사를 적중하여 Wand 파괴 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
            {
                // Direct wand hit: explosion, hidden image, defeat animation, then a 0.6 s wait
                // before the cell is reset.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
                {
                    PP_SoundManager.PlaySound_PuddingDestroy();
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);

                    (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass).Img_Pudding.gameObject.SetActive(false); //! 자연스상입을 위해하는부분 처리
                    // Starts the defeat while the cell still holds the butterfly data.
                    mButterFlyManager.DefeatButterFly(posX, posY);

                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    // Keeps the cell for 0.6 s so the defeat can play. The caller's rule chain
                    // waits too.
                    yield return new WaitForSeconds(0.6f);

                    // Empties the cell after the pause.
                    ResetPuddingData(posX, posY);
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
                {
                    //! Magic을 통하여 처리 ~ Anim & ResetPuddingData 둘다 실환다
                    mButterFlyManager.DefeatButterFly(posX, posY);
                }
            }
        }
        else
        {
            //! 일반 Bomb 이펙트에 의하여 영향을 받을 경우
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY &&
                PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                //! Magic을 통하여 처리 ~ Anim & ResetPuddingData 둘다 실환다
                mButterFlyManager.DefeatButterFly(posX, posY);
            }
        }
    }

    //! CheckPuddingRule - 해당 타입덕에 자기규칙 체크
    public void CheckTimePudding(int posX, int posY)
    {
        // Each TIME_NORMAL piece destroyed by a direct hit or a line lowers the remaining-count by
        // one. Example: 5 becomes 4.
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
        {
            // Writes the cell and destroy type to the Unity console on every time-piece destroy.
            print("CheckTimePudding / " + posX + " / " + posY + " / " + PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType);
            // Direct hit.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Lowers the count for a direct hit.
                PP_GamePlayDatas.TimePudding_Current_PuddingCount--;
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                PP_GamePlayDatas.TimePudding_Current_PuddingCount--;
            }
        }
    }

    // 곰팡이 체크
    private void CheckAround_Mold(int posX, int posY)
    {
        //! 망치로 처리할 때 얼음은 타입이 NORMAL로되어 있기 때문에 그냥 정답 루틴을 출력하게 만든다
        //! 파괴된 Pudding 기준 UP Down Left Right에 붙어있을 경우 파괴되도록 처리
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            // Hammer: a directly hit mold of any level is removed at once for AddScore200_Pudding.
            // A swept mold drops one level, and at level 1 it is removed for AddScore50_Pudding.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Level 1 mold, removed.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                {
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);

                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    ResetPuddingData(posX, posY);
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                {
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);

                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    ResetPuddingData(posX, posY);
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);

                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    ResetPuddingData(posX, posY);
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // A line hit: MOLD_1 is removed, while MOLD_2 and MOLD_3 are weakened by one
                // level.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                {
                    // Removing a mold from a line scores through AddScore50_Pudding, not the 200
                    // path.
                    int magicAddEffect = mPP_GameScoreManager.AddScore50_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);

                    ResetPuddingData(posX, posY);
                    // The reset set DestroyType to NORMAL, so the sweep mark is put back for the
                    // rules that follow in CheckPuddingRule.
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                {
                    //! 매직푸딩 이펙트가 지나갔던 곳 예외처리
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;

                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);
                    // Weakens the mold one level in place. The cell keeps its piece.
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1; // 2 -> 1

                    // Redraws the mold for its new type.
                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    //! 매직푸딩 이펙트가 지나갔던 곳 예외처리
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;

                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                }
            }
        }
        else
        {
            // Outside hammer mode, destroying a plain piece damages molds in the four neighbours.
            // A MOLD_1 is removed for AddScore200_Pudding; MOLD_2 and MOLD_3 drop one level.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Only these piece types spread damage to adjacent molds.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
                {
                    // Bounds check before touching the right neighbour.
                    if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
                    {
                        // Example: a piece at (2,3) destroyed next to MOLD_1 at (3,3) removes that
                        // mold; a MOLD_3 there would become MOLD_2 instead.
                        if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX + 1, posY);
                            ResetPuddingData(posX + 1, posY);
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                        {
                            // Weakened molds get the effect but no score.
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX + 1, posY);
                            // Right neighbour drops from level 2 to 1.
                            PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX + 1, posY);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX + 1, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX + 1, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX + 1, posY);
                            PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX + 1, posY);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX + 1, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX + 1, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                    }

                    // Left neighbour, checked against x=0.
                    if (posX - 1 >= 0)
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX - 1, posY);
                            ResetPuddingData(posX - 1, posY);
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX - 1, posY);
                            PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX - 1, posY);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX - 1, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX - 1, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX - 1, posY);
                            PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX - 1, posY);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX - 1, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX - 1, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                    }

                    // Neighbour at y+1, checked against dimension 1.
                    if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY + 1);
                            ResetPuddingData(posX, posY + 1);
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY + 1);
                            PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY + 1);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY + 1);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY + 1);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY + 1);
                            PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY + 1);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY + 1);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY + 1);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                    }

                    // Neighbour at y-1.
                    if (posY - 1 >= 0)
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY - 1);
                            ResetPuddingData(posX, posY - 1);
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY - 1);
                            PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY - 1);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY - 1);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY - 1);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                        else if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                        {
                            mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY - 1);
                            PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY - 1);
                            mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY - 1);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                            mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY - 1);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                        }
                    }
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // Swept mold outside hammer mode, with the same handling as the hammer's swept
                // branch.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
                {
                    int magicAddEffect = mPP_GameScoreManager.AddScore50_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);

                    ResetPuddingData(posX, posY);
                    // Restores the sweep mark after the reset, for the rules that follow.
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
                {
                    //! 매직푸딩 이펙트가 지나갔던 곳 예외처리
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;

                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);
                    // Drops from level 2 to 1.
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1; // 2 -> 1

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    //! 매직푸딩 이펙트가 지나갔던 곳 예외처리
                    PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.MAGICPUDDING;

                    mPP_GamePlay_EffectManager.Play_Effect_Mold(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 곰팡이가 움직일 수도 있는 곰팡이일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 곰팡이가 존재할 수도 있는 곰팡이일 수 있으니까 설정해준다
                }
            }
        }
    }

    // 타겟 체크
    private void CheckAround_Target(int posX, int posY)
    {
        //! 망치로 처리할 때 얼음은 타입이 NORMAL로되어 있기 때문에 그냥 정답 루틴을 출력하게 만든다
        //! 파괴된 Pudding 기준 UP Down Left Right에 붙어있을 경우 파괴되도록 처리
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            // Hammer on a shielded target: every shield level is broken at once, and the rule
            // below collects the target in the same call. Example: TARGET_SHIELD_3 becomes TARGET
            // and is then thrown to the goal.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // First shield level, broken outright by the hammer.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    // Shield removed. The check after this chain then collects the target.
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }

                // Runs after the shield chain, so a target that was shielded a moment ago is
                // collected here as well.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                {
                    // Target collection: AddScore200_Pudding, popup, one toward the clear count, a
                    // throw to GoalPos, then the reset.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    // Counts one broken target.
                    mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                    // Starts the throw while the tile still holds its data; the reset follows.
                    mPP_ThrowAnimManager.ThrowPudding_Target(posX, posY, GoalPos.position);
                    ResetPuddingData(posX, posY);
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                //! 타켓일 경우 부분 예외처리
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                {
                    // Hammer pass reaching a target by line: collected directly.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                    mPP_ThrowAnimManager.ThrowPudding_Target(posX, posY, GoalPos.position);
                    ResetPuddingData(posX, posY);
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    // Swept shields lose one level each, unlike a direct hammer hit.
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                {
                    mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                    mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                }
            }
        }
        else
        {
            // Outside hammer mode, a directly destroyed piece affects targets in the four
            // neighbours. A TARGET is collected; a shield drops one level and still scores
            // AddScore200_Pudding.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Bounds check before the right neighbour.
                if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
                {
                    // Right-hand target collected.
                    if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                        mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                        // Here the cell is reset before the throw is started, the reverse of the
                        // order in the hammer branch.
                        ResetPuddingData(posX + 1, posY);
                        // Throw toward the current goal transform.
                        mPP_ThrowAnimManager.ThrowPudding_Target(posX + 1, posY, GoalPos.position);
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                    {
                        // Breaking a shield level also scores.
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX + 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX + 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX + 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX + 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX + 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX + 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX + 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX + 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX + 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX + 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX + 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX + 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                }

                // Left neighbour, with the same four cases.
                if (posX - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                        mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                        ResetPuddingData(posX - 1, posY);
                        mPP_ThrowAnimManager.ThrowPudding_Target(posX - 1, posY, GoalPos.position);
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX - 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX - 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX - 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX - 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX - 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX - 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX - 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX - 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다

                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX - 1, posY);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX - 1, posY);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX - 1, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX - 1, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                }

                // Neighbour at y+1.
                if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
                {
                    if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                        mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                        ResetPuddingData(posX, posY + 1);
                        mPP_ThrowAnimManager.ThrowPudding_Target(posX, posY + 1, GoalPos.position);
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY + 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY + 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY + 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY + 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY + 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY + 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY + 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY + 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY + 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY + 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY + 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY + 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                }

                // Neighbour at y-1.
                if (posY - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                        mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                        ResetPuddingData(posX, posY - 1);
                        mPP_ThrowAnimManager.ThrowPudding_Target(posX, posY - 1, GoalPos.position);
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY - 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY - 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY - 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY - 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY - 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY - 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY - 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY - 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                    else if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
                    {
                        int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                        mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY - 1);
                        mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                        PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                        mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY - 1);
                        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY - 1);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY - 1);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
                    }
                }
            }

            //! 타겟인실드 RULE 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
            {
                //! 사용될 경우에만 해당된다
                int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                // Outside hammer mode the cell itself is handled whatever its DestroyType. A
                // target here is collected, and a shield drops one level with no score.
                mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                // Counts one broken target.
                mPP_GameClearManager.Add1_CurrentBreakTargetCount();
                mPP_ThrowAnimManager.ThrowPudding_Target(posX, posY, GoalPos.position);
                ResetPuddingData(posX, posY);
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
            {
                //! 사용될 경우에만 해당된다
                mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                // Shield 1 becomes a bare target.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

                mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
            {
                //! 사용될 경우에만 해당된다
                mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                // Shield 2 becomes shield 1.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;

                mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
            {
                //! 사용될 경우에만 해당된다
                mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
                // Shield 3 becomes shield 2.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;

                mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);      // 바뀐 타겟이 움직일 수도 있는 타겟일 수 있으니까 설정해준다
                mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);     // 바뀐 타겟이 존재할 수도 있는 타겟일 수 있으니까 설정해준다
            }
        }
    }

    // 초콜릿 체크
    public void CheckDestroyChocolate(int posX, int posY)
    {
        // Chooses how much chocolate under a cell to break. A direct hammer hit always passes
        // level 1. A line or a non-hammer destroy passes 1, 2 or 3 to match the chocolate's level,
        // unless the cell holds ice, ghost, cheese, web or mold.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            // A direct hammer hit.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Any chocolate level is sent with argument 1 here.
                if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 ||
                    PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 ||
                    PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
                    mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 1);

            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // A line under the hammer. These cell types keep their chocolate.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    //! MagicPudding에 필요한 Chocolate 몬스터가 있을 경우 예외처리
                }
                else
                {
                    // The argument equals the chocolate level: CHOCOLATE_2 passes 2.
                    if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 1);
                    else if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 2);
                    else if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 3);
                }
            }
        }
        else
        {
            // The cell is checked with IsValidPuddingTilePos before indexing. The hammer branches
            // index it directly.
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY))
            {
                // These occupant types leave the chocolate untouched.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
                     PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
                {
                    //! MagicPudding에 필요한 Chocolate 몬스터가 있을 경우 예외처리
                }
                else
                {
                    // The argument again matches the chocolate level.
                    if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 1);
                    else if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 2);
                    else if (PP_GamePlayDatas.ExternalTile[posX, posY].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
                        mPP_GamePlay_ChocolateManager.DestroyChocolateTiles(posX, posY, 3);
                }
            }     
        }
    }

    // 치즈 체크
    private void CheckCheese(int posX, int posY)
    {
        // 망치는 주변에 붙어있을 경우만 파괴한다
        // 푸딩이 없어지면서 주변에 붙어있는 Cheese도 모두 같이 없어진다
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            // A direct hammer hit destroys the cheese.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Destroys the cheese at this cell.
                mPP_GamePlay_CheeseManager.DestroyCheese(posX, posY);
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // A line under the hammer changes the cheese instead of destroying it.
                mPP_GamePlay_CheeseManager.ChangeCheese(posX, posY);
            }
        }
        // 망치 이외의 아이템과 일반 폭탄은 치즈를 파괴시키면서 Cross로 번져나간다
        else
        {
            // Other modes let the cheese manager check around the destroyed cell.
            mPP_GamePlay_CheeseManager.CheckAroundCheese(posX, posY);
        }
    }

    // 호박 / 호박 체크
    private void CheckPumpkin(int posX, int posY)
    {
        // The hammer leaves pumpkins alone. Every other mode checks around the cell.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
        }
        else
        {
            // Pumpkin manager checks around the cell.
            mPP_GamePlay_PumpkinManager.CheckPumpkinAround(posX, posY);
        }
    }

    // 박테리아 체크
    private void CheckBacteria(int posX, int posY)
    {
        //! 망치로 처리할 때는 예외처리 한다
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            
        }
        //! 망치이외의 모든 처리는 삭제할 수 있는 규칙을 갖고있다
        else
        {
            // Outside hammer mode, destroying a plain piece removes bacteria in the four
            // neighbours, each for AddScore200_Pudding.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Only these types clear adjacent bacteria. Ice is not among them, unlike in the
                // mold rule.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
                {
                    // Right neighbour, bounds-checked.
                    if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX + 1, posY, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Bacteria(posX + 1, posY);
                            ResetPuddingData(posX + 1, posY);

                            // Any removal sets IsChange false on the bacteria manager.
                            mPP_GamePlay_BacteriaManager.IsChange = false;
                            // One less bacteria on the board. Example: two adjacent bacteria lower
                            // the count by 2.
                            PP_GamePlayDatas.BacteriaPuddingCount--;
                        }
                    }

                    if (posX - 1 >= 0)
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX - 1, posY, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Bacteria(posX - 1, posY);
                            ResetPuddingData(posX - 1, posY);

                            mPP_GamePlay_BacteriaManager.IsChange = false;
                            PP_GamePlayDatas.BacteriaPuddingCount--;
                        }
                    }

                    if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY + 1, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Bacteria(posX, posY + 1);
                            ResetPuddingData(posX, posY + 1);

                            mPP_GamePlay_BacteriaManager.IsChange = false;
                            PP_GamePlayDatas.BacteriaPuddingCount--;
                        }
                    }

                    if (posY - 1 >= 0)
                    {
                        if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                        {
                            int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                            mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY - 1, magicAddEffect);
                            mPP_GamePlay_EffectManager.Play_Effect_Bacteria(posX, posY - 1);
                            ResetPuddingData(posX, posY - 1);

                            mPP_GamePlay_BacteriaManager.IsChange = false;
                            PP_GamePlayDatas.BacteriaPuddingCount--;
                        }
                    }
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // A swept bacteria piece only sets IsChange here. Its cell is then reset by the
                // default branch of CheckRuleAndResetPuddingData, and this path does not change
                // BacteriaPuddingCount.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                {
                    // Same flag as in the neighbour case.
                    mPP_GamePlay_BacteriaManager.IsChange = false;
                }
            }
        }
    }

    //! 결과 : 거미줄(Magic Hammer, Move) + 프로토 타입 처리는 DestroyType
    private void CheckSpiderWeb(int posX, int posY)
    {
        // Hammer hit on a web.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
            {
                //! 망치로 거미줄을 파괴할 때의 초콜릿 처리는 CheckRuleAndResetPuddingData()에서 한다
            }
        }
    }

    //! 파괴된 Pudding 기준 UP Down Left Right에 거미줄이 붙어 있을 경우 파괴되도록 처리 (파괴시 DestroyType값은 건드리지 않음은 주의)
    private void ProcessSpider(int posX, int posY)
    {
        // The hammer skips neighbour web processing.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
        }
        else
        {
            // Other modes process webs in the four neighbours through the singleton.
            Singleton<SpiderManager>.Instance.ProcessUpDownLeftRightPuddings(posX, posY);
        }
    }

    // 얼음 / 바위 체크
    private void CheckSnowIce(int posX, int posY)
    {
        // Snow-ice neighbours react except under the hammer.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
        }
        else
        {
            // Snow manager checks snow-ice around the cell.
            mPP_GamePlay_SnowManager.CheckSnowIceAround(posX, posY);
        }
    }

    // 눈 / 얼음 체크
    private void CheckSnow(int posX, int posY)
    {
        // Snow neighbours react except under the hammer.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
        }
        else
        {
            // Snow manager checks snow around the cell.
            mPP_GamePlay_SnowManager.CheckSnowAround(posX, posY);
        }
    }

    // 잉크 체크
    private void CheckInk(int posX, int posY)
    {
        // Ink neighbours react except under the hammer.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
        }
        else
        {
            // Ink manager checks around the cell.
            mPP_GamePlay_InkManager.CheckInkAround(posX, posY);
        }
    }

    // 유령 체크
    private void CheckGhost(int posX, int posY)
    {
        // The hammer removes a directly hit ghost for AddScore200_Pudding. Other modes stun
        // ghosts: the four neighbours of a directly destroyed cell, or a ghost a line passes over.
        if (DestroyExType == DestroyExTypeDef.MagicHammer)
        {
            //! 유령을 적중하여 Hammer 파괴 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Direct hammer hit on a ghost.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    // Score from AddScore200_Pudding, shown as a popup with a RAINBOW explosion.
                    int magicAddEffect = mPP_GameScoreManager.AddScore200_Pudding();
                    mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, magicAddEffect);
                    mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(posX, posY, PP_DefType.PUDDING_COLOR.RAINBOW);

                    mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
                    mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

                    ResetPuddingData(posX, posY);
                }
            }
        }
        else
        {
            //! 주변에 Pudding에 대한 처리
            if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                // Each neighbour is checked with IsValidPuddingTilePos before it is read.
                if (PP_GamePlayDatas.IsValidPuddingTilePos(posX + 1, posY) &&
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    // Stuns the right-hand ghost.
                    mGhostManager.Stun(posX + 1, posY);
                }

                if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, posY) &&
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    mGhostManager.Stun(posX - 1, posY);
                }

                if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY + 1) &&
                    PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    mGhostManager.Stun(posX, posY + 1);
                }

                if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) &&
                    PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    mGhostManager.Stun(posX, posY - 1);
                }
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
            {
                // A ghost under a line is stunned in place, not removed.
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
                {
                    // Stuns the ghost at this cell.
                    mGhostManager.Stun(posX, posY);
                }
            }
        }
    }

    #endregion
}
