/*
 * Opens the settings popup through the assigned loader after playing the click sound and logging
 * the press; SetVisible shows or hides its image.
 */
using UnityEngine;

public class BT_Setting : MonoBehaviour
{
	public GameObject Img;
	
	public PP_Popup_Setting_Loader mPP_Popup_Setting_Loader;
	
	public void SetVisible(bool isView)
	{
		Img.SetActive(isView);
	}
	
	public void ClickButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();
			
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, null, DorteRiaAnalytics.EventButton_Setting );//이벤트 처리[Normal]

		mPP_Popup_Setting_Loader.ShowPopup();
	}
}
