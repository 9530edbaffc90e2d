/*
 * Sends an item action to the server when the sync state is Facebook, or skips the network in the
 * Guest state, then routes the completion to one of several popups. A string key chooses the
 * popup. Request saves that key in the static Type field and Response reads it back, so each
 * Response follows the latest Request. The key either names a popup callback or, with a Normal_
 * prefix, names a friend slot object on the world map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Protocol_Action_Item_Send
{	
	public static string Type = string.Empty;

	public static void Request(string sendtype, string recvURL, string type)
	{
		Type = type;

		// Only the Facebook and Guest states do anything. In any other state nothing is sent and
		// Response never runs.
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_action_item_send.php";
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

			// The three branches add the same keys. On any other platform the request goes out
			// without token, sendtype or recvURL.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("sendtype", sendtype);
				postData.Add("recvURL", recvURL);
			}

			WebClient client = GameObject.Find("WebClient").GetComponent<WebClient>();
			client.Request(url, postData, Response);
		}
		else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            // In the Guest state the request completes at once with null data, so the popup
            // callbacks run without a server round trip.
            Response(null);
        }
	}
	
	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/Quadatra/Downloads/Action_Item_Send.xml", resData);
		}

		try
		{
			// A null Type makes Equals throw, and the catch turns that into a forced overlay hide.
			// Keys are compared exactly, including case.
			if (Type.Equals("Popup_AskLives"))
			{
				GameObject.Find(Type).GetComponent<PP_Popup_AskLives>().FacebookSendComplete();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else if (Type.Equals("Popup_AskLives_OneMore"))
			{
				// The _OneMore variants notify the popup but leave the loading overlay shown,
				// unlike their plain counterparts.
				GameObject.Find("Popup_AskLives").GetComponent<PP_Popup_AskLives>().FacebookSendComplete_OneMore();
			}
			else if (Type.Equals("Popup_AskKeys"))
			{
				GameObject.Find(Type).GetComponent<PP_Popup_AskKeys>().FacebookSendComplete();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else if (Type.Equals("PP_Popup_MessageCenter"))
			{
				GameObject.Find(Type).GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else if (Type.Equals("PP_Popup_MessageCenter_OneMore"))
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_OneMore();
			}
			else if (Type.Equals("PP_Popup_MessageCenter_RecvLife_AcceptSend"))
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_RecvLife_AcceptSend();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else if (Type.Equals("PP_Popup_MessageCenter_ReqLife_Send"))
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_ReqLife_Send();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else if (Type.Equals("FacebookSendComplete_ReqBoost_Send"))
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_ReqBoost_Send();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			else
			{
				// Strips the prefix so that the rest is the scene object name; for example,
				// Normal_12345 becomes 12345. The stripped value is written back into the static
				// Type.
				Type = Type.Replace("Normal_", string.Empty);

				// Any key not matched above lands here. A key that names no object, or an object
				// without this component, throws and ends in the catch.
				GameObject.Find(Type).GetComponent<WorldMap_Friend_slot>().CompleteFacebook();
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
		}
		catch (System.Exception ex)
		{
			// Every failure above ends here with the forced overlay hide, including a missing
			// object or component.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}
