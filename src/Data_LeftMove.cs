using UnityEngine;

/// <summary>
/// A block at (PosX, PosY) that slides MoveCount cells to the left.
/// </summary>
public class Data_LeftMove
{
	public int PosX = 0;
	public int PosY = 0;
	public int MoveCount = 0;
}
