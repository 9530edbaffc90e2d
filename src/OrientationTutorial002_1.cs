/*
 * Re-lays a stage tutorial on orientation change. Each call first sends the chapter mover home and
 * pushes the Stage_2 background collider's centre to z -500, whatever the orientation. Portrait
 * then sets fixed positions for the mask, rabbit, arrow and speech. Landscape restarts a coroutine
 * that keeps the mask over Stage_2 and sets its own positions. The arrow rotation is set
 * separately for each layout.
 */
using UnityEngine;
using System.Collections;

public class OrientationTutorial002_1 : MonoBehaviour
{
	public GameObject MaskGO;
	public GameObject rabbit;
	public GameObject arrow;
	
	public GameObject Speech;
	
	public void BroadcastMessage_ChangeOrientation()
	{
		GameObject.Find("ChapterMover").GetComponent<PP_ChapterMover>().MoveHome();
		GameObject.Find("Stage_2").GetComponent<PP_Stage_X>().Img_Background.GetComponent<BoxCollider>().center = new Vector3(0.4095764f, 3.538601f, -500f);

		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			MaskGO.transform.localPosition = new Vector3(-65.1465f, -211.9128f, 0.5f);

			rabbit.transform.localPosition = new Vector3(127.5475f, -175.2777f, -5f);
			arrow.transform.localPosition = new Vector3(-2.29277f, 119.1411f, -2f);
			Speech.transform.localPosition = new Vector3(27.94922f, 326.6856f, -1f);

			// Rotates the arrow 315 degrees about z; landscape uses about 83.39 degrees, so each
			// layout aims it differently.
			arrow.transform.localEulerAngles = Vector3.forward * 315f;
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)	
		{
			StopCoroutine("SetPosCoroutine");
			StartCoroutine("SetPosCoroutine");

			rabbit.transform.localPosition = new Vector3(225.7497f,-27.38274f, -5f);
			arrow.transform.localPosition = new Vector3(-102.8612f, -89.09494f, -2f);
			Speech.transform.localPosition = new Vector3(27.94922f, 198.9121f, -1f);

			arrow.transform.localEulerAngles = Vector3.forward * 83.38932f;
		}
	}

	/// <summary>
	/// Runs for ten frames, placing MaskGO at Stage_2's world x and y and keeping MaskGO's z.
	/// </summary>
	IEnumerator SetPosCoroutine()
	{
		for(int i = 0; i < 10; i ++)
		{
			MaskGO.transform.position = new Vector3(GameObject.Find("Stage_2").transform.position.x, GameObject.Find("Stage_2").transform.position.y, MaskGO.transform.position.z);
			
			yield return null;
		}
	}
}
