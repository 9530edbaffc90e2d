using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data of the block game kept across scenes and updated during play: the downloaded game info,
/// the stage being played and the board.
/// </summary>
public static class GamePlayDatas
{
	/// <summary>
	/// Game info downloaded by Protocol_GameInfo (root OBTAREX).
	/// </summary>
	public static OBTAREX GAMEINFOs;

	/// <summary>
	/// Stage being played, the game_level of its GAME entry.
	/// </summary>
	public static int GameStageNum;

	/// <summary>
	/// Chapter of the last stage played. -1: none yet (set again with each game info reply);
	/// starting a stage turns -1 into 0.
	/// </summary>
	public static int LastPlayChapter = -1;

	public static string MyFBID = string.Empty;
	public static string Session_Key = string.Empty;

	/// <summary>
	/// Board cells, [x, y] with y growing upward. A cleared cell keeps its entry as NoBlock.
	/// </summary>
	public static Data_Block[,] BlockTile;

	/// <summary>
	/// Pollution cover layer over the board, same size as BlockTile.
	/// </summary>
	public static Data_Block[,] BlockTile_Pollution;

	/// <summary>
	/// Copy of the board that BlockMover writes into while it moves many blocks at once.
	/// </summary>
	public static Data_Block[,] BlockTileForMoving;

	public static DefType.TP_TouchType TouchType = DefType.TP_TouchType.Normal;

	/// <summary>
	/// Drop mode of the stage: empty cells are refilled with colours drawn by DropBlockList's rates.
	/// </summary>
	public static bool isDropMode;
	public static List<Data_DropBlock> DropBlockList;

	/// <summary>
	/// Size of one board cell in canvas units, the same step as a pudding.
	/// </summary>
	public static readonly int BLOCK_SIZE_X = 88;
	public static readonly int BLOCK_SIZE_Y = 88;
}
