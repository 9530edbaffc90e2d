/*
 * Drives the out-of-lives popup: ShowPopup slides the Main panel in from the left and syncs the
 * life-notification toggle, while the click handlers buy a life with jewels, ask friends for lives
 * or hand over to the heart store popup. Buying compares the local jewel balance with the price
 * before sending an exchange request, and opens the ruby popup when the balance is short. Closing
 * hides the panel at once and shows cross-promotion when no hearts remain. Most actions log an
 * analytics event, but only when the current scene is WorldMap or GamePlay.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class Popup_NeedMoreLives : MonoBehaviour
{
    /// <summary>
    /// Main is the panel that moves; Switch is enabled on show and disabled on close, so it gates
    /// whether the popup is visible at all.
    /// </summary>
    public GameObject Main;
    public GameObject Switch;

    public PopUp_Heart mPopUp_Heart;
    public PP_Popup_AskLives mPP_Popup_AskLives;
    public Popup_NeedMoreJewels mPopup_NeedMoreJewels;

    public int addHeartType;

    /// <summary>
    /// Exactly one of these two buttons is active at a time, mirroring the stored life-notification
    /// preference.
    /// </summary>
    public GameObject btn_LifeOff;
    public GameObject btn_LifeOn;

    /// <summary>
    /// Set true by ShowPopup and false by ClosePopup.
    /// </summary>
    public bool isShowPopUp;

    public PopUp_Ruby mPopUp_Ruby;

    /// <summary>
    /// Portrait keeps full scale and either landscape shrinks the popup to 0.8; any other
    /// orientation leaves the current scale untouched.
    /// </summary>
    public void BroadcastMessage_ChangeOrientation()
    {
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
                OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    /// <summary>
    /// Flips the stored life-notification preference, swaps which button is visible to match the
    /// new value, and logs LifeOff or LifeOn for the current scene.
    /// </summary>
    private void ClickNotiButton()
    {
        if (PP_PreferenceManager.GetNotification_Life())
        {
            PP_PreferenceManager.SetNotification_Life(false);

            btn_LifeOn.SetActive(false);
            btn_LifeOff.SetActive(true);

            if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
            {
                DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_Notification_LifeOff);
            }
            else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
            {
                DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_Notification_LifeOff);
            }
        }
        else if (!PP_PreferenceManager.GetNotification_Life())
        {
            PP_PreferenceManager.SetNotification_Life(true);

            btn_LifeOn.SetActive(true);
            btn_LifeOff.SetActive(false);

            if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
            {
                DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_Notification_LifeOn);
            }
            else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
            {
                DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_Notification_LifeOn);
            }
        }
    }

    /// <summary>
    /// Brings the two buttons in line with the stored preference without changing it; ShowPopup
    /// calls this so the toggle is correct each time the popup opens.
    /// </summary>
    private void CheckNotiButton()
    {
        if (PP_PreferenceManager.GetNotification_Life())
        {
            btn_LifeOn.SetActive(true);
            btn_LifeOff.SetActive(false);
        }
        else if (!PP_PreferenceManager.GetNotification_Life())
        {
            btn_LifeOn.SetActive(false);
            btn_LifeOff.SetActive(true);
        }
    }

    /// <summary>
    /// Show
    /// </summary>
    public void ShowPopup()
    {
        isShowPopUp = true;

        PP_SoundManager.PlaySound_PopUpOpenClose();

        // The panel is first placed 900 units left of its rest position and Switch is enabled, so
        // the tween that follows visibly carries it to the origin with the slight overshoot of
        // EaseOutBack.
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));

        CheckNotiButton();

        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreLives);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreLives);
        }
    }

    /// <summary>
    /// Close
    /// </summary>
    public void ClosePopup()
    {
        isShowPopUp = false;

        PP_SoundManager.PlaySound_PopUpOpenClose();

        // Closing does not animate: the panel is pushed 900 units right and Switch is turned off
        // immediately through CloseTweenComplete.
        Main.transform.localPosition = new Vector3(900, 0, 0);
        CloseTweenComplete();

        // With zero or fewer hearts left, the cross-promotion view is shown after the popup
        // closes.
        if (PP_PreferenceManager.GetHeartCount() <= 0)
        {
            Singleton<NewCrosspromotionManager>.Instance.Click_Show();
        }
    }

    private void CloseTweenComplete()
    {
        Switch.SetActive(false);
    }

    public void Click_HeartBuy()
    {
        // Only the first price entry whose lid is "1" is used; the break stops the scan there, and
        // if no entry matches nothing is bought or shown, though the click is still logged.
        foreach (PP_LIFEPRICE item in PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs)
        {
            if (item.lid.Equals("1"))
            {
                // Price and balance are both strings parsed to int; e.g. price "10" with jewel
                // "12" gives 10 <= 12, so addHeartType is set on the heart popup and the exchange
                // request goes out, while jewel "8" opens the ruby popup instead.
                if (Convert.ToInt32(item.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
                {
                    mPopUp_Heart.addHeartType = 1;
                    Protocol_Exchange_Jewel.Request("life", "1", null);
                }
                else
                {
                    ShowNeedJewelPopup();
                }
                break;
            }
        }

        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_BuyItem);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_BuyItem);
        }
    }

    public void Click_AskFriends()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        // Facebook players reach the ask-lives popup unless the permission check shows its own
        // popup, in which case the method returns early and the click is not logged; guests are
        // offered a Facebook login instead.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            if (GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup())
            {
                return;
            }

            mPP_Popup_AskLives.ShowPopup();
        }
        else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
            {
                Singleton<PP_WorldMap>.Instance.PopupLoginFacebookScript.ShowPopup(delegate
                {
                    GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
                });
            }
            else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
            {
                // In GamePlay the login callback also raises BT_Facebook.IsButtonClick before
                // starting the login, which the WorldMap branch does not do.
                PP_GamePlay.Instance().PopupLoginFacebookScript.ShowPopup(delegate
                {
                    BT_Facebook.IsButtonClick = true;
                    GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
                });
            }
        }

        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_AskFriends);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
        {
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_NeedMoreLives, DorteRiaAnalytics.EventButton_AskFriends);
        }
    }

    private void ShowNeedJewelPopup()
    {
        mPopUp_Ruby.ShowPopUp();
    }

    /// <summary>
    /// Like ClosePopup this moves the panel without a tween, but it plays no sound, leaves
    /// isShowPopUp unchanged and then opens the heart store popup.
    /// </summary>
    public void Click_GotoStore()
    {
        Main.transform.localPosition = new Vector3(900, 0, 0);
        Click_GotoStoreTweenComplete();
    }

    private void Click_GotoStoreTweenComplete()
    {
        Switch.SetActive(false);
        mPopUp_Heart.ShowPopUp();
    }
}
