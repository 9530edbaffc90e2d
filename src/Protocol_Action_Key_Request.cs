/*
 * Sends a key request for the player's current zone when the sync state is Facebook, or answers
 * itself with null in the Guest state, then tells the ask-keys popup that the request finished.
 * The _type argument is kept in a static field so that Response knows which follow-up to run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Protocol_Action_Key_Request
{	
	public static string Type = null;

	public static void Request(string sendtype, string recvURL, string _type)
	{
		Debug.Log("Protocol_Action_Key_Request / Request()");

		Type = _type;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_action_key_request.php";
			Dictionary<string, string> postData = new Dictionary<string, string>();
			
			if (Application.platform == RuntimePlatform.Android)
			{
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
				{
					postData.Add("device", "aws");
				}
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
				{
					postData.Add("device", "android");
				}
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				postData.Add("device", "ios");
			}
			
			postData.Add("version", StaticSet.GAMEVER);

			Debug.Log("recvURL = " + recvURL);
			
			// Token, sendtype, recvURL and tid are added only in these three platform branches.
			// Any other platform sends none of them.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
				// tid is level_zone minus one; for example, a level_zone of "3" sends "2".
				postData.Add("tid", (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1).ToString());
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
				postData.Add("tid", (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1).ToString());
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
				postData.Add("tid", (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1).ToString());
			}
			
			WebClient client = GameObject.Find("WebClient").GetComponent<WebClient>();
			client.Request(url, postData, Response);
		}
		else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            // In the Guest state nothing is sent, and the same follow-up runs at once with null
            // data.
            Response(null);
        }
	}
    public static void Response(string resData)
    {
        Debug.Log("Protocol_Action_Key_Request / Response() / " + resData);

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            WebClient.WriteTextToFile("/Users/Quadatra/Downloads/Action_Key_Request.xml", resData);
        }

        try
		{
			// More keeps the popup for another send and leaves the overlay shown. Normal closes
			// the popup and hides the overlay. Any other value does nothing, so the overlay stays
			// up.
			if (Type.Equals("More"))
			{
				GameObject.Find("Popup_AskKeys").GetComponent<PP_Popup_AskKeys>().FacebookSendComplete_OneMore();
			}
			else if (Type.Equals("Normal"))
			{
				GameObject.Find("Popup_AskKeys").GetComponent<PP_Popup_AskKeys>().ClosePopup();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
		}
		catch (System.Exception ex)
		{
			// A null Type, a missing popup or a missing component all end here with the forced
			// overlay hide.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
    }
}
