using UnityEngine;

/// <summary>
/// End-of-stage popup; only toggles its background.
/// </summary>
public class GamePlay_PopUp_GameResult : MonoBehaviour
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
	
	public void ShowPopup ()
	{
		Img_Background.SetActive (true) ;
	}
	
	public void ClosePopup ()
	{
		Img_Background.SetActive (false) ;
	}
}
