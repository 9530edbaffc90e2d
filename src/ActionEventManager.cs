using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the registered callbacks once every action on the board has ended: no destroy is in
/// progress and no piece is still tweening. Checked each frame, so a callback registered in the
/// middle of a turn runs as soon as the board comes to rest, even while the turn itself waits for
/// it (the cannon volley in CannonManager.AddTurn). A callback stays registered until it removes
/// itself.
/// </summary>
public class ActionEventManager : MonoBehaviour
{
	public delegate void AllEndActionDelegate();

	public PP_Pudding_Mover mPP_Pudding_Mover;

	private List<AllEndActionDelegate> mAllEndActionEventList = new List<AllEndActionDelegate>();

	public void Add_AllEndActionEvent(AllEndActionDelegate allEndAction)
	{
		mAllEndActionEventList.Add(allEndAction);
	}

	public void Remove_AllEndActionEvent(AllEndActionDelegate allEndAction)
	{
		mAllEndActionEventList.Remove(allEndAction);
	}

	private void Update()
	{
		if (mAllEndActionEventList.Count == 0)
		{
			return;
		}

		if (IsAllActionEnd() == false)
		{
			return;
		}

		// A copy, because the callbacks remove themselves while the list is walked.
		AllEndActionDelegate[] allEndActions = mAllEndActionEventList.ToArray();
		for (int i = 0; i < allEndActions.Length; i++)
		{
			allEndActions[i]();
		}
	}

	/// <summary>
	/// False while the destroyer holds its move ID (a destroy, with its blasts and rules, is
	/// running) or while any tile is still moving to its place.
	/// </summary>
	private bool IsAllActionEnd()
	{
		if (mPP_Pudding_Mover.IsMove() == false)
		{
			return false;
		}

		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.PuddingTile[i, j].isTween)
				{
					return false;
				}
			}
		}

		return true;
	}
}
