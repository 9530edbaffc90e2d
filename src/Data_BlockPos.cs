using UnityEngine;

/// <summary>
/// A board cell, with the colour of the block on it where the caller needs it.
/// </summary>
public class Data_BlockPos
{
	public int PosX = 0;
	public int PosY = 0;
	public DefType.BlockColor BlockColor = DefType.BlockColor.NoBlock;
}
