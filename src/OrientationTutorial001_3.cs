/*
 * Rearranges a tutorial overlay on orientation change. Portrait shows the MaskGO_A mask and the
 * arrow. Landscape instead shows MaskGO, hides the arrow, and briefly tracks the landscape score
 * box with a coroutine. Arrow, speech and rabbit get the same local positions in both branches.
 */
using UnityEngine;
using System.Collections;

public class OrientationTutorial001_3 : MonoBehaviour {
	
	public GameObject Blocker_D;
	
	public GameObject MaskGO_A;
	public GameObject MaskGO;
	
	public GameObject arrow;
	public GameObject rabbit;
	public GameObject Speech;
	
	public void BroadcastMessage_ChangeOrientation ()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			MaskGO_A.SetActive(true);
			MaskGO.SetActive(false);
			
			arrow.SetActive(true);
			arrow.transform.localPosition = new Vector3(-42.90678f,-91.00275f, -5f);
			Speech.transform.localPosition = new Vector3(-110f, -140.1474f, -1f);
			rabbit.transform.localPosition = new Vector3(213.1793f, -300.8509f, -5f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
				|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			MaskGO_A.SetActive(false);
			MaskGO.SetActive(true);
			
			arrow.SetActive(false);

			// Stopping before starting keeps a single tracking coroutine alive when the
			// orientation flips several times in a row.
			StopCoroutine("SetPosCoroutine");
			StartCoroutine("SetPosCoroutine");
			arrow.transform.localPosition = new Vector3(-42.90678f,-91.00275f, -5f);
			Speech.transform.localPosition = new Vector3(-110f, -140.1474f, -1f);
			rabbit.transform.localPosition = new Vector3(213.1793f, -300.8509f, -5f);
		}
	}

	/// <summary>
	/// For ten frames, copies the x and y of the object named ScorelBox_Land onto MaskGO and keeps
	/// MaskGO's own z. This lets the mask follow that box while the landscape layout settles.
	/// </summary>
	IEnumerator SetPosCoroutine()
	{
		for(int i = 0; i < 10; i ++)
		{
			MaskGO.transform.position = new Vector3(GameObject.Find("ScorelBox_Land").transform.position.x, GameObject.Find("ScorelBox_Land").transform.position.y, MaskGO.transform.position.z);
			
			yield return null;
		}
	}
}
