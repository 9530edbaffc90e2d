/*
 * Removes blocks from the board grid held in GamePlayDatas.BlockTile and applies the side effects
 * of removing them. A removed block's GameObject is despawned to the pool and its Data_Block is
 * reset to an empty cell. Ripped blocks only lose hits and turn Basic at zero. A block standing on
 * a pollution tile in BlockTile_Pollution is turned into a Pollution-colored Basic block, and the
 * pollution tile is cleared. DestroyBlocks also weakens Ripped and Pollution-type blocks in the
 * four neighboring cells and registers score threads, SubtractHitForIceBlock feeds blocks that run
 * out of hits into DestroyBlocks, and destroying a Pollution-colored block adds to the collected
 * sugar goal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using PathologicalGames;

public class BlockDestroyer : MonoBehaviour {

    #region Members
    public GameScoreManager mGameScoreManager;
    public ChampaginPointChecker mChampaginPointChecker;
    public GamePlay_Img_Goals mGamePlay_Img_Goals;
    public PP_GameClearManager mGameClearManager;
    #endregion

    #region Methods.Public
    /// <summary>
    /// Removes each listed block directly through DestroyImmediateBlock, with no score threads, no
    /// effect on neighbors and no Ripped or pollution handling; a null list does nothing.
    /// </summary>
    public void DestroyOverBlocks(List<Data_Block> blocks)
    {
        if (blocks != null)
        {
            foreach (Data_Block data in blocks)
            {
                DestroyImmediateBlock(data);
            }
        }
    }
    /// <summary>
    /// Each of the four orthogonal neighbors of data that lies on a valid tile is checked, and a
    /// Ripped one loses one hit. When its count reaches exactly zero it becomes Basic in both the
    /// data and its Block component via SetPosAndType, keeping its color. Only neighbors change
    /// here; data itself is handled by the caller. Example: a Ripped neighbor at 2 hits drops to 1
    /// and stays Ripped, and the next adjacent removal makes it Basic.
    /// </summary>
    private void CheckForRipped(Data_Block data)
    {
        // Each neighbor is indexed only after IsValidPuddingTilePos accepts its position.
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX + 1, data.PosY))
        {
            if (GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockType == DefType.BlockType.Ripped)
            {
                GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].PosX,
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].PosY,
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX - 1, data.PosY))
        {
            if (GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockType == DefType.BlockType.Ripped)
            {
                GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].PosX,
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].PosY,
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY + 1))
        {
            if (GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockType == DefType.BlockType.Ripped)
            {
                GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].PosX,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].PosY,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY - 1))
        {
            if (GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockType == DefType.BlockType.Ripped)
            {
                GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].PosX,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].PosY,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockColor,
                        DefType.BlockType.Basic);
                }

            }
        }
    }
    /// <summary>
    /// This is the same four-neighbor pass as CheckForRipped, but for neighbors whose BlockType in
    /// BlockTile is Pollution; these also become Basic with their color kept once their hit count
    /// reaches zero.
    /// </summary>
    private void CheckForSugar(Data_Block data)
    {
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX + 1, data.PosY))
        { 
            if (GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockType == DefType.BlockType.Pollution)
            {
                GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].PosX,
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].PosY,
                        GamePlayDatas.BlockTile[data.PosX + 1, data.PosY].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX - 1, data.PosY))
        {
            if (GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockType == DefType.BlockType.Pollution)
            {
                GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].PosX,
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].PosY,
                        GamePlayDatas.BlockTile[data.PosX - 1, data.PosY].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY + 1))
        {
            if (GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockType == DefType.BlockType.Pollution)
            {
                GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].PosX,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].PosY,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY + 1].BlockColor,
                        DefType.BlockType.Basic);
                }
            }
        }
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY - 1))
        {
            if (GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockType == DefType.BlockType.Pollution)
            {
                GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].CurrentHitCount--;
                if (GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].CurrentHitCount == 0)
                {
                    GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockType = DefType.BlockType.Basic;
                    GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockClass.SetPosAndType(
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].PosX,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].PosY,
                        GamePlayDatas.BlockTile[data.PosX, data.PosY - 1].BlockColor,
                        DefType.BlockType.Basic);
                }

            }
        }
    }
    /// <summary>
    /// This is the bomb version of DestroyBlocks: each listed block gets the Ripped or pollution
    /// handling, but neighbors are not weakened and no score threads are registered here, since the
    /// bomb caller registers its own. A null list returns at once.
    /// </summary>
    public void DestroyBlocksForBomb(List<Data_Block> matchBlocks)
    {
        if (matchBlocks == null)
            return;

        foreach (Data_Block data in matchBlocks)
        {
            // An exception for one block is caught and ignored so the remaining blocks are still
            // processed.
            try
            {
                if (data.BlockType == DefType.BlockType.Ripped)
                {
                    data.CurrentHitCount--;
                    if (data.CurrentHitCount == 0)
                    {
                        data.BlockType = DefType.BlockType.Basic;
                        data.BlockClass.SetPosAndType(data.PosX, data.PosY, data.BlockColor, DefType.BlockType.Basic);
                    }
                }
                else
                {
                    if (!CheckPollution(data))
                        DestroyImmediateBlock(data);
                }
            }
            catch (Exception) { }
        }
    }
    /// <summary>
    /// One "DestroyBlocks" score thread is registered per block and the batch is marked complete
    /// before any block changes. Each block then weakens its Ripped and Pollution neighbors and is
    /// handled itself: a Ripped block loses one hit, a block over a pollution tile is turned into a
    /// Pollution-colored Basic block, and any other block is despawned. A null list returns before
    /// scoring.
    /// </summary>
    public void DestroyBlocks(List<Data_Block> matchBlocks)
    {
        if (matchBlocks == null)
            return;

        for (int i = 0; i < matchBlocks.Count; i++)
            mGameScoreManager.AddScoreThread("DestroyBlocks");
        mGameScoreManager.AddScoreThreadComplete("DestroyBlocks");

        foreach (Data_Block data in matchBlocks)
        {
            try
            {
                // Neighbor effects run before the block's own handling, so a Ripped block that is
                // in the list and next to another listed block loses one hit for that neighbor and
                // one for itself.
                CheckForRipped(data);
                CheckForSugar(data);

                // A Ripped block is never despawned here; at zero hits it only turns into a Basic
                // block that stays on the board.
                if (data.BlockType == DefType.BlockType.Ripped)
                {
                    data.CurrentHitCount--;
                    if (data.CurrentHitCount == 0)
                    {
                        data.BlockType = DefType.BlockType.Basic;
                        data.BlockClass.SetPosAndType(data.PosX, data.PosY, data.BlockColor, DefType.BlockType.Basic);
                    }
                }
                else
                {
                    // CheckPollution returning true means the cell was converted in place, so
                    // despawning it would remove the new block.
                    if(!CheckPollution(data))
                        DestroyImmediateBlock(data);
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Despawns the block's GameObject into the "PoolManager" pool and resets its data so the cell
    /// reads as empty. A Pollution-colored block first counts one collected sugar and refreshes the
    /// sugar gauge.
    /// </summary>
    public void DestroyImmediateBlock(Data_Block data)
    {
        try
        {
            // The color is read before ResetBlock, which sets it to NoBlock.
            if (data.BlockColor == DefType.BlockColor.Pollution)
            {
                mGameClearManager.AddCollectSugar(1);
                mGamePlay_Img_Goals.SetSugarGuage();
            }
            // Despawn needs BlockGameObject, which ResetBlock later nulls, so the order of these
            // two calls matters. If any step throws, for example on a block already reset, the
            // exception is ignored and the later steps are skipped.
            PoolManager.Pools["PoolManager"].Despawn(data.BlockGameObject.transform);
            this.ResetBlock(data);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Clears the pollution layer at data's position: its Block component is set to NoBlock color
    /// and type, then its data fields are set to match. Positions that IsValidPuddingTilePos
    /// rejects are ignored.
    /// </summary>
    public void DestroyPollution(Data_Block data)
    {
        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY))
        {
            GamePlayDatas.BlockTile_Pollution[data.PosX, data.PosY].BlockClass.SetPosAndType(data.PosX, data.PosY, DefType.BlockColor.NoBlock, DefType.BlockType.NoBlock);
            GamePlayDatas.BlockTile_Pollution[data.PosX, data.PosY].BlockColor = DefType.BlockColor.NoBlock;
            GamePlayDatas.BlockTile_Pollution[data.PosX, data.PosY].BlockType = DefType.BlockType.NoBlock;
        }
    }

    /// <summary>
    /// Returns true when the pollution layer at data's cell holds a Pollution tile. In that case
    /// the block in BlockTile at that cell is kept and turned into a Basic block with Pollution
    /// color, and the pollution tile is removed. A pollution tile therefore absorbs one removal and
    /// leaves a block that counts as sugar when DestroyImmediateBlock later removes it.
    /// </summary>
    private bool CheckPollution(Data_Block data)
    {
        bool isPollution = false;

        if (PP_GamePlayDatas.IsValidPuddingTilePos(data.PosX, data.PosY))
        {
            if (GamePlayDatas.BlockTile_Pollution[data.PosX, data.PosY].BlockType == DefType.BlockType.Pollution)
            {
                isPollution = true;
                GamePlayDatas.BlockTile[data.PosX, data.PosY].BlockClass.SetPosAndType(data.PosX, data.PosY, DefType.BlockColor.Pollution, DefType.BlockType.Basic);
                GamePlayDatas.BlockTile[data.PosX, data.PosY].BlockColor = DefType.BlockColor.Pollution;
                GamePlayDatas.BlockTile[data.PosX, data.PosY].BlockType = DefType.BlockType.Basic;

                DestroyPollution(data);
            }
        }
        return isPollution;
    }
    /// <summary>
    /// Takes one hit off the BlockTile cell at each position and passes the blocks whose count
    /// reaches exactly zero to DestroyBlocks as one batch, so they score and affect neighbors like
    /// any other destroyed block. Example: cells with 1 and 3 hits end at 0 and 2, and only the
    /// first is destroyed.
    /// </summary>
    public void SubtractHitForIceBlock(List<Data_BlockPos> blocks)
    {
        // The list is created only when a block reaches zero, so when none do, DestroyBlocks is
        // not called and no score threads are started.
        List<Data_Block> destroyBlocks = null;
        foreach (Data_BlockPos pos in blocks)
        {
            GamePlayDatas.BlockTile[pos.PosX, pos.PosY].CurrentHitCount--;
            if (GamePlayDatas.BlockTile[pos.PosX, pos.PosY].CurrentHitCount == 0)
            {
                if (destroyBlocks == null)
                    destroyBlocks = new List<Data_Block>();
                destroyBlocks.Add(GamePlayDatas.BlockTile[pos.PosX, pos.PosY]);
            }
        }

        if (destroyBlocks != null)
            DestroyBlocks(destroyBlocks);
    }
    #endregion

    #region Methods.Private
    /// <summary>
    /// Detaches the data from its Block component and GameObject. The data gets position -1,-1,
    /// NoBlock color, cleared move and touch flags and zero hits, and the Block component gets the
    /// same position and NoBlock color and type before both references are set to null.
    /// </summary>
    private void ResetBlock(Data_Block data)
    {
        data.PosX = -1;
        data.PosY = -1;
        data.BlockColor = DefType.BlockColor.NoBlock;
        data.isMove = false;
        data.isTouch = false;
        data.CurrentHitCount = 0;
        // The component is reached through data.BlockClass, so these lines must come before
        // BlockClass is nulled.
        data.BlockClass.PosX = -1;
        data.BlockClass.PosY = -1;
        data.BlockClass.BlockColor = DefType.BlockColor.NoBlock;
        data.BlockClass.BlockType = DefType.BlockType.NoBlock;
        data.BlockClass = null;
        data.BlockGameObject = null;
    }
    #endregion
}
