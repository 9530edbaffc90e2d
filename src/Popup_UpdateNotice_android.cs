/*
 * Update notice popup that slides in from x=-900 the same way the settings popup does. It offers a
 * store link, and every close saves UtcNow plus one day, as a tick string, through
 * SetUpdatePopUpTimer.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Popup_UpdateNotice_android : MonoBehaviour
{
	public GameObject Main;
	public GameObject Switch;
	
	public void ShowPopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_UpdateNotice);
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
	}
	
	/// <summary>
	/// Opens the store first and then closes through ClosePopup, so the one-day timer is saved on
	/// this path too.
	/// </summary>
	public void Click_Update()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_UpdateNotice, DorteRiaAnalytics.EventButton_OK);
		
		GameObject.Find("DorteRiaAndroidManager").GetComponent<DorteRiaAndroidManager>().MoveToStore_EllaFen();
		
		ClosePopup();
	}
	
	public void ClosePopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_Loader, DorteRiaAnalytics.EventPopUp_UpdateNotice);
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(900, 0, 0);
		CloseTweenComplete();
	}
	
	void CloseTweenComplete()
	{
		// Ticks are 100-nanosecond units, so one day adds 864,000,000,000 to the current UTC tick
		// count before it is turned into a decimal string.
		PP_PreferenceManager.SetUpdatePopUpTimer(System.DateTime.UtcNow.AddDays(1).Ticks.ToString());
		Switch.SetActive(false);
	}
}
