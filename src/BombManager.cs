/*
 * Explodes a bomb cell and chains into neighboring bombs. Each explosion runs as a coroutine that
 * marks input busy, removes the bomb, waits 0.2 seconds, and then collects up to eight surrounding
 * cells inside the viewer's bounds. It skips Obstacle, TP_Material, empty and ButterImageCube
 * cells and hands the rest to BlockDestroyer.DestroyBlocksForBomb. Neighbors that are bombs start
 * their own coroutine afterward. bombCount holds the number of explosions still in progress, and
 * only the last explosion with no neighboring bomb completes the "Bomb" score batch and calls
 * CheckMoving on one block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombManager : MonoBehaviour
{
    #region Members
    public PP_GamePuddingSetter mGameBlockSetter;
    public BlockDestroyer mBlockDestroyer;
    public GameScoreManager mGameScoreManager;
    public ChampaginPointChecker mChampaginPointChecker;
    public GameViewer mGameViewer;

    /// <summary>
    /// Shared by every running explosion coroutine; it is raised when one starts and lowered once
    /// its sweep is done.
    /// </summary>
    private int bombCount;
    #endregion

    public void ExcuteBomb(int posX, int posY)
    {
        StartCoroutine(ExcuteBomb_Coroutine(posX, posY));
    }

    private IEnumerator ExcuteBomb_Coroutine(int posX, int posY)
    {
        BlockTouchManager.AddTouch("ExcuteBomb_Coroutine");

        // StartCoroutine runs to the first yield at once, so a chained bomb raises this count
        // before the coroutine that started it reaches its own completion check.
        bombCount++;
        // One "Bomb" score thread is added per explosion, plus one per non-bomb neighbor below,
        // and all are completed together at the end.
        mGameScoreManager.AddScoreThread("Bomb");

        #region 터지면서 같이 터지는 부분
        // Resetting the bomb cell to NoBlock here means a chained neighbor later sees this cell as
        // empty and does not set it off again.
        this.mBlockDestroyer.DestroyImmediateBlock(GamePlayDatas.BlockTile[posX, posY]);
        yield return new WaitForSeconds(0.2f);
        List<Data_Block> destroyBlocks = new List<Data_Block>();
        // Each neighbor check tests the viewer bounds first, so the grid is not indexed beyond
        // StartPosX..EndPosX or StartPosY..EndPosY. The first four checks cover the orthogonal
        // cells and the last four the diagonals.
        if (posX + 1 <= mGameViewer.EndPosX && GamePlayDatas.BlockTile[posX + 1, posY].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX + 1, posY].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX + 1, posY].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX + 1, posY].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX + 1, posY]);
        if (posX - 1 >= mGameViewer.StartPosX && GamePlayDatas.BlockTile[posX - 1, posY].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX - 1, posY].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX - 1, posY].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX - 1, posY].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX - 1, posY]);
        if (posY + 1 <= mGameViewer.EndPosY && GamePlayDatas.BlockTile[posX, posY + 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX, posY + 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX, posY + 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX, posY + 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX, posY + 1]);
        if (posY - 1 >= mGameViewer.StartPosY && GamePlayDatas.BlockTile[posX, posY - 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX, posY - 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX, posY - 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX, posY - 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX, posY - 1]);
        if (posX - 1 >= mGameViewer.StartPosX && posY - 1 >= mGameViewer.StartPosY && GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX - 1, posY - 1]);
        if (posX - 1 >= mGameViewer.StartPosX && posY + 1 <= mGameViewer.EndPosY && GamePlayDatas.BlockTile[posX - 1, posY + 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX - 1, posY + 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX - 1, posY + 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX - 1, posY + 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX - 1, posY + 1]);
        if (posX + 1 <= mGameViewer.EndPosX && posY - 1 >= mGameViewer.StartPosY && GamePlayDatas.BlockTile[posX + 1, posY - 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX + 1, posY - 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX + 1, posY - 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX + 1, posY - 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX + 1, posY - 1]);
        if (posX + 1 <= mGameViewer.EndPosX && posY + 1 <= mGameViewer.EndPosY && GamePlayDatas.BlockTile[posX + 1, posY + 1].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX + 1, posY + 1].BlockColor != DefType.BlockColor.TP_Material && GamePlayDatas.BlockTile[posX + 1, posY + 1].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX + 1, posY + 1].BlockColor != DefType.BlockColor.ButterImageCube)
            destroyBlocks.Add(GamePlayDatas.BlockTile[posX + 1, posY + 1]);

        // Positions are copied before DestroyBlocksForBomb, which resets the neighbor data to
        // position -1,-1.
        List<Data_BlockPos> bombPosList = new List<Data_BlockPos>();
        bool isAroundBomb = false;
        foreach (Data_Block data in destroyBlocks)
        {
            if (data.BlockColor == DefType.BlockColor.Bomb)
            {
                isAroundBomb = true;
                Data_BlockPos blockPos = new Data_BlockPos();
                blockPos.PosX = data.PosX;
                blockPos.PosY = data.PosY;
                bombPosList.Add(blockPos);
            }
            else
            {
                mGameScoreManager.AddScoreThread("Bomb");
            }
        }
        // Neighbor bombs are in this list too, so they are removed here, and their own coroutine's
        // removal call then meets an already reset cell.
        this.mBlockDestroyer.DestroyBlocksForBomb(destroyBlocks);
        #endregion
        bombCount--;
        // While a chain continues, completion is left to its last explosion. Example: bomb A sits
        // next to bomb B. A lowers the count to 0 but starts B, which raises it to 1. B finds no
        // bomb around it, lowers the count back to 0 and completes the batch.
        if (isAroundBomb)
        {
            foreach (Data_BlockPos bombPos in bombPosList)
            {
                StartCoroutine(ExcuteBomb_Coroutine(bombPos.PosX, bombPos.PosY));
            }
        }
        else if (bombCount == 0)
        {
            mGameScoreManager.AddScoreThreadComplete("Bomb");
            //다 돌았으면

            bool isMove = false;
            // The breaks stop at the first non-empty cell, scanning columns from StartPosX and
            // rows from StartPosY, so CheckMoving is called on one block only.
            for (int x = mGameViewer.StartPosX; x <= mGameViewer.EndPosX; x++)
            {
                for (int y = mGameViewer.StartPosY; y <= mGameViewer.EndPosY; y++)
                {
                    if (GamePlayDatas.BlockTile[x, y].BlockColor != DefType.BlockColor.NoBlock)
                    {
                        isMove = true;
                        GamePlayDatas.BlockTile[x, y].BlockClass.CheckMoving();
                        break;
                    }
                }
                if (isMove)
                    break;
            }
        }
        // Each coroutine removes the one entry it added, so IsTouch stays true until every
        // explosion coroutine has ended.
        BlockTouchManager.RemoveTouch("ExcuteBomb_Coroutine");
    }
}
