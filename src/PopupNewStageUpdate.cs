/*
 * Announces new stages once. It opens only while the new-chapter flag is unset and shows
 * StaticSet.MaxLevel. Closing sets the flag.
 */
using UnityEngine;

public class PopupNewStageUpdate : PopupBase
{
	public tk2dTextMesh TextStageNum;
	
	
	public PopupNewStageUpdate()
	{
	}
	
	public override void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		if(CheckConditionAfterLoading())
		{
			// For example, a MaxLevel of 850 displays "850".
			TextStageNum.text = StaticSet.MaxLevel.ToString();
			base.ShowPopup(_mPP_CallBackDelegate);
		}
	}
	
	public override void ClosePopup ()
	{
		base.ClosePopup ();
		PP_PreferenceManager.SetNewChapterPopupFlag(true);
	}
	
	public static bool CheckConditionAfterLoading()
	{
		bool newChapterPopupFlag = PP_PreferenceManager.GetNewChapterPopupFlag();
		
		if(!newChapterPopupFlag)
			return true;
		
		return false;
	}
}
