/*
 * Adds a one-time rate request to the message center once the player is past stage 30. A
 * PlayerPrefs flag records that it was shown, and the flag is set before the message is added, so
 * a failure while adding still prevents a repeat.
 */
using UnityEngine;
using System;

public class RatingManager : MonoBehaviour
{
    public PP_BT_Message_Count mPP_BT_Message_Count;
    public PP_Popup_MessageCenter mPP_Popup_MessageCenter;

    private readonly int CUT_STAGE_NUM = 30;

    public void Managed_Start()
    {
        CheckRating();
    }

    public void CheckRating()
    {
        // e.g. game_level "31" gives 31 > 30 and shows the rating; "30" does not.
        if (!GetIsViewRating() && Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) > CUT_STAGE_NUM)
        {
            SetIsViewRating(true);
            ShowRating();
        }
    }

    private bool GetIsViewRating()
    {
        bool returnValue = false;

        // Any nonzero stored value counts as already shown; a missing key defaults to 0.
        int isView = PlayerPrefs.GetInt("IsViewRating", 0);

        if (isView == 0)
        {
            returnValue = false;
        }
        else
        {
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Only true writes the key; passing false leaves any stored flag in place, so nothing here
    /// resets it.
    /// </summary>
    private void SetIsViewRating(bool isView)
    {
        if (isView == true)
        {
            PlayerPrefs.SetInt("IsViewRating", 1);
        }
    }

    private void ShowRating()
    {
        try
        {
            if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs == null)
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = new PP_MESSAGE[1];
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0] = new PP_MESSAGE();
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0].type = "Rate";
            }
            else if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
            {
                // Grows the array by one: three existing messages are copied into a new array of
                // four and the Rate message goes at index 3.
                PP_MESSAGE[] arrayOld = new PP_MESSAGE[PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Length + 1];

                for (int i = 0; i < PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Length; ++i)
                {
                    arrayOld[i] = PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[i];
                }

                arrayOld[arrayOld.Length - 1] = new PP_MESSAGE();
                arrayOld[arrayOld.Length - 1].type = "Rate";

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = arrayOld;
            }
        }
        catch (Exception)
        {

        }

        // The message count label is refreshed even if adding the message threw, since the catch
        // swallows every exception.
        mPP_BT_Message_Count.SetTextLabel();
    }

    public void Click_Rating()
    {
        GameObject.Find("DorteRiaAndroidManager").GetComponent<DorteRiaAndroidManager>().MoveToStore_EllaFen();
    }
}
