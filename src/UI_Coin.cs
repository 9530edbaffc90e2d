/*
 * Puts the shared coin amount on its label at Start and again on each ResetCount.
 */
using UnityEngine;

public class UI_Coin : MonoBehaviour 
{
	public EasyFontTextMesh Label_CoinCount;
	
	public void Start()
	{
		ResetCount();
	}
		
	public void ResetCount()
	{
		Label_CoinCount.Text = GamePlayDatas.GAMEINFOs.coin;
	}
}
