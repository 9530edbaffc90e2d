/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class WorldMap_Slot_FriendInfo : MonoBehaviour
{
	//»ç¿ë¾ÈÇÔ
	void Start()
	{
	}
	
	void Update ()
	{
	}
}
