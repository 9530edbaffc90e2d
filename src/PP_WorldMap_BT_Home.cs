/*
 * Shows or hides its own GameObject on request. When clicked, it plays a click sound, asks the
 * chapter mover to move home and logs a home-button click to analytics.
 */
using UnityEngine;

public class PP_WorldMap_BT_Home : MonoBehaviour
{
	public PP_ChapterMover mPP_ChapterMover;

	public void ShowButton()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public void HideButton()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void Click_Button()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		this.mPP_ChapterMover.MoveHome();
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, null, DorteRiaAnalytics.EventButton_Home);
	}
}
