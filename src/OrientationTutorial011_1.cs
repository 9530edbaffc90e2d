/*
 * Sets a tutorial speech bubble for the new orientation: full size 260 units below centre in
 * portrait, or scaled to 0.75 on every axis and 230 below in landscape.
 */
using UnityEngine;

public class OrientationTutorial011_1: MonoBehaviour
{
	public GameObject Speech;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Speech.transform.localPosition = new Vector3(0f, -260f, -1f);
			Speech.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Speech.transform.localPosition = new Vector3(0f, -230f, -1f);
			Speech.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
	}
}
