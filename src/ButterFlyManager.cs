using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Butterflies sit on puddings: a BUTTERFLY tile is a coloured pudding that can neither move nor be
/// touched. Each turn every butterfly flies to a neighbouring NORMAL pudding; a beaten butterfly
/// flies off and leaves its pudding behind as BUTTERFLY_DESTROY, which the destroyer turns back
/// into NORMAL. Coordinates index PP_GamePlayDatas.PuddingTile as [x, y].
/// </summary>
public class ButterFlyManager : MonoBehaviour
{
	public PP_GamePuddingSetter mPP_GamePuddingSetter;

	/// <summary>
	/// How long a beaten butterfly's fly-off plays before it is hidden. The magic wand keeps the
	/// tile for the same 0.6 seconds before clearing it.
	/// </summary>
	private float flyAwayTime = 0.6f;

	/// <summary>
	/// Coroutine run once per turn by PP_Pudding_Mover. Yields 0.3 seconds only when a butterfly
	/// moved, which covers the 0.2 second flight.
	/// </summary>
	public IEnumerator MoveButterFly()
	{
		bool isMove = false;

		// Marks from the last turn are cleared; a butterfly that lands later in this scan is
		// marked so it does not fly twice.
		for (int posX = 0; posX < PP_GamePlayDatas.PuddingTile.GetLength(0); ++posX)
		{
			for (int posY = 0; posY < PP_GamePlayDatas.PuddingTile.GetLength(1); ++posY)
			{
				PP_GamePlayDatas.PuddingTile[posX, posY].IsButterFlyMove = false;
			}
		}

		for (int posX = 0; posX < PP_GamePlayDatas.PuddingTile.GetLength(0); ++posX)
		{
			for (int posY = 0; posY < PP_GamePlayDatas.PuddingTile.GetLength(1); ++posY)
			{
				if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY &&
				    PP_GamePlayDatas.PuddingTile[posX, posY].IsButterFlyMove == false)
				{
					if (CheckAround(posX, posY))
					{
						isMove = true;
					}
				}
			}
		}

		if (isMove)
		{
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Tries the four neighbours, starting from a random one, and flies to the first NORMAL pudding
	/// no other butterfly has just landed on. Returns false when none qualifies.
	/// </summary>
	private bool CheckAround(int posX, int posY)
	{
		int[] dirX = { -1, 1, 0, 0 };
		int[] dirY = { 0, 0, 1, -1 };
		int firstDir = UnityEngine.Random.Range(0, 4);

		for (int i = 0; i < 4; i++)
		{
			int dir = (firstDir + i) % 4;
			int dstX = posX + dirX[dir];
			int dstY = posY + dirY[dir];

			if (PP_GamePlayDatas.IsValidPuddingTilePos(dstX, dstY) &&
			    PP_GamePlayDatas.PuddingTile[dstX, dstY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL &&
			    PP_GamePlayDatas.PuddingTile[dstX, dstY].IsButterFlyMove == false)
			{
				MoveTween(posX, posY, dstX, dstY);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The tile data changes at once, so the rest of the scan sees the new places; the butterfly
	/// itself flies over in 0.2 seconds and changes puddings in TweenComplete.
	/// </summary>
	private void MoveTween(int srcX, int srcY, int dstX, int dstY)
	{
		PP_Pudding srcPudding = PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass;
		PP_Pudding dstPudding = PP_GamePlayDatas.PuddingTile[dstX, dstY].PuddingClass;

		PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
		PP_GamePlayDatas.PuddingTile[dstX, dstY].PuddingType = PP_DefType.PUDDING_TYPE.BUTTERFLY;
		PP_GamePlayDatas.PuddingTile[dstX, dstY].IsButterFlyMove = true;

		mPP_GamePuddingSetter.SetPuddingAllowMove(srcX, srcY);
		mPP_GamePuddingSetter.SetPuddingAllowTouch(srcX, srcY);
		mPP_GamePuddingSetter.SetPuddingAllowMove(dstX, dstY);
		mPP_GamePuddingSetter.SetPuddingAllowTouch(dstX, dstY);

		srcPudding.ButterFly_Idle.SetActive(false);
		srcPudding.ButterFly_Move.SetActive(true);

		// The flight is the distance between the two cells; z stays so the butterfly keeps its
		// depth over the puddings.
		Vector3 startPos = srcPudding.ButterFly.transform.localPosition;
		Vector3 offset = PP_Utils.GetPos(dstX, dstY) - PP_Utils.GetPos(srcX, srcY);
		offset.z = 0.0f;

		HOTween.To(srcPudding.ButterFly.transform, 0.2f, new TweenParms()
			.Prop("localPosition", startPos + offset)
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(TweenComplete, srcPudding, dstPudding, startPos));
	}

	/// <summary>
	/// OnComplete callback; parms holds the source pudding, the destination pudding and the
	/// butterfly's start position, in that order, as passed by MoveTween.
	/// </summary>
	public void TweenComplete(TweenEvent data)
	{
		PP_Pudding srcPudding = (PP_Pudding)data.parms[0];
		PP_Pudding dstPudding = (PP_Pudding)data.parms[1];

		srcPudding.ButterFly.transform.localPosition = (Vector3)data.parms[2];
		srcPudding.ButterFly.SetActive(false);
		srcPudding.ButterFly_Idle.SetActive(false);
		srcPudding.ButterFly_Move.SetActive(false);

		dstPudding.ButterFly.SetActive(true);
		dstPudding.ButterFly_Idle.SetActive(true);
		dstPudding.ButterFly_Move.SetActive(false);
	}

	/// <summary>
	/// The butterfly at this tile is beaten: it flies off and the pudding under it stays as
	/// BUTTERFLY_DESTROY, which the caller turns into NORMAL or clears.
	/// </summary>
	public void DefeatButterFly(int posX, int posY)
	{
		PP_GamePlayDatas.ButterFlyCount--;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.BUTTERFLY_DESTROY;

		StartCoroutine(FlyAway_Coroutine(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass));
	}

	/// <summary>
	/// Before the final parade every butterfly flies off, so the parade can use all puddings.
	/// </summary>
	public void ByeButterFlyForLastParade()
	{
		for (int posX = 0; posX < PP_GamePlayDatas.PuddingTile.GetLength(0); ++posX)
		{
			for (int posY = 0; posY < PP_GamePlayDatas.PuddingTile.GetLength(1); ++posY)
			{
				if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
				{
					PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
					mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
					mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

					StartCoroutine(FlyAway_Coroutine(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass));
				}
			}
		}

		PP_GamePlayDatas.ButterFlyCount = 0;
	}

	/// <summary>
	/// Holds the pudding itself rather than its tile, so the butterfly is hidden even if the tile
	/// has been cleared meanwhile.
	/// </summary>
	private IEnumerator FlyAway_Coroutine(PP_Pudding pudding)
	{
		pudding.ButterFly_Idle.SetActive(false);
		pudding.ButterFly_Move.SetActive(true);

		yield return new WaitForSeconds(flyAwayTime);

		pudding.ButterFly.SetActive(false);
		pudding.ButterFly_Idle.SetActive(false);
		pudding.ButterFly_Move.SetActive(false);
	}
}
