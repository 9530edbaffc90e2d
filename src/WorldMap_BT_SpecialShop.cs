/*
 * Button whose ClickButton opens the boost shop popup through its PopUp_BoostShop reference.
 */
using UnityEngine;

public class WorldMap_BT_SpecialShop : MonoBehaviour 
{
	public PopUp_BoostShop mPopUp_BoostShop;
	
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
	
	public void ClickButton()
	{
		mPopUp_BoostShop.ShowPopUp();
	}
}
