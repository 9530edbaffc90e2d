using UnityEngine;

/// <summary>
/// Drop rate of one colour in drop mode: DropPer is its weight against the other entries.
/// </summary>
public class Data_DropBlock
{
	public DefType.BlockColor BlockColor = DefType.BlockColor.NoBlock;
	public int DropPer = 0;
}
