/*
 * Positions a hammer-item tutorial on orientation change. Both layouts put the arrow in the same
 * place; landscape moves the rabbit and speech bubble higher. Each change restarts a coroutine
 * that keeps the mask over the hammer button for about five seconds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class OrientationTutorial009_1: MonoBehaviour
{
	public GameObject arrow;
	public GameObject rabbit;
	public GameObject Speech;
	
	public GameObject Mask;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			StopCoroutine("StartPos");
			StartCoroutine("StartPos");
			arrow.transform.localPosition = new Vector3(-0.4358749f, 125.2228f, -1f);
			rabbit.transform.localPosition = new Vector3(17.95747f, -82.21835f, -1f);
			Speech.transform.localPosition = new Vector3(0f, 441.5159f, -1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			StopCoroutine("StartPos");
			StartCoroutine("StartPos");
			arrow.transform.localPosition = new Vector3(-0.4358749f, 125.2228f, -1f);
			rabbit.transform.localPosition = new Vector3(17.95747f, -167.3459f, -1f);
			Speech.transform.localPosition = new Vector3(0f, 357.9962f, -1f);
		}
	}
	
	/// <summary>
	/// Runs 100 times, 0.05 seconds apart. Each pass finds BT_Itm_hammer again, moves its collider
	/// centre to z -200, and copies its world x and y onto Mask. The world z written first depends
	/// on the parent, so local z is then forced to 0.5 as a second step.
	/// </summary>
	IEnumerator StartPos()
	{
		for(int i = 0; i < 100; i ++)
		{
			GameObject.Find("BT_Itm_hammer").GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -200f);
			Transform hammerTr = GameObject.Find("BT_Itm_hammer").transform;
			Mask.transform.position = new Vector3(hammerTr.transform.position.x, hammerTr.transform.position.y, 0.5f);
			Mask.transform.localPosition = new Vector3(Mask.transform.localPosition.x, Mask.transform.localPosition.y, 0.5f);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
