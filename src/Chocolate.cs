using UnityEngine;

/// <summary>
/// On the pooled chocolate tiles ("Chocolate", "Chocolate_2", "Chocolate_3"): the board cell the
/// tile covers, set by PP_GamePlay_ChocolateManager and read when the hammer hits the tile.
/// </summary>
public class Chocolate : MonoBehaviour
{
	public int PosX;
	public int PosY;
}
