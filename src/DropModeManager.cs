using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Drop mode of the block game. When the stage turns it on, the empty cells left in the view after
/// a cascade are refilled with basic blocks whose colours are drawn by the stage's drop rates
/// (GamePlayDatas.DropBlockList).
/// </summary>
public class DropModeManager : MonoBehaviour
{
	public GameViewer mGameViewer;
	public BlockMover mBlockMover;

	private bool isDropMode = false;

	public void SetDropMode(bool _isDropMode)
	{
		isDropMode = _isDropMode;
	}

	/// <summary>
	/// Empty cells in the view, column by column from the bottom. Null, not an empty list, when
	/// drop mode is off or nothing is empty, so callers test for null.
	/// </summary>
	public List<Data_Blank> CheckNoBlockArea()
	{
		if (!isDropMode)
			return null;

		List<Data_Blank> returnValue = new List<Data_Blank>();
		for (int x = mGameViewer.StartPosX; x <= mGameViewer.EndPosX; x++)
		{
			for (int y = mGameViewer.StartPosY; y <= mGameViewer.EndPosY; y++)
			{
				if (GamePlayDatas.BlockTile[x, y].BlockColor == DefType.BlockColor.NoBlock)
				{
					Data_Blank data = new Data_Blank();
					data.PosX = x;
					data.PosY = y;
					returnValue.Add(data);
				}
			}
		}
		if (returnValue.Count < 1)
			return null;
		return returnValue;
	}

	/// <summary>
	/// Spawns a basic block of a drawn colour in each listed cell and sets the cell's data as
	/// the board setter does for a colour block (touchable, movable, no hits to take).
	/// </summary>
	public void InsertRandomBlockFromDatas(List<Data_Blank> blankAreaDatas)
	{
		foreach (Data_Blank data in blankAreaDatas)
		{
			DefType.BlockColor blockColor = GetRandomBlockColor();
			// No drop rates to draw from: the cells stay empty.
			if (blockColor == DefType.BlockColor.NoBlock)
				return;

			Data_Block block = GamePlayDatas.BlockTile[data.PosX, data.PosY];
			block.PosX = data.PosX;
			block.PosY = data.PosY;
			block.BlockColor = blockColor;
			block.BlockType = DefType.BlockType.Basic;
			block.isTouch = true;
			block.isMove = true;
			block.CurrentHitCount = 0;
			block.MaxHitCount = 0;
			block.LeftMoveCount = 0;

			GameObject obj = PoolManager.Pools["PoolManager"].Spawn("Block").gameObject;
			obj.transform.parent = mGameViewer.BlockCanvas_Transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = mBlockMover.GetBlockPos(data.PosX, data.PosY);

			block.BlockGameObject = obj;
			block.BlockClass = obj.GetComponent<Block>();
			block.BlockClass.SetPosAndType(data.PosX, data.PosY, blockColor, DefType.BlockType.Basic);
		}
	}

	/// <summary>
	/// Draws a colour with DropPer as its weight: with rates 60 and 40 the first colour comes 60
	/// times in 100. NoBlock when there is no rate above zero.
	/// </summary>
	private DefType.BlockColor GetRandomBlockColor()
	{
		if (GamePlayDatas.DropBlockList == null)
			return DefType.BlockColor.NoBlock;

		int totalPer = 0;
		foreach (Data_DropBlock data in GamePlayDatas.DropBlockList)
			totalPer += data.DropPer;
		if (totalPer <= 0)
			return DefType.BlockColor.NoBlock;

		int rand = Random.Range(0, totalPer);
		foreach (Data_DropBlock data in GamePlayDatas.DropBlockList)
		{
			if (rand < data.DropPer)
				return data.BlockColor;
			rand -= data.DropPer;
		}
		return DefType.BlockColor.NoBlock;
	}
}
