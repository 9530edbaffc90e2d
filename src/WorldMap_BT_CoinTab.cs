/*
 * Button whose ClickButton opens the coin popup through its PopUp_Coin reference.
 */
using UnityEngine;

public class WorldMap_BT_CoinTab : MonoBehaviour 
{
	public PopUp_Coin mPopUp_Coin;
	
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
	
	public void ClickButton()
	{
		mPopUp_Coin.ShowPopUp();
	}
}
