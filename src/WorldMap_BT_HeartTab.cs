/*
 * Button whose ClickButton opens the heart popup through its PopUp_Heart reference.
 */
using UnityEngine;

public class WorldMap_BT_HeartTab : MonoBehaviour 
{
	public PopUp_Heart mPopUp_Heart;
	
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
	
	public void ClickButton()
	{
		mPopUp_Heart.ShowPopUp();
	}
}
