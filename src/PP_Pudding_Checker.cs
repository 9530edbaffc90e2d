/*
 * Finds groups of touching puddings in the shared grid PP_GamePlayDatas.PuddingTile and plans
 * piece moves on it. Matching is a recursive flood fill over all eight neighbours:
 * CheckMatchPudding and CheckAroundMatchPudding call each other, and the mixed-colour search
 * starts that fill from any neighbouring normal pudding. The move planners return lists of
 * PP_Data_Move, each a source and destination cell, and every planned move goes toward lower y.
 * CheckNoMatchPudding runs both match searches and, when only a mixed-colour group exists,
 * recolours part of it through mPP_GamePuddingSetter.
 */
using System.Collections.Generic;
using UnityEngine;

public class PP_Pudding_Checker : MonoBehaviour
{
	/// <summary>
	/// Used only by CheckNoMatchPudding, to refresh a cell after its colour is changed.
	/// </summary>
	public PP_GamePuddingSetter mPP_GamePuddingSetter;
	/// <summary>
	/// Written by CheckMoveDiagonal, which resets it to false on each call and sets it true when a
	/// visited cell is still tweening.
	/// </summary>
	public bool IsTween;

	/// <summary>
	/// Returns the first same-colour group of three or more, scanning x outer and y inner. If no
	/// group is found, the list holds the partial result of the last cell scanned, so callers must
	/// test Count &gt;= 3 rather than emptiness.
	/// </summary>
	public List<PP_Data_Pudding> Check3MatchPudding()
	{
		List<PP_Data_Pudding> list = new List<PP_Data_Pudding>();
		bool flag = false;
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				int num2 = i;
				int num3 = j;
				// The list is reused for every cell, so it must be cleared before each new fill.
				list.Clear();
				flag = false;
				if (PP_GamePlayDatas.IsNormalPudding(num2, num3) && PP_GamePlayDatas.IsNormalColor(num2, num3))
				{
					// The start cell is not added here. It joins only when a same-colour
					// neighbour's fill reaches back to it, so a lone pudding gives an empty list.
					// Example: reds at (0,0), (1,0) and (2,0); from (0,0) the fill adds (1,0),
					// which then adds (0,0) and (2,0), giving Count 3.
					CheckAroundMatchPudding(ref list, num2, num3);
					if (list.Count >= 3)
					{
						flag = true;
					}
				}
				if (flag)
				{
					// Leaves the y loop; the outer check below then leaves the x loop with the
					// found group still in the list.
					break;
				}
			}
			if (flag)
			{
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Adds the cell at (posX, posY) when it is on the grid, is a normal pudding of the given
	/// colour and is not yet listed, then continues the fill from it.
	/// </summary>
	private void CheckMatchPudding(ref List<PP_Data_Pudding> puddingList, int posX, int posY, PP_DefType.PUDDING_COLOR puddingColor)
	{
		if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY) && PP_GamePlayDatas.IsNormalPudding(posX, posY) && PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor == puddingColor)
		{
			PP_Data_Pudding currentPuding = PP_GamePlayDatas.PuddingTile[posX, posY];
			// This duplicate check is what ends the recursion; without it two touching cells of
			// one colour would call each other without end.
			PP_Data_Pudding pP_Data_Pudding = puddingList.Find((PP_Data_Pudding p) => p == currentPuding);
			if (pP_Data_Pudding == null)
			{
				puddingList.Add(currentPuding);
				CheckAroundMatchPudding(ref puddingList, posX, posY);
			}
		}
	}

	/// <summary>
	/// Tries all eight neighbours, diagonals included, against the colour of (posX, posY), so
	/// callers must pass a cell that is on the grid.
	/// </summary>
	private void CheckAroundMatchPudding(ref List<PP_Data_Pudding> puddingList, int posX, int posY)
	{
		CheckMatchPudding(ref puddingList, posX + 1, posY + 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX + 1, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX + 1, posY - 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX - 1, posY + 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX - 1, posY, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX - 1, posY - 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX, posY + 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
		CheckMatchPudding(ref puddingList, posX, posY - 1, PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor);
	}

	/// <summary>
	/// Like Check3MatchPudding, but a group may mix colours at its first step from the start cell.
	/// The same rule about partial results applies when nothing reaches three.
	/// </summary>
	public List<PP_Data_Pudding> CheckDiffColor3MatchPudding()
	{
		List<PP_Data_Pudding> list = new List<PP_Data_Pudding>();
		bool flag = false;
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				int num2 = i;
				int num3 = j;
				list.Clear();
				flag = false;
				if (PP_GamePlayDatas.IsNormalPudding(num2, num3) && PP_GamePlayDatas.IsNormalColor(num2, num3))
				{
					PP_Data_Pudding item = PP_GamePlayDatas.PuddingTile[num2, num3];
					// The start cell is added first here, so it is always list[0], unlike in the
					// same-colour search.
					list.Add(item);
					CheckAroundDiffMatchPudding(ref list, num2, num3);
					if (list.Count >= 3)
					{
						flag = true;
					}
				}
				if (flag)
				{
					break;
				}
			}
			if (flag)
			{
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Accepts a normal pudding of any colour, then continues with the same-colour fill, using this
	/// neighbour's own colour.
	/// </summary>
	private void CheckDiffColorMatchPudding(ref List<PP_Data_Pudding> puddingList, int posX, int posY)
	{
		if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY) && PP_GamePlayDatas.IsNormalPudding(posX, posY))
		{
			PP_Data_Pudding currentPuding = PP_GamePlayDatas.PuddingTile[posX, posY];
			PP_Data_Pudding pP_Data_Pudding = puddingList.Find((PP_Data_Pudding p) => p == currentPuding);
			if (pP_Data_Pudding == null)
			{
				puddingList.Add(currentPuding);
				CheckAroundMatchPudding(ref puddingList, posX, posY);
			}
		}
	}

	/// <summary>
	/// Only the start cell's direct neighbours may differ in colour; everything past them must
	/// match the neighbour that led to it.
	/// </summary>
	private void CheckAroundDiffMatchPudding(ref List<PP_Data_Pudding> puddingList, int posX, int posY)
	{
		CheckDiffColorMatchPudding(ref puddingList, posX + 1, posY + 1);
		CheckDiffColorMatchPudding(ref puddingList, posX + 1, posY);
		CheckDiffColorMatchPudding(ref puddingList, posX + 1, posY - 1);
		CheckDiffColorMatchPudding(ref puddingList, posX - 1, posY + 1);
		CheckDiffColorMatchPudding(ref puddingList, posX - 1, posY);
		CheckDiffColorMatchPudding(ref puddingList, posX - 1, posY - 1);
		CheckDiffColorMatchPudding(ref puddingList, posX, posY + 1);
		CheckDiffColorMatchPudding(ref puddingList, posX, posY - 1);
	}

	/// <summary>
	/// Plans diagonal slides for BRING pieces. Returns null when no piece qualifies.
	/// </summary>
	public List<PP_Data_Move> CheckMoveIceCreamDown()
	{
		List<PP_Data_Move> list = null;
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				// A BRING piece slides diagonally down to the right only when the cell below is
				// one of the listed blocking types (CHEESE only at level 2) and both the cell
				// beside it and the cell diagonally below on that side are EMPTY_2. The left-hand
				// rule below skips a move whose source or destination is already planned, so one
				// BRING piece gets at most one move.
				if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.BRING && PP_GamePlayDatas.IsValidPuddingTilePos(i, j - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(i + 1, j - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(i + 1, j) && (PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.ICE || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB || (PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE && PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingLevel == 2) || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.INK || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.NINJA || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3 || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.GHOST) && PP_GamePlayDatas.PuddingTile[i + 1, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2 && PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
				{
					if (list == null)
					{
						list = new List<PP_Data_Move>();
					}
					PP_Data_Move pP_Data_Move = new PP_Data_Move();
					pP_Data_Move.srcPosX = i;
					pP_Data_Move.srcPosY = j;
					pP_Data_Move.dstPosX = i + 1;
					pP_Data_Move.dstPosY = j - 1;
					// The right-hand move is added without a duplicate check, so a move that is
					// already planned is always kept.
					list.Add(pP_Data_Move);
				}
				// This is the mirror of the right-hand rule, toward x - 1. Its move is dropped
				// when the same source or the same destination is already planned.
				if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.BRING && PP_GamePlayDatas.IsValidPuddingTilePos(i, j - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(i - 1, j - 1) && PP_GamePlayDatas.IsValidPuddingTilePos(i - 1, j) && (PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.ICE || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB || (PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE && PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingLevel == 2) || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.INK || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.NINJA || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3 || PP_GamePlayDatas.PuddingTile[i, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.GHOST) && PP_GamePlayDatas.PuddingTile[i - 1, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
				{
					if (list == null)
					{
						list = new List<PP_Data_Move>();
					}
					PP_Data_Move pP_Data_Move2 = new PP_Data_Move();
					pP_Data_Move2.srcPosX = i;
					pP_Data_Move2.srcPosY = j;
					pP_Data_Move2.dstPosX = i - 1;
					pP_Data_Move2.dstPosY = j - 1;
					if (!list.Exists((PP_Data_Move m) => (m.srcPosX == i && m.srcPosY == j) || (m.dstPosX == i - 1 && m.dstPosY == j - 1)))
					{
						list.Add(pP_Data_Move2);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Collects one straight-down move per cell, via CheckDownEmpty. Returns null when no cell can
	/// fall.
	/// </summary>
	public List<PP_Data_Move> CheckMoveDown()
	{
		List<PP_Data_Move> list = null;
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				PP_Data_Move pP_Data_Move = CheckDownEmpty(i, j);
				if (pP_Data_Move != null)
				{
					if (list == null)
					{
						list = new List<PP_Data_Move>();
					}
					list.Add(pP_Data_Move);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Walks down from the cell below while cells are EMPTY_2 and keeps the lowest one as the
	/// destination. Example: source at y=5, EMPTY_2 at y=4 and y=3, NORMAL at y=2 gives the move
	/// (x,5) to (x,3). For a piece at y=6 above that source, y=5 is not empty, so it gets no move
	/// on this pass.
	/// </summary>
	private PP_Data_Move CheckDownEmpty(int posX, int posY)
	{
		PP_Data_Move pP_Data_Move = null;
		for (int num = posY - 1; num >= 0; num--)
		{
			// Validity and AllowMove are tested on every step. If they fail, nothing is recorded
			// and the result stays null.
			if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY) && PP_GamePlayDatas.IsValidPuddingTilePos(posX, num) && PP_GamePlayDatas.PuddingTile[posX, posY].AllowMove)
			{
				if (PP_GamePlayDatas.PuddingTile[posX, num].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
				{
					if (pP_Data_Move == null)
					{
						pP_Data_Move = new PP_Data_Move();
					}
					pP_Data_Move.srcPosX = posX;
					pP_Data_Move.srcPosY = posY;
					pP_Data_Move.dstPosX = posX;
					pP_Data_Move.dstPosY = num;
				}
				else
				{
					break;
				}
			}
		}
		return pP_Data_Move;
	}

	/// <summary>
	/// Plans diagonal slides down into EMPTY_2 cells, trying the right side before the left. It
	/// returns null when nothing moves.
	/// </summary>
	public List<PP_Data_Move> CheckMoveDiagonal()
	{
		// Reset here so that the flag reflects only this scan.
		IsTween = false;
		List<PP_Data_Move> list = null;
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				// A tweening cell is never given a move; it only raises IsTween.
				if (!PP_GamePlayDatas.PuddingTile[i, j].isTween)
				{
					if (!PP_GamePlayDatas.PuddingTile[i, j].AllowMove)
					{
						continue;
					}
					// The side cell may be any of the listed types, EMPTY_2 included; only the
					// diagonal target itself must be EMPTY_2.
					if (PP_GamePlayDatas.IsValidPuddingTilePos(i + 1, j) && PP_GamePlayDatas.IsValidPuddingTilePos(i + 1, j - 1) && (PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.SNOW || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.NINJA || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.INK || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.GHOST || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3 || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB || PP_GamePlayDatas.PuddingTile[i + 1, j].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2) && PP_GamePlayDatas.PuddingTile[i + 1, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
					{
						if (list == null)
						{
							list = new List<PP_Data_Move>();
						}
						PP_Data_Move pP_Data_Move = new PP_Data_Move();
						pP_Data_Move.srcPosX = i;
						pP_Data_Move.srcPosY = j;
						pP_Data_Move.dstPosX = i + 1;
						pP_Data_Move.dstPosY = j - 1;
						bool flag = false;
						// The move is rejected if another planned move already uses the same
						// source or the same destination.
						foreach (PP_Data_Move item in list)
						{
							if (item.dstPosX == pP_Data_Move.dstPosX && item.dstPosY == pP_Data_Move.dstPosY)
							{
								flag = true;
							}
							if (item.srcPosX == pP_Data_Move.srcPosX && item.srcPosY == pP_Data_Move.srcPosY)
							{
								flag = true;
							}
						}
						if (!flag)
						{
							list.Add(pP_Data_Move);
							// The break leaves the y loop, so a column gets at most one diagonal
							// move per call. Its higher cells, and any tweening state among them,
							// are not visited.
							break;
						}
					}
					// The left-hand rule is reached only when the right-hand rule added nothing
					// for this cell.
					if (!PP_GamePlayDatas.IsValidPuddingTilePos(i - 1, j) || !PP_GamePlayDatas.IsValidPuddingTilePos(i - 1, j - 1))
					{
						continue;
					}
					// This negated list is the same set of side-cell types as in the right-hand
					// rule.
					if (PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.MOLD_1 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.MOLD_2 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.MOLD_3 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.ROTATOR && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.BACTERIA && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.TIME_BOMB && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.SNOW && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.CANDYDISH && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.BACTERIADISH && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.SPIDER_WEB && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.SPIDER && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.NINJA && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.INK && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.GHOST && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.BUTTERFLY && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.SNOWICE && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.CANNON_2 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.CANNON_3 && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.SNOW_BOMB && PP_GamePlayDatas.PuddingTile[i - 1, j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_2)
					{
						continue;
					}
					if (PP_GamePlayDatas.PuddingTile[i - 1, j - 1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
					{
						if (list == null)
						{
							list = new List<PP_Data_Move>();
						}
						PP_Data_Move pP_Data_Move2 = new PP_Data_Move();
						pP_Data_Move2.srcPosX = i;
						pP_Data_Move2.srcPosY = j;
						pP_Data_Move2.dstPosX = i - 1;
						pP_Data_Move2.dstPosY = j - 1;
						bool flag2 = false;
						foreach (PP_Data_Move item2 in list)
						{
							if (item2.dstPosX == pP_Data_Move2.dstPosX && item2.dstPosY == pP_Data_Move2.dstPosY)
							{
								flag2 = true;
							}
							if (item2.srcPosX == pP_Data_Move2.srcPosX && item2.srcPosY == pP_Data_Move2.srcPosY)
							{
								flag2 = true;
							}
						}
						if (!flag2)
						{
							list.Add(pP_Data_Move2);
							// Like the right-hand case, this ends the scan of the current column.
							break;
						}
					}
				}
				else
				{
					IsTween = true;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Plans new puddings to fill the empty cells of the top occupied row and the EMPTY_2 cells
	/// running down beneath it.
	/// </summary>
	public List<PP_Data_Move> CheckAddPudding()
	{
		List<PP_Data_Move> list = null;
		bool flag = false;
		int num = 0;
		// Finds the highest row that holds any cell whose type is not the enum's zero value; if
		// every row is zero, num stays 0.
		for (int num2 = PP_GamePlayDatas.PuddingTile.GetLength(1) - 1; num2 >= 0; num2--)
		{
			flag = true;
			for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
			{
				if (PP_GamePlayDatas.PuddingTile[i, num2].PuddingType != 0)
				{
					flag = false;
				}
			}
			if (flag)
			{
				continue;
			}
			num = num2;
			break;
		}
		for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(0); j++)
		{
			// Only columns whose cell in that top row is EMPTY_2 receive new pieces.
			if (PP_GamePlayDatas.PuddingTile[j, num].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_2)
			{
				continue;
			}
			// Fills each EMPTY_2 cell in turn going down and stops at the first cell that is not
			// empty. Example: with top row 8, EMPTY_2 at (2,8) and (2,7) and NORMAL at (2,6), it
			// adds (2,11) to (2,8), then (2,11) to (2,7).
			for (int num3 = num; num3 >= 0; num3--)
			{
				if (PP_GamePlayDatas.PuddingTile[j, num3].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
				{
					if (list == null)
					{
						// The list is created before the WARP_OUT test, so a column that stops at
						// once can still leave an empty, non-null list.
						list = new List<PP_Data_Move>();
					}
					// A WARP_OUT background cell is not filled and ends this column.
					if (PP_GamePlayDatas.ExternalTile[j, num3].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
					{
						break;
					}
					PP_Data_Move pP_Data_Move = new PP_Data_Move();
					pP_Data_Move.srcPosX = j;
					// Every planned new piece uses the fixed source row 11.
					pP_Data_Move.srcPosY = 11;
					pP_Data_Move.dstPosX = j;
					pP_Data_Move.dstPosY = num3;
					list.Add(pP_Data_Move);
					// A WARP_IN background cell is filled, and then this column stops.
					if (PP_GamePlayDatas.ExternalTile[j, num3].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_IN)
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns true only when neither search finds a group of three. When only a mixed-colour group
	/// exists, it recolours part of that group and returns false.
	/// </summary>
	public bool CheckNoMatchPudding()
	{
		bool result = false;
		List<PP_Data_Pudding> list = Check3MatchPudding();
		if (list.Count < 3)
		{
			list = CheckDiffColor3MatchPudding();
			if (list.Count < 3)
			{
				result = true;
			}
			else
			{
				// UnityEngine's integer Random.Range excludes its upper bound, so any list index
				// can be picked.
				int index = Random.Range(0, list.Count);
				PP_DefType.PUDDING_COLOR puddingColor = list[index].PuddingColor;
				int num = 0;
				// Only the first three entries are recoloured. The fill works depth first, so each
				// entry after the first touches an earlier one, and the three form a connected
				// chain of one colour.
				foreach (PP_Data_Pudding item in list)
				{
					num++;
					item.PuddingColor = puddingColor;
					// The colour is already changed in the data, and this call refreshes the cell
					// at the pudding's stored position.
					mPP_GamePuddingSetter.SetColorType(item.PosX, item.PosY, true);
					if (num == 3)
					{
						break;
					}
				}
			}
		}
		return result;
	}
}
