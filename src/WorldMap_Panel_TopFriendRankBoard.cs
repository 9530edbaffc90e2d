/*
 * SetFriendList stops any running RunSetFriendList by name before starting a new one, so repeated
 * calls leave at most one pending. That coroutine waits 0.1 seconds and then ends without changing
 * anything.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;


public class WorldMap_Panel_TopFriendRankBoard : MonoBehaviour 
{
	public GameObject Prefab_Slot_FriendInfo;
	public GameObject Prefab_Slot_UserInfo;
	
	public tk2dUIScrollableArea	Panel_Scroll;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void SetFriendList(int currentStage)
	{
		StopCoroutine("RunSetFriendList");
		StartCoroutine("RunSetFriendList", currentStage);
	}
	
	IEnumerator RunSetFriendList(int currentStage)
	{
		yield return new WaitForSeconds(0.1f);
	}
}
