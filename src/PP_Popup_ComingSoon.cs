/*
 * Shows and hides a coming-soon popup on the world map. Either ShowPopup overload passes the
 * object's name to PP_ChapterMover.AddTouch, logs the show, plays the open sound, enables Switch
 * and tweens Main in from x = -900 to 0. ClosePopup reverses this at once, without a tween, and
 * then runs any callback stored by the last show.
 */
using UnityEngine;
using Holoville.HOTween;


public class PP_Popup_ComingSoon : MonoBehaviour {

	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate mPP_CallBackDelegate;

	public GameObject Main;
	public GameObject Switch;

	void Start () {}
	void Update () {}


	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		mPP_CallBackDelegate = _mPP_CallBackDelegate;

		PP_ChapterMover.AddTouch(gameObject.name);
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(
			DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_ComingSoon);

		PP_SoundManager.PlaySound_PopUpOpenClose();


		Main.transform.localPosition = new Vector3(-900.0f, 0, 0);
		Switch.SetActive (true);

		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().
		           Prop("localPosition", new Vector3(0, 0, 0)).
			       Ease(EaseType.EaseOutBack)
		           );
	}

	public void ShowPopup()
	{
		// Clears a callback left by an earlier show, so closing this popup runs nothing.
		mPP_CallBackDelegate = null;
		
		PP_ChapterMover.AddTouch(gameObject.name);
	
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(
			DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_ComingSoon);
	
		PP_SoundManager.PlaySound_PopUpOpenClose();

		Main.transform.localPosition = new Vector3(-900.0f, 0, 0);
		Switch.SetActive (true);

		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().
		           Prop("localPosition", new Vector3(0, 0, 0)).
		           Ease(EaseType.EaseOutBack)
		           );
	}

	public void ClosePopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(
			DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_ComingSoon);
		
		PP_SoundManager.PlaySound_ButtonClick();

		PP_SoundManager.PlaySound_PopUpOpenClose();
	
		// Parks Main off to the right at x = 900 immediately; no close tween is started.
		Main.transform.localPosition = new Vector3(900.0f, 0, 0);

		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		CloseTweenComplete ();
	}

	void CloseTweenComplete()
	{
		Switch.SetActive (false);

		// Null when the popup was opened with no callback.
		if (mPP_CallBackDelegate != null)
			mPP_CallBackDelegate();
	}
}
