/*
 * Shows and hides a pause pop-up by toggling its background object; continuing also removes the
 * touch entry named after this class, and exiting loads the WorldMap scene.
 */
using UnityEngine;

public class GamePlay_PopUp_GamePause : MonoBehaviour
{
	public GameObject Img_Background ;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void ShowPopUp ()
	{
		Img_Background.SetActive (true) ;
	}
	
	public void ClickContinue ()
	{
		PP_PuddingTouchManager.RemoveTouch ("GamePlay_PopUp_GamePause") ;
		
		Img_Background.SetActive (false) ;
	}
	
	public void ClickExit ()
	{
		Img_Background.SetActive (false) ;
		
		// Finds the scene manager by object name on each call, so an object named PP_SceneManager
		// must exist in the scene.
		GameObject.Find ("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene ("WorldMap") ;
	}
}
