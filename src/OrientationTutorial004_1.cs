/*
 * Resizes mGo and shifts a camera anchor on orientation change. A coroutine reapplies the scale:
 * full size in portrait, 0.7 in landscape.
 */
using UnityEngine;
using System.Collections;

public class OrientationTutorial004_1 : MonoBehaviour
{
	public tk2dCameraAnchor mtk2dCameraAnchor;
	
	public GameObject mGo;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			// Both coroutines are stopped first, so the previous orientation's loop cannot keep
			// overwriting the new scale.
			StopCoroutine("StartPosA");
			StopCoroutine("StartPosB");
			StartCoroutine("StartPosA");
			mtk2dCameraAnchor.AnchorOffsetPixels = new Vector2(0f, 8f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			StopCoroutine("StartPosA");
			StopCoroutine("StartPosB");
			StartCoroutine("StartPosB");
			mGo.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			mtk2dCameraAnchor.AnchorOffsetPixels = new Vector2(0f, 37f);
		}
	}
	
	/// <summary>
	/// Sets the scale 100 times, 0.05 seconds apart, so the scale holds for about five seconds even
	/// if something else changes it. StartPosB does the same at 0.7.
	/// </summary>
	IEnumerator StartPosA()
	{
		for(int i = 0; i < 100; i ++)
		{
			mGo.transform.localScale = new Vector3(1f, 1f, 1f);
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	IEnumerator StartPosB()
	{
		for(int i = 0; i < 100; i ++)
		{
			mGo.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
