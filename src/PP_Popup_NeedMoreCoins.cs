/*
 * Runs the "need more coins" popup. ShowPopup activates Switch and slides Main in from the left,
 * and ClosePopup hides it at once. Click_GotoStore slides Main out to the right and then opens the
 * coin popup. Show and close each log an analytics event, but the store path does not.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PP_Popup_NeedMoreCoins : MonoBehaviour {

    public GameObject Main;
    public GameObject Switch;
    public PopUp_Coin mPopUp_Coin;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowPopup()
    {
        // Main starts at x = -900 so the tween to 0 brings it in from the left.
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreCoins);
    }

    public void ClosePopup()
    {
        Main.transform.localPosition = new Vector3(900, 0, 0);
        // Closing skips the tween. Main is parked at +900 and Switch is turned off immediately.
        CloseTweenComplete();

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreCoins);
    }

    void CloseTweenComplete()
    {
        Switch.SetActive(false);
    }

    public void Click_GotoStore()
    {
        Main.transform.localPosition = new Vector3(0, 0, 0);
        // Switch stays active until this slide ends, and then the OnComplete callback hides it and
        // opens mPopUp_Coin.
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(900, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(Click_GotoStoreTweenComplete));
    }

    void Click_GotoStoreTweenComplete()
    {
        Switch.SetActive(false);
        mPopUp_Coin.ShowPopUp();
    }
}
