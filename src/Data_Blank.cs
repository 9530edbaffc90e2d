using UnityEngine;

/// <summary>
/// An empty board cell that drop mode refills.
/// </summary>
public class Data_Blank
{
	public int PosX = 0;
	public int PosY = 0;
}
