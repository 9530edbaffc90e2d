/*
 * Switches the world-map header between Facebook and guest layouts: in Facebook state this login
 * slot hides itself while the rank board and the setting and message buttons appear, and in guest
 * state the reverse. Any other state changes nothing.
 */
using UnityEngine;

/// <summary>
/// Slot connect facebook. 
/// Up, Down (FB login button)
/// </summary>
public class Slot_ConnectFacebook : MonoBehaviour
{
    public GameObject BT_Setting;
    public GameObject BT_Message;

    public GameObject RankBoard;

    public void ManagedStart()
    {
        CheckMode();
    }

    public void CheckMode()
    {
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            // BT_Message is toggled alongside BT_Setting, so it is only touched when BT_Setting is
            // assigned.
            if (BT_Setting != null)
            {
                BT_Setting.SetActive(true);
                BT_Message.SetActive(true);
            }

            gameObject.SetActive(false);

            RankBoard.SetActive(true);
        }
        else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            if (BT_Setting != null)
            {
                BT_Setting.SetActive(false);
                BT_Message.SetActive(false);
            }

            gameObject.SetActive(true);

            RankBoard.SetActive(false);
        }
    }

    public void Click_FacebookLogin()
    {
        // A garbage collection and the loading screen come before the login call starts.
        System.GC.Collect();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();

        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, null, DorteRiaAnalytics.EventButton_FacebookLogin);
    }
}
