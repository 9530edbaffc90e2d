using UnityEngine;

/**
 * @brief rating Button from messageCenter
 * @date 2015/09/02
 */
public class MessageSlot_rating : MonoBehaviour
{
    public GameObject Label_Txt_iOS;            ///< Rating Button for iOS 
    public GameObject Label_Txt_Android;        ///< Rating Button for Android
    public GameObject Label_Txt_Amazon;         ///< Rating Button for Amazon

    public PP_Popup_MessageCenter mPP_Popup_MessageCenter;      ///< PP_Popup_MessageCenter : Popup for MessageCenter

    /**
     * @brief instance PP_Popup_MessageCenter
     */
    void Awake()
    {
        if (mPP_Popup_MessageCenter == null)
        {
            mPP_Popup_MessageCenter = GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>();
        }
    }

    /**
     * @brief Button active setting with Platform type
     */
    void Start()
    {
        // Android (Google) platform
        if (Application.platform == RuntimePlatform.Android)
		{
			// An Android device whose platform type is neither Google nor Amazon shows no rating
			// label. Other runtimes, including the editor, show none either.
			if(StaticSet.GamePlatformType==StaticSet.PP_PlatformType.Android_Google)
                Label_Txt_Android.SetActive(true);
			else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
                Label_Txt_Amazon.SetActive(true);
		}
        // iOS platform
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			Label_Txt_iOS.SetActive(true);
        }

        // Text is refreshed after the label is chosen, so the newly active label is included.
        PP_GamePlay.RefreshAllSceneText(gameObject);
    }

    /**
     * @brief Click Review Button from Rating Class
     */
    public void Click_Button()
    {
        // The popup list is refreshed before the rating manager opens the rating flow.
        mPP_Popup_MessageCenter.Refresh_Rating();
        GameObject.Find("RatingManager").GetComponent<RatingManager>().Click_Rating();
    }
}
