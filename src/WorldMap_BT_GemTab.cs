/*
 * Button whose ClickButton opens the ruby popup through its PopUp_Ruby reference.
 */
using UnityEngine;

public class WorldMap_BT_GemTab : MonoBehaviour 
{
	public PopUp_Ruby mPopUp_Ruby;
	
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
	
	public void ClickButton()
	{
		mPopUp_Ruby.ShowPopUp();
	}
}
