/*
 * Holds the shared, static state of one play session: the pudding board and its overlay layer,
 * special-pudding counters, clear-goal results, item flags and session strings, plus query helpers
 * the game's manager classes call. InitTiles must run before any board query, because every
 * position check reads the bounds of the allocated PuddingTile array rather than Board_Width or
 * Board_Height. Board helpers return tile objects by reference, so a caller that changes a
 * returned tile changes the shared board. Option lookups read GAMEINFOs and fall back to an empty
 * string or to 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// 게임 플레이 동안 계속 데이터가 갱신되어야 하는 변수들 정의.
/// </summary>
public class PP_GamePlayDatas
{
    /// <summary>
    /// 푸딩팝 게임 정보 JSON API.
    /// </summary>
    public static ELLAFEN GAMEINFOs;

    /// <summary>
    /// 푸딩팝 게임 난이도 정보 JSON API.
    /// </summary>
    public static ELLAFEN GAMELEVELINFOs;

    public static int MoveCount = 0;

    /// <summary>
    /// Playfield indexed [x, y], sized 7 by 9 by InitTiles; each cell holds its pudding's data plus
    /// the PuddingClass view that the manager classes drive.
    /// </summary>
    public static PP_Data_Pudding[,] PuddingTile;
    /// <summary>
    /// Second layer with the same shape as PuddingTile, holding per-cell data such as background
    /// type, bring-down marks and chocolate state, kept apart from the pudding that occupies the
    /// cell.
    /// </summary>
    public static PP_Data_Pudding[,] ExternalTile;
    public static int Board_Width;
    public static int Board_Height;
    /// <summary>
    /// Replaced with an empty list each time InitTiles runs.
    /// </summary>
    public static List<PP_DefType.PUDDING_COLOR> RandomColorTable;
    /// <summary>
    /// The chameleon count is overwritten by the chameleon manager with the number found on the
    /// board each time it recolours them; the bacteria count grows by one per infection.
    /// </summary>
    public static int ChameleonPuddingCount;
    public static int RotatorPuddingCount;
    public static int BacteriaPuddingCount;
    public static int BacteriaFactoryPuddingCount;
    public static int TimeBombPuddingCount;
    public static int NinjaPuddingCount;
    public static int BringDownCount; //떨어지는 트레이 개수.
    public static int GhostCount;
    public static int ButterFlyCount;
    public static int TopPosY;
    public static bool IsGamePlay;

    //스킵 데이타==================================
    /// <summary>
    /// 현재 스테이지가 완료되었는지 확인용
    /// -1 : 초기화 상태
    /// 0  : 실패
    /// 1  : 성공.
    /// </summary>
    public static int Is_Success_GamePlay;
    public static int Is_Success_ClearTypeTGTBRK;
    public static int Is_Success_ClearTypeQUOTA;
    public static int Is_Success_ClearTypeTGTDRP;
    public static int Is_Success_ClearTypeSCORE;

    public static double ClearCount_Score = 0;
    public static double ClearCount_TGTBRK = 0;
    public static double ClearCount_TGTDRP = 0;
    public static double ClearCount_QUOTA = 0;

    /// <summary>
    /// 게임씬에서 EndText에 사용할 로그 구조체
    /// </summary>
    public static GameEndLogData mGameEndLogData = null;
    /// <summary>
    /// These item flags are not touched by InitTiles, so they keep their values across board resets
    /// until something else changes them.
    /// </summary>
    public static bool Is_Item_MaggicPudding = false;
    public static bool Is_Item_ExtraMoves = false;
    public static bool Is_Item_DoublePoints = false;
    public static bool Is_Item_BonusMoves = false;

    public static int TimePudding_Limit_ScoreCount;
    public static int TimePudding_Current_ScoreCount; //시계 푸딩으로 흭득한 점수.
    public static int TimePudding_Current_PuddingCount; //현재 펑된 누적 시계 푸딩 개수.

    public static bool IsWarpHole;

	/// <summary>
	/// Backing field; -1 until a stage number is assigned, and the property passes values through
	/// unchanged.
	/// </summary>
	private static int mGameStageNum = -1;

    /// <summary>
    /// 각 페이지별 스테이지 번호
    /// </summary>
    public static int GameStageNum
    {
        get
        {
            return mGameStageNum;
        }
        set
        {
            mGameStageNum = value;
        }
    }

    public static string Session_Key = string.Empty;

	/// <summary>
	/// 세션에서 받아온 MyFBID
	/// </summary>
    public static string MyFBID = "100000000000001";

	/// <summary>
	/// 세션에서 받아온 GID
	/// </summary>
	public static string GID = string.Empty;

    public static string RewardCoins = string.Empty;

    public static string LastGameScore = string.Empty;

    /// <summary>
    /// 푸딩 크기
    /// </summary>
    public static readonly int PUDDING_SIZE_X = 88;
    public static readonly int PUDDING_SIZE_Y = 88;


    /// <summary>
    /// 10(point 별), 1000(1) 매직푸딩 이펙트다름. ===============================.
    /// </summary>
    public static int MAGIC_PUDDING_LEVEL = -1;


    /// <summary>
    /// 보드를 비우고 새로 8x8 생성 시 값 초기화. ==============================.
    /// </summary>
    public static void InitTiles()
    {
        // The arrays below are replaced, not cleared, so any tile references held from the
        // previous board stop being part of the shared board.
        PP_GamePlayDatas.RandomColorTable = new List<PP_DefType.PUDDING_COLOR>();
        // The board is 7 columns by 9 rows; these sizes match the arrays below, which are what the
        // bounds checks actually use.
        PP_GamePlayDatas.Board_Width = 7;
        PP_GamePlayDatas.Board_Height = 9;
        PuddingTile = null;
        PuddingTile = new PP_Data_Pudding[7, 9];
        // Every cell gets its own data object, so board lookups never return null for an in-bounds
        // position.
        for (int x = 0; x < PuddingTile.GetLength(0); x++)
        {
            for (int y = 0; y < PuddingTile.GetLength(1); y++)
            {
                PuddingTile[x, y] = new PP_Data_Pudding();
            }
        }

        ExternalTile = null;
        ExternalTile = new PP_Data_Pudding[7, 9];
        for (int x = 0; x < ExternalTile.GetLength(0); x++)
        {
            for (int y = 0; y < ExternalTile.GetLength(1); y++)
            {
                ExternalTile[x, y] = new PP_Data_Pudding();
                // Overlay cells start with chocolate marked NORMAL; all other fields keep the
                // PP_Data_Pudding defaults.
                ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.NORMAL;
            }
        }
    }


    /// <summary>
    /// 원하는 좌표 주변 8개 픽셀들을 리스트로 리턴.
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public static List<PP_Data_Pudding> GetAroundPuddingTiles(int posX, int posY)
    {
        List<PP_Data_Pudding> puddingTiles = new List<PP_Data_Pudding>();
        PP_Data_Pudding puddingTile = null;
        int x = 0;
        int y = 0;


        // Walks the 3 by 3 block around the centre, skipping the centre itself and any off-board
        // cell; at (0, 0) only (0, 1), (1, 0) and (1, 1) remain, giving 3 tiles, while an interior
        // cell gives 8.
        for (int indexX = -1;indexX <= 1; indexX++)
        {
            for (int indexY = -1;indexY <= 1; indexY++)
            {
                if (indexX == 0 && indexY == 0)
                {
                    continue;
                }

                x = posX + indexX;
                y = posY + indexY;

                if (IsValidPuddingTilePos(x, y))
                {
                    puddingTile = PuddingTile[x, y];

                    // Keeps one data object from being added twice if it were placed in two cells.
                    if ((puddingTiles.Contains(puddingTile) == false))
                    {
                        puddingTiles.Add(puddingTile);
                    }
                }
            }
        }

        return puddingTiles;
    }

    /// <summary>
    /// Drops the null that GetPudding returns for off-board positions, so the result holds only
    /// real tiles.
    /// </summary>
    private static void AddPuddingToList(List<PP_Data_Pudding> puddingTiles, PP_Data_Pudding puddingTile)
    {
        if (puddingTile != null)
        {
            puddingTiles.Add(puddingTile);
        }
    }

    /// <summary>
    /// Returns neighbours in left, right, up (y + 1), down (y - 1) order with off-board sides
    /// omitted; at (0, 0) the result is just the right and up tiles.
    /// </summary>
    public static List<PP_Data_Pudding> GetUpDownLeftRightPuddings(int posX, int posY)
    {
        List<PP_Data_Pudding> puddingTiles = new List<PP_Data_Pudding>();
        PP_Data_Pudding puddingTile = null;

        // 좌.
        puddingTile = GetPudding(posX - 1, posY);
        AddPuddingToList(puddingTiles, puddingTile);

        // 우.
        puddingTile = GetPudding(posX + 1, posY);
        AddPuddingToList(puddingTiles, puddingTile);

        // 상.
        puddingTile = GetPudding(posX, posY + 1);
        AddPuddingToList(puddingTiles, puddingTile);

        // 하.
        puddingTile = GetPudding(posX, posY - 1);
        AddPuddingToList(puddingTiles, puddingTile);

        return puddingTiles;
    }

    /// <summary>
    /// 해당 좌표가 노말, 아이스 등 조커가 아닌지 체크.
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public static bool IsNormalPudding(int posX, int posY)
    {
        // Off-board coordinates count as not normal instead of throwing.
        if (IsValidPuddingTilePos(posX, posY))
        {
            return IsNormalPudding(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 푸딩타입이 노말 등 조커가 아닌지 체크.
    /// </summary>
    /// <param name="puddingType"></param>
    /// <returns></returns>
    public static bool IsNormalPudding(PP_DefType.PUDDING_TYPE puddingType)
    {
        // Only these five types count as ordinary puddings; every other type, NONE included,
        // returns false.
        if (puddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
            puddingType == PP_DefType.PUDDING_TYPE.ICE ||
            puddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
            puddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
            puddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 해당 좌표 일반 푸딩인지 체크.
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public static bool IsNormalColor(int posX, int posY)
    {
        if (IsValidPuddingTilePos(posX, posY))
        {
            return IsNormalColor(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 푸딩 컬러가 6색, 무지개 푸딩인지 체크.
    /// </summary>
    /// <param name="puddingColor"></param>
    /// <returns></returns>
    public static bool IsNormalColor(PP_DefType.PUDDING_COLOR puddingColor)
    {
        // Seven colours qualify, BLACK included; NONE and RANDOM, for example, return false.
        if (puddingColor == PP_DefType.PUDDING_COLOR.RED || 
            puddingColor == PP_DefType.PUDDING_COLOR.YELLOW||
            puddingColor == PP_DefType.PUDDING_COLOR.ORANGE||
            puddingColor == PP_DefType.PUDDING_COLOR.GREEN||
            puddingColor == PP_DefType.PUDDING_COLOR.PURPLE||
            puddingColor == PP_DefType.PUDDING_COLOR.BLUE||
            puddingColor == PP_DefType.PUDDING_COLOR.BLACK)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 원하는 좌표에 해당하는 푸딩 얻기.
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public static PP_Data_Pudding GetPudding(int posX, int posY)
    {
        PP_Data_Pudding puddingTile = null;

        // Returns null off the board rather than throwing, which GetUpDownLeftRightPuddings relies
        // on.
        if (IsValidPuddingTilePos(posX, posY))
        {
            puddingTile = PuddingTile[posX, posY];
        }

        return puddingTile;
    }

    /// <summary>
    /// 전달된 인덱스가 유효한한지.
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
   public static bool IsValidPuddingTilePos(int posX, int posY)
    {
        // Bounds come from the array lengths, so PuddingTile must already be allocated; on the 7
        // by 9 board x runs 0 to 6 and y 0 to 8.
        if (posX >= 0 && posX < PuddingTile.GetLength(0) &&
            posY >= 0 && posY < PuddingTile.GetLength(1))
        {
            return true;
        }

        return false;
    }

    public static List<PP_Data_Pudding> GetTypeOfPuddingTiles(PP_DefType.PUDDING_TYPE puddingType)
    {
        List<PP_Data_Pudding> puddingTile = new List<PP_Data_Pudding>();

        // Scans column by column, so matches come back ordered by x, then by y.
        for (int x = 0; x < PuddingTile.GetLength(0); x++)
        {
            for (int y = 0; y < PuddingTile.GetLength(1); y++)
            {
                if (PuddingTile[x, y].PuddingType == puddingType)
                {
                    if (puddingTile.Contains(PuddingTile[x, y]) == false)
                    {
                        puddingTile.Add(PuddingTile[x, y]);
                    }
                }
            }
        }

        return puddingTile;
    }

    public static string GetOptionDataStr(string dataType)
    {
        string result = string.Empty;

        // A missing link anywhere in the GAMEINFOs chain leaves the result empty instead of
        // throwing.
        if (GAMEINFOs != null && GAMEINFOs.GAMEOPTION != null &&
            GAMEINFOs.GAMEOPTION.OPTIONs != null)
        {
            // Linear search that stops at the first option whose name equals dataType; later
            // entries with the same name are ignored.
            foreach(PP_OPTION option in GAMEINFOs.GAMEOPTION.OPTIONs)
            {
                if (option.option.Equals(dataType))
                {
                    result = option.value;
                    break;
                }
            }
        }

        // Logs on every lookup, including misses, which log an empty value.
        UnityEngine.Debug.Log(string.Format("GetOptionDataStr: {0}", result));
        return result;
    }

    public static int GetOptionDataInt(string dataType)
    {
        string dataStr = GetOptionDataStr(dataType);
        // 1 is the fallback for a missing option or a non-integer value: an empty string or "abc"
        // gives 1, "5" gives 5, and "0" gives 0 because it parses. TryParse writes 0 into result
        // when it fails, so the fallback has to be assigned again afterwards.
        int result = 1;
        if (int.TryParse(dataStr, out result) == false)
        {
            result = 1;
        }

        return result;
    }
}
