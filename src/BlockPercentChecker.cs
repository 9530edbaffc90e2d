/*
 * Counts the blocks present at the start of a stage and reports what fraction of them have since
 * been destroyed or missed, driving the goal gauge when the goal type is RemoveCube.
 */
using UnityEngine;

public class BlockPercentChecker : MonoBehaviour {
    #region Members
    public int RemoveCubePer; 
    public GamePlay_Img_Goals mGamePlay_Img_Goals;

    private int startBlocksCount;
    private int destroyBlockCount;
    private int missBlockCount;
    #endregion

    #region Methods.Public
    /// <summary>
    /// Resets both counters and counts every cell whose type is one of seven listed block types, so
    /// it must run on the filled board before any counts are added.
    /// </summary>
    public void SetStartBlockCount()
    {
        this.startBlocksCount = 0;
        this.destroyBlockCount = 0;
        this.missBlockCount = 0;
        for (int x = 0; x < GamePlayDatas.BlockTile.GetLength(0); x++)
        {
            for (int y = 0; y < GamePlayDatas.BlockTile.GetLength(1); y++)
            {
                if (GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Basic ||
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Ice ||
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Stone || 
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Bomb ||
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Ripped ||
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.TP_Material ||
                    GamePlayDatas.BlockTile[x, y].BlockType == DefType.BlockType.Pollution)
                {
                    this.startBlocksCount++;
                }
            }
        }
    }
    public void AddDestroyBlockCount(int count)
    {
        this.destroyBlockCount += count;
        SetTextUI();
    }
    /// <summary>
    /// Unlike destroyed blocks, misses do not update the gauge.
    /// </summary>
    public void AddMissBlockCount(int count)
    {
        this.missBlockCount += count;
    }
    /// <summary>
    /// The gauge gets a whole percentage: 10 destroyed out of 40 start blocks gives 25.
    /// </summary>
    private void SetTextUI()
    {
        if (mGamePlay_Img_Goals.goalType == GamePlay_Img_Goals.DefGoalType.RemoveCube)
            mGamePlay_Img_Goals.SetGuage((int)((float)this.destroyBlockCount / (float)this.startBlocksCount * 100));
    }
    /// <summary>
    /// Returns a fraction rather than a percentage, for example 0.25 for 10 of 40.
    /// </summary>
    public float CalcDestroyPercent()
    {
        return (float)this.destroyBlockCount / (float)this.startBlocksCount;
    }
    public float CalcMissPercent()
    {
        return (float)this.missBlockCount / (float)this.startBlocksCount;
    }
    #endregion
}
