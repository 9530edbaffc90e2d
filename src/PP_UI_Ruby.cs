/*
 * Writes the jewel count, comma-formatted by PP_Utils.AddComma, into whichever of the two labels
 * is assigned; either may be null.
 */
using UnityEngine;

using GameState = GameUtility.GameState;

public class PP_UI_Ruby : MonoBehaviour 
{
    public EasyFontTextMesh Label_RubyCount;
	public tk2dTextMesh Label_RubyCount_B;
        
    public void Managed_Start()
    {
        ResetCount();
    }

    public void ResetCount()
    {
		if( Label_RubyCount != null )
			Label_RubyCount.Text = PP_Utils.AddComma(PP_GamePlayDatas.GAMEINFOs.jewel);
		
		if( Label_RubyCount_B != null )
			Label_RubyCount_B.text = PP_Utils.AddComma(PP_GamePlayDatas.GAMEINFOs.jewel);
    }
}
