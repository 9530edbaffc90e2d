using UnityEngine;

/// <summary>
/// Charge meter of the champagne (rocket) item. Destroyed blocks add points; at the stage's
/// rocketpoint the item is ready to shoot and the meter holds until the shot is used.
/// </summary>
public class ChampaginPointChecker : MonoBehaviour
{
	public GamePlay_BT_Item_Champagin_Excute mGamePlay_BT_Item_Champagin_Excute;
	public UI_Rocket mUI_Rocket;

	/// <summary>
	/// Set when the meter is full; the item clears it when the shot is fired (UI_Rocket.Click_OK)
	/// or the meter is Reset.
	/// </summary>
	[HideInInspector]
	public bool isReadyChampagin = false;

	private int readyPoint;
	private int currentPoint;

	void Start()
	{
		// Read once in Start, like the star points in GameScoreManager.
		readyPoint = int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].rocketpoint);
	}

	public void Reset()
	{
		currentPoint = 0;
		isReadyChampagin = false;
	}

	/// <summary>
	/// Adds one point per destroyed block. Reaching readyPoint starts a new charge from zero and
	/// makes the item ready; points are not counted while it is ready.
	/// </summary>
	public void AddChampaginPoint(int point)
	{
		if (isReadyChampagin)
			return;

		currentPoint += point;
		if (currentPoint >= readyPoint)
		{
			currentPoint = 0;
			isReadyChampagin = true;

			if (mGamePlay_BT_Item_Champagin_Excute != null)
				mGamePlay_BT_Item_Champagin_Excute.ReadyShoot();
			if (mUI_Rocket != null)
				mUI_Rocket.ReadyShoot();
		}
		else
		{
			// The bottle shows the charge in percent: 30 of 120 points gives 25.
			if (mGamePlay_BT_Item_Champagin_Excute != null)
				mGamePlay_BT_Item_Champagin_Excute.SetPercent(currentPoint * 100 / readyPoint);
		}
	}
}
