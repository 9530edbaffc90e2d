using UnityEngine;

/// <summary>
/// One cell of the block board (GamePlayDatas.BlockTile). Block is its view on the spawned object.
/// </summary>
public class Data_Block
{
	public int PosX;
	public int PosY;

	public DefType.BlockColor BlockColor = DefType.BlockColor.NoBlock;
	public DefType.BlockType BlockType = DefType.BlockType.NoBlock;

	public Block BlockClass = null;
	public GameObject BlockGameObject = null;

	/// <summary>
	/// Hits an Ice, Ripped or Pollution block still takes before it changes, out of MaxHitCount.
	/// </summary>
	public int CurrentHitCount;
	public int MaxHitCount;

	/// <summary>
	/// Columns the block slides left in the current cascade step (BlockChecker.CheckAllHowDoMoveLeft).
	/// </summary>
	public int LeftMoveCount;

	public bool isMove = false;
	public bool isTouch = false;
}
