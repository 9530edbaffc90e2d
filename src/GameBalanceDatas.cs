using UnityEngine;

/// <summary>
/// Board size of the block game for the stage being played.
/// </summary>
public class GameBalanceDatas : MonoBehaviour
{
	/// <summary>
	/// Columns of the board: the view (GameViewer, columns 0 to 8) and the rocket's nine touch points.
	/// </summary>
	public int TileWidth = 9;

	/// <summary>
	/// Rows of the board: the cells of the stage's cube_map_image ('^'-separated) over TileWidth.
	/// One view high until a stage is found.
	/// </summary>
	public int TileHeight = 9;

	void Awake()
	{
		foreach (GAME lGameInfo in GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs)
		{
			if (lGameInfo.game_level.Equals(GamePlayDatas.GameStageNum.ToString()))
			{
				TileHeight = lGameInfo.cube_map_image.Split('^').Length / TileWidth;
				break;
			}
		}
	}
}
