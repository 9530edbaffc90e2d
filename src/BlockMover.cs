/*
 * Animates block movement with HOTween and keeps GamePlayDatas.BlockTile in step with where blocks
 * end up. A down or left move swaps a block with the cell MoveCount steps away and starts an eased
 * tween toward that cell. When the tween ends, the caller's TweenComplete is called with the
 * target coordinates. XY moves rebuild the grid through the BlockTileForMoving copy so several
 * blocks can trade places at once, and GetBlockPos supplies the local position of a cell for every
 * tween.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BlockMover : MonoBehaviour {
    #region Inner.Classes
    public delegate void TweenComplete(int posX, int posY);
    #endregion

    #region Members
    public GameBalanceDatas mGameBalanceDatas;
    #endregion

    #region Methods.Public
    /// <summary>
    /// For each move the tween starts first, since MoveBlock reads the GameObject at the source
    /// cell. ChangePos then swaps the cells, so the grid already shows the final layout while the
    /// animation plays.
    /// </summary>
    public void MoveBlocks(List<Data_DownMove> moveDatas, TweenComplete tweenComplete_Method)
    {
        foreach (Data_DownMove data in moveDatas)
        {
            this.MoveBlock(data, tweenComplete_Method);
            this.ChangePos(data);
        }
    }
    public void MoveBlocks(List<Data_LeftMove> moveDatas, TweenComplete tweenComplete_Method)
    {
        foreach (Data_LeftMove data in moveDatas)
        {
            this.MoveBlock(data, tweenComplete_Method);
            this.ChangePos(data);
        }

    }
    /// <summary>
    /// Moves are applied to a copy of the grid so every ChangePos reads the unchanged BlockTile.
    /// When blocks at (0,0) and (1,0) trade places, both land correctly because no write overwrites
    /// a source still to be read. Cells that are no move's target keep their old reference. These
    /// tweens last one second, register no touch and have no completion callback.
    /// </summary>
    public void MoveBlocks(List<Data_XYMove> moveDatas)
    {
        foreach (Data_XYMove data in moveDatas) this.MoveBlock(data);

        GamePlayDatas.BlockTileForMoving = null;
        GamePlayDatas.BlockTileForMoving = new Data_Block[mGameBalanceDatas.TileWidth, mGameBalanceDatas.TileHeight];
        for (int x = 0; x < GamePlayDatas.BlockTile.GetLength(0); x++)
        {
            for (int y = 0; y < GamePlayDatas.BlockTile.GetLength(1); y++)
            {
                GamePlayDatas.BlockTileForMoving[x, y] = GamePlayDatas.BlockTile[x, y];
            }
        }


        foreach (Data_XYMove data in moveDatas) this.ChangePos(data);


        GamePlayDatas.BlockTile = GamePlayDatas.BlockTileForMoving;
    }
    
    #endregion

    #region Methods.Private

    /// <summary>
    /// Puts the block from the source cell of the current BlockTile into the target cell of
    /// BlockTileForMoving and updates the position on both its data and its Block component.
    /// </summary>
    private void ChangePos(Data_XYMove moveData)
    {
        GamePlayDatas.BlockTileForMoving[moveData.MoveX, moveData.MoveY] = GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY];
        GamePlayDatas.BlockTileForMoving[moveData.MoveX, moveData.MoveY].PosX = moveData.MoveX;
        GamePlayDatas.BlockTileForMoving[moveData.MoveX, moveData.MoveY].PosY = moveData.MoveY;
        GamePlayDatas.BlockTileForMoving[moveData.MoveX, moveData.MoveY].BlockClass.PosX = moveData.MoveX;
        GamePlayDatas.BlockTileForMoving[moveData.MoveX, moveData.MoveY].BlockClass.PosY = moveData.MoveY;
    }


    /// <summary>
    /// Swaps the falling block with the block MoveCount rows below it. The moving block gets its
    /// new PosY on both its data and its Block component, while the displaced block gets PosY on
    /// its data only. Example: PosY 5 and MoveCount 2 swap rows 5 and 3.
    /// </summary>
    private void ChangePos(Data_DownMove moveData)
    {
        Data_Block currentBlock = null;
        Data_Block moveBlock = null;

        currentBlock = GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY];
        moveBlock = GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY - moveData.MoveCount];
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY - moveData.MoveCount] = currentBlock;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY - moveData.MoveCount].PosY = moveData.PosY - moveData.MoveCount;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY - moveData.MoveCount].BlockClass.PosY = moveData.PosY - moveData.MoveCount;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY] = moveBlock;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY].PosY = moveData.PosY;
    }
    /// <summary>
    /// This is the same swap as the downward version, along X: the block at PosX changes places
    /// with the one at PosX - MoveCount.
    /// </summary>
    private void ChangePos(Data_LeftMove moveData)
    {
        Data_Block currentBlock = null;
        Data_Block moveBlock = null;

        currentBlock = GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY];
        moveBlock = GamePlayDatas.BlockTile[moveData.PosX - moveData.MoveCount, moveData.PosY];
        GamePlayDatas.BlockTile[moveData.PosX - moveData.MoveCount, moveData.PosY] = currentBlock;
        GamePlayDatas.BlockTile[moveData.PosX - moveData.MoveCount, moveData.PosY].PosX = moveData.PosX - moveData.MoveCount;
        GamePlayDatas.BlockTile[moveData.PosX - moveData.MoveCount, moveData.PosY].BlockClass.PosX = moveData.PosX - moveData.MoveCount;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY] = moveBlock;
        GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY].PosX = moveData.PosX;
    }
    public void MoveBlock(Data_XYMove moveData)
    {
        HOTween.To(GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY].BlockGameObject.transform, 1,
           new TweenParms().Prop("localPosition", this.GetBlockPos(moveData.MoveX, moveData.MoveY)).Ease(EaseType.EaseInQuad));
    }
    /// <summary>
    /// Registers a "MoveBlock" entry so BlockTouchManager.IsTouch reports true until an entry of
    /// that name is removed. The duration grows with distance: MoveCount 1 takes 0.25 seconds and
    /// MoveCount 4 takes 0.4. On completion, MoveDown_Complete receives the caller's delegate and
    /// the target cell.
    /// </summary>
    public void MoveBlock(Data_DownMove moveData, TweenComplete tweenComplete_Method)
    {
        BlockTouchManager.AddTouch("MoveBlock");
        HOTween.To(GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY].BlockGameObject.transform, 0.2f + moveData.MoveCount * 0.05f,
           new TweenParms()
               .Prop("localPosition", this.GetBlockPos(moveData.PosX, moveData.PosY - moveData.MoveCount))
               .OnComplete(new TweenDelegate.TweenCallbackWParms(this.MoveDown_Complete), tweenComplete_Method, moveData.PosX, moveData.PosY - moveData.MoveCount)
               .Ease(EaseType.EaseInQuad));
    }
    public void MoveBlock(Data_LeftMove moveData, TweenComplete tweenComplete_Method)
    {
        BlockTouchManager.AddTouch("MoveBlock");
        HOTween.To(GamePlayDatas.BlockTile[moveData.PosX, moveData.PosY].BlockGameObject.transform, 0.2f + moveData.MoveCount * 0.05f,
           new TweenParms()
               .Prop("localPosition", this.GetBlockPos(moveData.PosX - moveData.MoveCount, moveData.PosY))
               .OnComplete(new TweenDelegate.TweenCallbackWParms(this.MoveLeft_Complete), tweenComplete_Method, moveData.PosX - moveData.MoveCount, moveData.PosY)
               .Ease(EaseType.EaseInQuad));
    }
    /// <summary>
    /// HOTween hands back the parameters in the order given to OnComplete: the delegate, then
    /// target X, then target Y.
    /// </summary>
    public void MoveDown_Complete(TweenEvent eventData)
    {
        TweenComplete tweenComplete = (TweenComplete)((object[])eventData.parms)[0];
        tweenComplete((int)((object[])eventData.parms)[1], (int)((object[])eventData.parms)[2]);
    }
    public void MoveLeft_Complete(TweenEvent eventData)
    {
        TweenComplete tweenComplete = (TweenComplete)((object[])eventData.parms)[0];
        tweenComplete((int)((object[])eventData.parms)[1], (int)((object[])eventData.parms)[2]);
    }
    /// <summary>
    /// Converts a grid cell to a local position scaled by the block size, with a depth of
    /// -(posX*10+posY)/1000; for (2,3) that is -0.023. Cells outside the tile width and height map
    /// to Vector3.zero.
    /// </summary>
    public Vector3 GetBlockPos(int posX, int posY)
    {
        if (posX < 0 || posX > mGameBalanceDatas.TileWidth - 1 || posY < 0 || posY > mGameBalanceDatas.TileHeight - 1)
            return Vector3.zero;
        else
            return new Vector3(posX * GamePlayDatas.BLOCK_SIZE_X, posY * GamePlayDatas.BLOCK_SIZE_Y, -(posX * 10 + posY) / 1000.0f);
    }
    #endregion
}
