/*
 * Shows the new-stage popup on the world map, with the same slide-in, touch registration and share
 * checkbox as the booster popup. The callback overload skips the popup entirely when
 * StaticSet.MaxStage is below the current zone and calls the callback at once. Closing optionally
 * posts a share feed, then requests a TBOX open, choosing a box only when the previous scene was
 * Loader or GamePlay, and finally runs the stored callback.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

public class Popup_NewStageUnlock : MonoBehaviour
{
    public delegate void PP_CallBackDelegate();

    public PP_CallBackDelegate mPP_CallBackDelegate;

    public GameObject Switch;
    public GameObject Main;

    public GameObject Check_1;
    public tk2dTextMesh btn_OKText;

    /// <summary>
    /// True only when Click_Continue closed the popup; CloseTweenComplete needs it before posting
    /// the share feed.
    /// </summary>
    private bool isFacebookAPI = false;

    public void Click_Check()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        if (Check_1.activeSelf)
        {
            btn_OKText.text = "CONTINUE";
            Check_1.SetActive(false);
        }
        else if (!Check_1.activeSelf)
        {
            btn_OKText.text = "SHARE";
            Check_1.SetActive(true);
        }
    }

    /// <summary>
    /// Show
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
    {
        // e.g. MaxStage 10 and level_zone "11": 10 < 11, so the callback runs immediately and no
        // popup, touch registration or analytics happen; the callback is required to be non-null
        // on this path.
        if (StaticSet.MaxStage < Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone))
        {
            _mPP_CallBackDelegate();
            return;
        }

        PP_ChapterMover.AddTouch(gameObject.name);

        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            btn_OKText.text = "CONTINUE";
        }

        mPP_CallBackDelegate = _mPP_CallBackDelegate;

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        PP_GamePlay.RefreshAllSceneText(gameObject);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewStageUnlock);
    }

    public void ShowPopup()
    {
        PP_ChapterMover.AddTouch(gameObject.name);

        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            btn_OKText.text = "CONTINUE";
        }

        // Clears any earlier callback so closing runs none.
        mPP_CallBackDelegate = null;

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        PP_GamePlay.RefreshAllSceneText(gameObject);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewStageUnlock);
    }

    private void ShowTweenComplete()
    {

    }

    /// <summary>
    /// Close
    /// </summary>
    public void ClosePopup()
    {
        PP_ChapterMover.RemoveTouch(gameObject.name);

        Main.transform.localPosition = new Vector3(900, 0, 0);
        CloseTweenComplete();

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewStageUnlock);
    }

    private void CloseTweenComplete()
    {
        Switch.SetActive(false);

        // The share feed needs all of: Facebook state, a checked box, Android or iPhone, and a
        // close through Click_Continue.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && Check_1.activeSelf)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (isFacebookAPI == true)
                {
                    GameObject.Find("FacebookManager").GetComponent<FacebookManager>().Feed_NewStageOpen();
                }
            }
        }

        string tId = string.Empty;

        // Only the first unopened box is examined; the break ends the loop whether or not its
        // level requirement equals the current game level, so a later matching box is never
        // chosen.
        if (PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay"))
        {
            foreach (PP_TBOX item in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
            {
                if (item.opened.Equals("false"))
                {
                    if (item.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))
                    {
                        tId = item.tid;
                    }
                    break;
                }
            }
        }

        // The open request is sent whether or not a box matched; tId stays string.Empty when none
        // did or when the previous scene was some other one.
        Protocol_Open_Tbox.Request(tId.ToString());

        // The callback runs last, after the share feed and the box request have been issued.
        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }
    }

    public void Click_Close()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        isFacebookAPI = false;
        ClosePopup();
    }

    public void Click_Continue()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        isFacebookAPI = true;
        ClosePopup();
    }
}
