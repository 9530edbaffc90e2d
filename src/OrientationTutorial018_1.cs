/*
 * Positions a swap-item tutorial on orientation change, with the same layout values as the wand
 * tutorial except a landscape speech z of -2. Each change restarts a coroutine that keeps the mask
 * over the swap button. ClickButton advances the tutorial through TutorialChecker.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class OrientationTutorial018_1: MonoBehaviour
{
	public GameObject arrow;
	public GameObject rabbit;
	public GameObject Speech;
	
	public GameObject Mask;
	
	/// <summary>
	/// Looks up the TutorialChecker object by name on every click and asks it to show the first or
	/// next tutorial step.
	/// </summary>
	public void ClickButton()
	{
		GameObject.Find ("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
	}
	
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			StopCoroutine("StartPos");
			StartCoroutine("StartPos");
			arrow.transform.localPosition = new Vector3(-99.13383f, 92.32346f, -1f);
			rabbit.transform.localPosition = new Vector3(0f, -5.961761f, -1f);
			Speech.transform.localPosition = new Vector3(0f, 432.5223f, -1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			StopCoroutine("StartPos");
			StartCoroutine("StartPos");
			arrow.transform.localPosition = new Vector3(-99.13383f, 92.32346f, -1f);
			rabbit.transform.localPosition = new Vector3(0f, -99.48322f, -1f);
			Speech.transform.localPosition = new Vector3(0f, 328.5366f, -2f);
		}
	}
	
	/// <summary>
	/// For about five seconds (100 passes, 0.05 seconds apart), moves BT_Itm_swap's collider centre
	/// to z -200, puts Mask at the swap button's world x and y, and then resets Mask's local z to
	/// 0.5.
	/// </summary>
	IEnumerator StartPos()
	{
		for(int i = 0; i < 100; i ++)
		{
			GameObject.Find("BT_Itm_swap").GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -200f);
			Transform hammerTr = GameObject.Find("BT_Itm_swap").transform;
			Mask.transform.position = new Vector3(hammerTr.transform.position.x, hammerTr.transform.position.y, 0.5f);
			Mask.transform.localPosition = new Vector3(Mask.transform.localPosition.x, Mask.transform.localPosition.y, 0.5f);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
