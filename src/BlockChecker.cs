/*
 * Answers questions about the shared block grid GamePlayDatas.BlockTile, indexed [x, y], where
 * moving down means a lower y. Most scans stay inside the inclusive window StartPosX..EndPosX by
 * StartPosY..EndPosY that mGameViewer supplies. CheckPoint finds a connected group of one colour
 * through four mutually recursive direction helpers, and Check2UpMatchBlock uses it to ask whether
 * any group of two or more exists. CheckAllHowDoMoveDown and CheckAllHowDoMoveLeft scan the window
 * column by column, left to right and bottom to top, and report how far each block falls or
 * slides. The left pass writes each result into the tile's LeftMoveCount, and later tiles read
 * those values, so the scan order shapes the result.
 */
using System.Collections.Generic;
using DefType;
using UnityEngine;

public class BlockChecker : MonoBehaviour
{
    /// <summary>
    /// Used by CheckOverBlock to clear the pollution layer of each cell it scans above the window.
    /// </summary>
    public BlockDestroyer mBlockDestroyer;
    /// <summary>
    /// Supplies the inclusive window bounds that the scans below iterate over and that the group
    /// search and move counts are clipped to.
    /// </summary>
    public GameViewer mGameViewer;

    public BlockChecker()
    {
    }

    /// <summary>
    /// Gathers the TP_Material blocks in one row across the window's columns. A caller gets null
    /// rather than an empty list when there are none, so it must check for null.
    /// </summary>
    public List<Data_Block> CheckGetMaterial()
    {
        List<Data_Block> returnValue = new List<Data_Block>();
        for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
        {
            // Row 0 is the array's first row, not StartPosY, so this looks at the grid's bottom
            // row even if the window starts higher.
            if (GamePlayDatas.BlockTile[i, 0].BlockColor == BlockColor.TP_Material)
                returnValue.Add(GamePlayDatas.BlockTile[i, 0]);
        }
        if (returnValue.Count >= 1)
            return returnValue;
        return null;
    }

    /// <summary>
    /// Scans the checkUp_posY rows just above the window, EndPosY + 1 through EndPosY +
    /// checkUp_posY, in every window column. For example EndPosY 7 and checkUp_posY 2 scan rows 8
    /// and 9. Those rows must exist in both BlockTile and BlockTile_Pollution, because they are
    /// indexed directly.
    /// </summary>
    public List<Data_Block> CheckOverBlock(int checkUp_posY)
    {
        List<Data_Block> returnValue = new List<Data_Block>();
        // A count below 1 returns before any pollution is destroyed.
        if (checkUp_posY < 1)
            return null;
        for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
        {
            // Rows start one past EndPosY, so tiles inside the window are never collected here.
            for (int j = mGameViewer.EndPosY + 1; j <= mGameViewer.EndPosY + checkUp_posY; j++)
            {
                // Anything other than empty space or an Obstacle counts as a block sitting above
                // the window.
                if (GamePlayDatas.BlockTile[i, j].BlockColor != BlockColor.NoBlock &&
                    GamePlayDatas.BlockTile[i, j].BlockColor != BlockColor.Obstacle)
                    returnValue.Add(GamePlayDatas.BlockTile[i, j]);
                // Runs for every scanned cell, whether or not a block was collected, so pollution
                // is cleared even when the method ends up returning null.
                mBlockDestroyer.DestroyPollution(GamePlayDatas.BlockTile_Pollution[i, j]);
            }
        }
        // Returns null instead of an empty list when nothing was found.
        if (returnValue.Count < 1)
            return null;
        return returnValue;
    }

    public bool IsBombBlock(int posX, int posY)
    {
        bool returnValue = false;
        if (GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.Bomb)
            returnValue = true;
        return returnValue;
    }

    /// <summary>
    /// Flood fill from one tile. The start tile is added, then each direction helper recursively
    /// adds four-way neighbours of the same colour, sharing returnValue as both result and visited
    /// set. For example a red tile at (2, 3) with a red tile at (2, 4) and no other red neighbours
    /// yields both tiles, while a lone red tile yields null.
    /// </summary>
    public List<Data_Block> CheckPoint(int posX, int posY)
    {
        List<Data_Block> returnValue = new List<Data_Block>();
        BlockColor tmpColor = GamePlayDatas.BlockTile[posX, posY].BlockColor;
        BlockType tmpType = GamePlayDatas.BlockTile[posX, posY].BlockType;
        // Tiles that cannot start a group, either by colour or by Ripped or Pollution type, end
        // the search at once with null.
        if (tmpColor == BlockColor.NoBlock || tmpColor == BlockColor.IceBlock || tmpColor == BlockColor.Stone ||
            tmpColor == BlockColor.TP_Material || tmpColor == BlockColor.ButterImageCube || tmpColor == BlockColor.Bomb ||
            tmpColor == BlockColor.Obstacle || tmpType == BlockType.Ripped || tmpType == BlockType.Pollution)
            return null;
        returnValue.Add(GamePlayDatas.BlockTile[posX, posY]);
        CheckUp(posX, posY, returnValue);
        CheckDown(posX, posY, returnValue);
        CheckLeft(posX, posY, returnValue);
        CheckRight(posX, posY, returnValue);
        // A single tile is not a group, so only two or more connected tiles are returned.
        if (returnValue.Count > 1)
            return returnValue;
        return null;
    }

    /// <summary>
    /// Reports whether any window tile belongs to a connected group of two or more, stopping at the
    /// first one found. Each CheckPoint call rebuilds its group from scratch.
    /// </summary>
    public bool Check2UpMatchBlock()
    {
        bool returnValue = false;
        for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
        {
            for (int j = mGameViewer.StartPosY; j <= mGameViewer.EndPosY; j++)
            {
                if (CheckPoint(i, j) != null)
                {
                    returnValue = true;
                    // This break only leaves the inner loop; the flag test below leaves the outer
                    // one.
                    break;
                }
            }
            if (returnValue)
                break;
        }
        return returnValue;
    }

    /// <summary>
    /// Looks only at the tile directly below (posX, posY). The result is either null or a list
    /// holding that one position, when that position passes IsValidPuddingTilePos and holds an
    /// IceBlock.
    /// </summary>
    public List<Data_BlockPos> CheckHammeringIceBlock(int posX, int posY)
    {
        List<Data_BlockPos> returnValue = null;
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) &&
            GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.IceBlock)
        {
            if (returnValue == null)
                returnValue = new List<Data_BlockPos>();
            Data_BlockPos data = new Data_BlockPos();
            data.PosX = posX;
            data.PosY = posY - 1;
            returnValue.Add(data);
        }
        return returnValue;
    }

    /// <summary>
    /// One of four mirror-image helpers that walk the group. It steps one tile up, stays inside
    /// both the window and the array, and needs the same colour as the tile it came from and a type
    /// other than Ripped or Pollution. Because colour is compared with the previous tile, every
    /// tile reached shares the start tile's colour.
    /// </summary>
    private void CheckUp(int posX, int posY, List<Data_Block> returnList)
    {
        int checkPosX = posX;
        int checkPosY = posY + 1;
        if (checkPosY <= mGameViewer.EndPosY && checkPosY < GamePlayDatas.BlockTile.GetLength(1) &&
            GamePlayDatas.BlockTile[posX, posY].BlockColor == GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockColor &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Ripped &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Pollution)
        {
            // The list doubles as the visited set. Without this lookup two adjacent tiles would
            // keep adding each other and the recursion would not end. The lookup is linear, so a
            // group of n tiles costs on the order of n squared comparisons, and recursion can go n
            // calls deep.
            Data_Block finded = returnList.Find((Data_Block data) =>
                data == GamePlayDatas.BlockTile[checkPosX, checkPosY]);
            if (finded == null)
            {
                returnList.Add(GamePlayDatas.BlockTile[checkPosX, checkPosY]);
                CheckUp(checkPosX, checkPosY, returnList);
                CheckDown(checkPosX, checkPosY, returnList);
                CheckLeft(checkPosX, checkPosY, returnList);
                CheckRight(checkPosX, checkPosY, returnList);
            }
        }
    }

    /// <summary>
    /// Mirror of CheckUp stepping to y - 1, bounded below by StartPosY and by 0.
    /// </summary>
    private void CheckDown(int posX, int posY, List<Data_Block> returnList)
    {
        int checkPosX = posX;
        int checkPosY = posY - 1;
        if (checkPosY >= mGameViewer.StartPosY && checkPosY >= 0 &&
            GamePlayDatas.BlockTile[posX, posY].BlockColor == GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockColor &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Ripped &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Pollution)
        {
            Data_Block finded = returnList.Find((Data_Block data) =>
                data == GamePlayDatas.BlockTile[checkPosX, checkPosY]);
            if (finded == null)
            {
                returnList.Add(GamePlayDatas.BlockTile[checkPosX, checkPosY]);
                CheckUp(checkPosX, checkPosY, returnList);
                CheckDown(checkPosX, checkPosY, returnList);
                CheckLeft(checkPosX, checkPosY, returnList);
                CheckRight(checkPosX, checkPosY, returnList);
            }
        }
    }

    /// <summary>
    /// Mirror of CheckUp stepping to x - 1, bounded by StartPosX and by 0.
    /// </summary>
    private void CheckLeft(int posX, int posY, List<Data_Block> returnList)
    {
        int checkPosX = posX - 1;
        int checkPosY = posY;
        if (checkPosX >= mGameViewer.StartPosX && checkPosX >= 0 &&
            GamePlayDatas.BlockTile[posX, posY].BlockColor == GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockColor &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Ripped &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Pollution)
        {
            Data_Block finded = returnList.Find((Data_Block data) =>
                data == GamePlayDatas.BlockTile[checkPosX, checkPosY]);
            if (finded == null)
            {
                returnList.Add(GamePlayDatas.BlockTile[checkPosX, checkPosY]);
                CheckUp(checkPosX, checkPosY, returnList);
                CheckDown(checkPosX, checkPosY, returnList);
                CheckLeft(checkPosX, checkPosY, returnList);
                CheckRight(checkPosX, checkPosY, returnList);
            }
        }
    }

    /// <summary>
    /// Mirror of CheckUp stepping to x + 1, bounded by EndPosX and by the array's first dimension.
    /// </summary>
    private void CheckRight(int posX, int posY, List<Data_Block> returnList)
    {
        int checkPosX = posX + 1;
        int checkPosY = posY;
        if (checkPosX <= mGameViewer.EndPosX && checkPosX < GamePlayDatas.BlockTile.GetLength(0) &&
            GamePlayDatas.BlockTile[posX, posY].BlockColor == GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockColor &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Ripped &&
            GamePlayDatas.BlockTile[checkPosX, checkPosY].BlockType != BlockType.Pollution)
        {
            Data_Block finded = returnList.Find((Data_Block data) =>
                data == GamePlayDatas.BlockTile[checkPosX, checkPosY]);
            if (finded == null)
            {
                returnList.Add(GamePlayDatas.BlockTile[checkPosX, checkPosY]);
                CheckUp(checkPosX, checkPosY, returnList);
                CheckDown(checkPosX, checkPosY, returnList);
                CheckLeft(checkPosX, checkPosY, returnList);
                CheckRight(checkPosX, checkPosY, returnList);
            }
        }
    }

    /// <summary>
    /// Produces one Data_DownMove for each window tile with a positive fall distance. Tiles come in
    /// column order from left to right and, within a column, from bottom to top. Tiles are only
    /// read here; nothing is written back.
    /// </summary>
    public List<Data_DownMove> CheckAllHowDoMoveDown()
    {
        List<Data_DownMove> returnValue = new List<Data_DownMove>();
        for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
        {
            for (int j = mGameViewer.StartPosY; j <= mGameViewer.EndPosY; j++)
            {
                int moveDown = CheckHowDoMoveDown(i, j);
                if (moveDown > 0)
                {
                    Data_DownMove item = new Data_DownMove();
                    item.PosX = i;
                    item.PosY = j;
                    item.MoveCount = moveDown;
                    returnValue.Add(item);
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Produces one Data_LeftMove for each window tile with a positive slide distance. Columns run
    /// left to right and rows bottom to top. CheckHowDoMoveLeft reads LeftMoveCount from columns to
    /// the left and from the tile directly below, and this order refreshes both earlier in the same
    /// pass.
    /// </summary>
    public List<Data_LeftMove> CheckAllHowDoMoveLeft()
    {
        List<Data_LeftMove> returnValue = new List<Data_LeftMove>();
        for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
        {
            for (int j = mGameViewer.StartPosY; j <= mGameViewer.EndPosY; j++)
            {
                GamePlayDatas.BlockTile[i, j].LeftMoveCount = 0;
                int moveLeft = CheckHowDoMoveLeft(i, j);
                // Stored even when 0, so a tile that no longer slides carries no old count into
                // the lookups made for tiles after it.
                GamePlayDatas.BlockTile[i, j].LeftMoveCount = moveLeft;
                if (moveLeft > 0)
                {
                    Data_LeftMove item = new Data_LeftMove();
                    item.PosX = i;
                    item.PosY = j;
                    item.MoveCount = moveLeft;
                    returnValue.Add(item);
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Counts the empty tiles beneath the block within the window, stopping at the first Obstacle,
    /// ButterImageCube or IceBlock. Other blocks in between do not stop the count. For example with
    /// StartPosY 0 and posY 4, an empty tile at y 3, a red one at y 2, an empty one at y 1 and an
    /// IceBlock at y 0 give 2.
    /// </summary>
    private int CheckHowDoMoveDown(int posX, int posY)
    {
        int returnValue = 0;
        // settingDepth is the number of window rows beneath posY, so the lookups never go below
        // StartPosY.
        int settingDepth = posY - mGameViewer.StartPosY;
        // Fixed tiles and empty space do not move, so they report 0.
        if (GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.NoBlock ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.IceBlock ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.ButterImageCube ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.Obstacle)
        {
            returnValue = 0;
            return returnValue;
        }
        for (int i = 1; i <= settingDepth; i++)
        {
            if (GamePlayDatas.BlockTile[posX, posY - i].BlockColor == BlockColor.NoBlock)
                returnValue++;
            // A fixed tile is never empty, so the tile that stops the count is not counted.
            if (GamePlayDatas.BlockTile[posX, posY - i].BlockColor == BlockColor.Obstacle ||
                GamePlayDatas.BlockTile[posX, posY - i].BlockColor == BlockColor.ButterImageCube ||
                GamePlayDatas.BlockTile[posX, posY - i].BlockColor == BlockColor.IceBlock)
                break;
        }
        return returnValue;
    }

    /// <summary>
    /// Computes how far a block slides left. A scan along its own row gives a first count. A chain
    /// of later checks on the tiles below and to the left then caps, resets or replaces it, and
    /// each later step overrides the earlier ones. Below, "listed colour" means Blue, Green, Red,
    /// Yellow, Pink, Sky, Bomb, TP_Material, Pollution or Stone. "Fixed" means Obstacle,
    /// ButterImageCube or IceBlock.
    /// </summary>
    private int CheckHowDoMoveLeft(int posX, int posY)
    {
        int returnValue = 0;
        // settingDepth is the number of window columns to the left of posX.
        int settingDepth = posX - mGameViewer.StartPosX;
        // Fixed tiles and empty space never slide.
        if (GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.NoBlock ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.IceBlock ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.ButterImageCube ||
            GamePlayDatas.BlockTile[posX, posY].BlockColor == BlockColor.Obstacle)
        {
            returnValue = 0;
            return returnValue;
        }
        for (int i = 1; i <= settingDepth; i++)
        {
            // Each empty tile in the row adds one before the stop tests run, so an empty column
            // that causes a stop is still counted. The first test stops at the edge of a fixed
            // ledge, where the tile below the previous column is fixed and the one below this
            // column is empty.
            if (GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.NoBlock)
                returnValue++;
            // for Left Cascade
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - i + 1, posY - 1) && posY - 1 >= mGameViewer.StartPosY &&
                GamePlayDatas.BlockTile[posX - i, posY - 1].BlockColor == BlockColor.NoBlock &&
                (GamePlayDatas.BlockTile[posX - i + 1, posY - 1].BlockColor == BlockColor.Obstacle ||
                    GamePlayDatas.BlockTile[posX - i + 1, posY - 1].BlockColor == BlockColor.ButterImageCube ||
                    GamePlayDatas.BlockTile[posX - i + 1, posY - 1].BlockColor == BlockColor.IceBlock))
                break;
            // Stops when the tile below this column is fixed and the tile below the next column
            // further left holds a listed colour.
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - i - 1, posY - 1) && posY - 1 >= mGameViewer.StartPosY &&
                (GamePlayDatas.BlockTile[posX - i, posY - 1].BlockColor == BlockColor.Obstacle ||
                    GamePlayDatas.BlockTile[posX - i, posY - 1].BlockColor == BlockColor.ButterImageCube ||
                    GamePlayDatas.BlockTile[posX - i, posY - 1].BlockColor == BlockColor.IceBlock) &&
                (GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - i - 1, posY - 1].BlockColor == BlockColor.Stone))
                break;
            // Stops at a listed-colour tile whose tile above also holds a listed colour with
            // LeftMoveCount 0. That count comes from an earlier column in the same
            // CheckAllHowDoMoveLeft pass. The tile at posY + 1 is indexed directly, so the row
            // above must exist in the array.
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - i, posY) &&
                (GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Stone) &&
                (GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - i, posY + 1].BlockColor == BlockColor.Stone) &&
                GamePlayDatas.BlockTile[posX - i, posY + 1].LeftMoveCount == 0)
                break;
            // Stops at any listed-colour tile that is not itself sliding in this pass.
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - i, posY) &&
                (GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Stone) &&
                GamePlayDatas.BlockTile[posX - i, posY].LeftMoveCount == 0)
                break;
            // A fixed tile in the row ends the scan.
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - i, posY) &&
                (GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.Obstacle ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.ButterImageCube ||
                    GamePlayDatas.BlockTile[posX - i, posY].BlockColor == BlockColor.IceBlock))
                break;
        }
        // for Left Cascade
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) && posY - 1 >= mGameViewer.StartPosY &&
            GamePlayDatas.BlockTile[posX, posY - 1].LeftMoveCount < returnValue)
        {
            // When the tile directly below holds a listed colour and slides less, the count drops
            // to that tile's LeftMoveCount. A block therefore slides no further than the one under
            // it. For example a scan count of 3 over a block with LeftMoveCount 1 becomes 1.
            if (GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.BlueBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.GreenBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.RedBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.YellowBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.PinkBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.SkyBlock ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Bomb ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.TP_Material ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Pollution ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Stone)
                returnValue = GamePlayDatas.BlockTile[posX, posY - 1].LeftMoveCount;
        }
        // A block sitting on a fixed tile whose left neighbour holds a listed colour is reset to
        // 0. The next check may raise it to 1 again.
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, posY - 1) && posY - 1 >= mGameViewer.StartPosY)
        {
            if (GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Obstacle ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.ButterImageCube ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.IceBlock)
            {
                if (GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Stone)
                    returnValue = 0;
            }
        }
        // Still on a fixed tile: if the tile below-left is empty, or holds a listed colour that is
        // itself sliding, the count becomes exactly 1. Together with the check above, the tile
        // below-left decides the outcome. Empty or sliding gives 1, a listed colour that is not
        // sliding gives 0, and a fixed tile keeps the earlier value.
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, posY - 1) && posY - 1 >= mGameViewer.StartPosY)
        {
            if (GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Obstacle ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.ButterImageCube ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.IceBlock)
            {
                if (GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.NoBlock)
                {
                    returnValue = 1;
                }
                if (GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.BlueBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.GreenBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.RedBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.YellowBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.PinkBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.SkyBlock ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Bomb ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.TP_Material ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Pollution ||
                    GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.Stone)
                {
                    if (GamePlayDatas.BlockTile[posX - 1, posY - 1].LeftMoveCount > 0)
                    {
                        returnValue = 1;
                    }
                }
            }
        }
        // Walks up the column to the left from row posY while its tiles have isMove set, capping
        // the count at the smallest LeftMoveCount seen. The first tile without isMove ends the
        // walk, and positions failing IsValidPuddingTilePos are skipped.
        for (int i = posY; i <= mGameViewer.EndPosY; i++)
        {
            if (PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, i))
            {
                if (GamePlayDatas.BlockTile[posX - 1, i].isMove)
                {
                    if (GamePlayDatas.BlockTile[posX - 1, i].LeftMoveCount < returnValue)
                        returnValue = GamePlayDatas.BlockTile[posX - 1, i].LeftMoveCount;
                }
                else
                {
                    break;
                }
            }
        }
        // Runs left from posX along the row below while it holds ButterImageCube tiles, and stops
        // at the first other tile there. At the first such cube whose upper-left tile is empty,
        // the earlier result is discarded, and each such cube adds one. For example, with posX 5,
        // cubes below columns 5 and 4, empty tiles at (4, posY) and (3, posY) and a non-cube below
        // column 3, the result is 2.
        bool isFirstFinded = false;
        for (int i = posX; i >= mGameViewer.StartPosX; i--)
        {
            if (PP_GamePlayDatas.IsValidPuddingTilePos(i, posY - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(i - 1, posY) && posY - 1 >= mGameViewer.StartPosY)
            {
                if (GamePlayDatas.BlockTile[i, posY - 1].BlockColor == BlockColor.ButterImageCube)
                {
                    if (GamePlayDatas.BlockTile[i - 1, posY].BlockColor == BlockColor.NoBlock)
                    {
                        if (!isFirstFinded)
                        {
                            isFirstFinded = true;
                            returnValue = 0;
                        }
                        returnValue = returnValue + 1;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // A block that is not on a cube, with a cube below-left, does not slide.
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, posY - 1) && posY - 1 >= mGameViewer.StartPosY)
        {
            if (GamePlayDatas.BlockTile[posX, posY - 1].BlockColor != BlockColor.ButterImageCube &&
                GamePlayDatas.BlockTile[posX - 1, posY - 1].BlockColor == BlockColor.ButterImageCube)
                returnValue = 0;
        }
        // As the final step, a block on a fixed tile with a fixed tile directly to its left does
        // not slide, overriding every earlier result.
        if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(posX - 1, posY) && posY - 1 >= mGameViewer.StartPosY)
        {
            if (GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.Obstacle ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.ButterImageCube ||
                GamePlayDatas.BlockTile[posX, posY - 1].BlockColor == BlockColor.IceBlock)
            {
                if (GamePlayDatas.BlockTile[posX - 1, posY].BlockColor == BlockColor.Obstacle ||
                    GamePlayDatas.BlockTile[posX - 1, posY].BlockColor == BlockColor.ButterImageCube ||
                    GamePlayDatas.BlockTile[posX - 1, posY].BlockColor == BlockColor.IceBlock)
                    returnValue = 0;
            }
        }
        return returnValue;
    }
}
