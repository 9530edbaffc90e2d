/*
 * On orientation change, sets the Stage_2 background collider centre back to z -1 after the -500
 * used by the earlier tutorial step. It then scales mGo to full size with an 8-pixel anchor offset
 * in portrait, or to 0.7 with a 37-pixel offset in landscape.
 */
using UnityEngine;

public class OrientationTutorial002_2 : MonoBehaviour
{
	public tk2dCameraAnchor mtk2dCameraAnchor;
	public GameObject mGo;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		GameObject.Find("Stage_2").GetComponent<PP_Stage_X>().Img_Background.GetComponent<BoxCollider>().center = new Vector3(0.4095764f, 3.538601f, -1f);

		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			mGo.transform.localScale = new Vector3(1f, 1f, 1f);
			mtk2dCameraAnchor.AnchorOffsetPixels = new Vector2(0f, 8f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			mGo.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			mtk2dCameraAnchor.AnchorOffsetPixels = new Vector2(0f, 37f);
		}
	}
}
