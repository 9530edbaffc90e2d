using UnityEngine;

/// <summary>
/// A block at (PosX, PosY) that falls MoveCount cells.
/// </summary>
public class Data_DownMove
{
	public int PosX = 0;
	public int PosY = 0;
	public int MoveCount = 0;
}
