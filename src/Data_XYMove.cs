using UnityEngine;

/// <summary>
/// A block moved from (PosX, PosY) to (MoveX, MoveY), with its colour.
/// </summary>
public class Data_XYMove
{
	public int PosX = 0;
	public int PosY = 0;
	public int MoveX = 0;
	public int MoveY = 0;
	public DefType.BlockColor BlockColor = DefType.BlockColor.NoBlock;
}
