/*
 * Plain container with no behavior: two two-dimensional pudding grids plus goal, quota, move and
 * timed-pudding score counters, all held as public fields.
 */
using UnityEngine;

public class Data_Undo  {

    #region Data
    public PP_Data_Pudding[,] PuddingTile_Undo;
    public PP_Data_Pudding[,] ExternalTile_Undo;
    #endregion
    public int CurrentBreakTargetCount;
    public int CurrentBringTargetCount;
    public int CurrentQuotaCount;
    public int CurrentMoves;
    public int TimePudding_Limit_ScoreCount;
    public int TimePudding_Current_ScoreCount;
    public int TimePudding_Current_PuddingCount;       
}
