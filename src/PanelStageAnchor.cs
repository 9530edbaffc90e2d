/*
 * Rescales the stage panel on orientation change: scale 1 in portrait, and an aspect-based factor
 * in landscape.
 */
using UnityEngine;

public class PanelStageAnchor : MonoBehaviour
{
	public void BroadcastMessage_ChangeOrientation()
	{
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			base.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (OrientationManager.currentOrientation == ScreenOrientation.Landscape || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			float num = 1.5f;
			// Example: width 960 and height 640 give 1.5 × 640·640 / (960·960) ≈ 0.67.
			num = num / (OrientationManager.ScreenWidth * 960f) * (640f * OrientationManager.ScreenHeight);
			base.transform.localScale = new Vector3(num, num, 1f);
		}
	}
}
