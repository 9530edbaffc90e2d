/*
 * Moves and scales one tutorial speech bubble when the orientation changes: portrait puts it at
 * full size 180 units below centre, landscape shrinks it to 0.8 and raises it to 150 below.
 */
using UnityEngine;

public class OrientationTutorial001_2 : MonoBehaviour {

	public GameObject Speech;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Speech.transform.localPosition = new Vector3(0f, -180f, -1f);
			Speech.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Speech.transform.localPosition = new Vector3(0f, -150f, -1f);
			Speech.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}
	}
}
