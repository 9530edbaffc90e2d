/*
 * Holds slot prefabs and a tk2d scroll area for a friend rank board, and restarts a short delayed
 * coroutine each time a stage number is passed in.
 */
using System.Collections;
using UnityEngine;

public class PP_WorldMap_Panel_TopFriendRankBoard : MonoBehaviour
{
	public GameObject Prefab_Slot_FriendInfo;

	public GameObject Prefab_Slot_UserInfo;

	public tk2dUIScrollableArea Panel_Scroll;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetFriendList(int currentStage)
	{
		// Stopping by name first keeps at most one RunSetFriendList running. The string
		// StopCoroutine only matches coroutines started by name, as on the next line.
		StopCoroutine("RunSetFriendList");
		StartCoroutine("RunSetFriendList", currentStage);
	}

	private IEnumerator RunSetFriendList(int currentStage)
	{
		yield return new WaitForSeconds(0.1f);
	}
}
