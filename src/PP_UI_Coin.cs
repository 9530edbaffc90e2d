/*
 * Shows the coin total from PP_GamePlayDatas with a comma every three digits.
 */
using UnityEngine;

using GameState = GameUtility.GameState;

public class PP_UI_Coin : MonoBehaviour 
{
    public EasyFontTextMesh Label_CoinCount;

    public void Start()
    {

    }

    public void Managed_Start()
    {
        ResetCount();
    }

    public void ResetCount()
    {
        // 습득코인의 입력 포멧을 천단위 , 표시로 변경.

		string strCoin = PP_GamePlayDatas.GAMEINFOs.coin;
		char[] arrCoin = strCoin.ToCharArray();
		int counter = 0;
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		// Walks right to left, inserting a comma before each third digit: "1234567" becomes
		// "1,234,567". An empty string gives an empty label.
		for(int i = arrCoin.Length - 1; i >= 0; --i)
		{
			if(counter > 0 && counter % 3 == 0)
				result.Insert(0, ',');
			result.Insert(0, arrCoin[i]);
			++counter;
		}
		
		Label_CoinCount.Text = result.ToString();
    }
}
