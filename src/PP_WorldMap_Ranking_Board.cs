using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// World-map friend ranking: the player and the friends of the game info, ranked by total stars,
/// one friend slot each in a scroll list. Facebook players only; guests have no board.
/// </summary>
public class PP_WorldMap_Ranking_Board : MonoBehaviour
{
	public GameObject Prefab_Friend_slot;

	public tk2dUIScrollableArea Panel_Scroll;

	/// <summary>
	/// Rebuilds the list; stopping by name first means a second call cancels a build in progress.
	/// </summary>
	public void AdjusetList()
	{
		if (SyncManager.CurrentGameState != SyncManager.DefCurrentGameState.Facebook)
			return;

		// The board's object is switched on for Facebook players by Slot_ConnectFacebook, which
		// runs before this in the map start.
		if (!gameObject.activeInHierarchy)
			return;

		StopCoroutine("AdjusetList_Coroutine");
		StartCoroutine("AdjusetList_Coroutine");
	}

	private IEnumerator AdjusetList_Coroutine()
	{
		Transform content = Panel_Scroll.ContentLayoutContainer.transform;
		// Destroy is deferred to the end of the frame, so the child count holds during the loop.
		for (int i = 0; i < content.childCount; i++)
		{
			Destroy(content.GetChild(i).gameObject);
		}
		Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

		List<PP_RANK> rankList = GetRankList();
		for (int i = 0; i < rankList.Count; i++)
		{
			// One slot per frame spreads the Instantiate cost, as the stage friend list does.
			yield return null;

			rankList[i].rank = (i + 1).ToString();

			GameObject slot = Instantiate(Prefab_Friend_slot) as GameObject;
			tk2dUILayout layout = slot.GetComponent<tk2dUILayout>();
			Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layout, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);
			slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, slot.transform.localPosition.y, -1);
			slot.transform.localScale = new Vector3(1, 1, 1);
			slot.GetComponent<WorldMap_Friend_slot>().SetDatas(rankList[i], i + 1);
		}

		Panel_Scroll.ContentLength = Panel_Scroll.MeasureContentLength();
	}

	/// <summary>
	/// The player first, then each friend once, sorted by star_point, highest first; equal counts
	/// keep that order. The slot shows best_score, so it carries the star count here.
	/// </summary>
	private static List<PP_RANK> GetRankList()
	{
		List<PP_RANK> rankList = new List<PP_RANK>();

		PP_RANK myRank = new PP_RANK();
		myRank.uid = PP_GamePlayDatas.MyFBID;
		myRank.star_point = PP_GamePlayDatas.GAMEINFOs.star_point;
		myRank.best_score = myRank.star_point;
		rankList.Add(myRank);

		if (PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO != null && PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs != null)
		{
			foreach (PP_FRIENDS friend in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs)
			{
				if (rankList.Exists(r => r.uid == friend.uid))
					continue;

				PP_RANK friendRank = new PP_RANK();
				friendRank.uid = friend.uid;
				friendRank.star_point = friend.star_point;
				friendRank.best_score = friend.star_point;
				rankList.Add(friendRank);
			}
		}

		// Convert.ToInt32 gives 0 for a missing count. OrderByDescending is stable, so the player
		// stays ahead of friends with the same stars.
		return rankList.OrderByDescending(r => Convert.ToInt32(r.star_point)).ToList();
	}

	/// <summary>
	/// Full size in portrait and 0.8 in landscape, like the map's other friend UI, then the scroll
	/// range is measured again for the new layout.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}

		if (gameObject.activeInHierarchy)
		{
			Panel_Scroll.ContentLength = Panel_Scroll.MeasureContentLength();
		}
	}
}
