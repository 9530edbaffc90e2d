/*
 * Popup whose one action calls MoveToStore_EllaFen on the Android manager object.
 */
using UnityEngine;
using Holoville.HOTween;

public class PopupRestrictedUpdate : PopupBase 
{
	public void Click_Update()
	{
		GameObject.Find("DorteRiaAndroidManager").GetComponent<DorteRiaAndroidManager>().MoveToStore_EllaFen();
	}
}
