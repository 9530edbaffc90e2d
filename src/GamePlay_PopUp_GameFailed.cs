using UnityEngine;

/// <summary>
/// Out-of-moves popup; declining leads to the level failed popup.
/// </summary>
public class GamePlay_PopUp_GameFailed : MonoBehaviour
{
	public GameObject Img_Background ;
	public GamePlay_PopUp_LevelFailed mGamePlay_PopUp_LevelFailed ;
	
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
	
	public void ClosePopUp ()
	{
		Img_Background.SetActive (false) ;
	}
	
	public void Click_NoThanks ()
	{
		// Closes itself before opening the next popup.
		ClosePopUp () ;
		mGamePlay_PopUp_LevelFailed.ShowPopup () ;
	}
}
