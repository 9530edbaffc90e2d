using UnityEngine;

/// <summary>
/// Ranking board of the old world map, held by WorldMap_btn_scroll (unused there).
/// </summary>
public class WorldMap_Ranking_Board : MonoBehaviour
{
}
