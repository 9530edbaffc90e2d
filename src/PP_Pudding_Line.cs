/*
 * Swaps the sprite on an assigned tk2d sliced sprite to show a pudding line in a chosen color, or
 * in a rainbow look.
 */
using UnityEngine;

public class PP_Pudding_Line : MonoBehaviour {
	public tk2dSlicedSprite mtk2dSlicedSprite;

	public PP_Pudding_Line () {}

	/// <summary>
	/// Maps each listed color to a sprite name; a color not covered here leaves the current sprite
	/// unchanged.
	/// </summary>
	public void SetLineColor(PP_DefType.PUDDING_COLOR puddingColor){
		if(puddingColor == PP_DefType.PUDDING_COLOR.BLUE){
			mtk2dSlicedSprite.SetSprite("BlueLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.GREEN){
			mtk2dSlicedSprite.SetSprite("GreenLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.ORANGE){
			mtk2dSlicedSprite.SetSprite("OrangeLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.PURPLE){
			mtk2dSlicedSprite.SetSprite("PurpleLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.RED){
			mtk2dSlicedSprite.SetSprite("RedLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.YELLOW){
			mtk2dSlicedSprite.SetSprite("YellowLine");
		}else if(puddingColor == PP_DefType.PUDDING_COLOR.BLACK){
			mtk2dSlicedSprite.SetSprite("BlackLine");
		}
	}

	/// <summary>
	/// Rainbow is not a PUDDING_COLOR value, so it gets its own method.
	/// </summary>
	public void SetLineColorRainbow(){
		mtk2dSlicedSprite.SetSprite("RainbowLine");
	}
	
	
}
