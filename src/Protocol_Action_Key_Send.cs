/*
 * Sends a key gift to the server when the sync state is Facebook, or completes at once in the
 * Guest state. Before posting, it rewrites the recipient list as pairs of user id and message box,
 * taken from the stored messages. Response finishes the message-center flow when Type asks for it,
 * then hides the loading overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Protocol_Action_Key_Send
{
	public static string Type = string.Empty;

	public static void Request(string sendtype, string recvURL, string type)
	{
		Debug.Log("Protocol_Action_Key_Send / Request()");

		Type = type;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_action_key_send.php";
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

			// recvURL arrives as JSON. When it holds a "to" array, it is rewritten as id=box pairs
			// joined by &. A recvURL that does not deserialize to an object leaves temp null, and
			// ContainsKey then throws, outside any try.
			var temp = Facebook.MiniJSON.Json.Deserialize(recvURL) as Dictionary<string, object>;

			if (temp.ContainsKey("to"))
			{
				List<object> myList = temp["to"] as List<object>;;
				recvURL = string.Empty;

				// Output order follows the stored messages, not the to list. Example: to = [a, b],
				// with a message from a (box 3) stored before one from b (box 5), gives a=3&b=5.
				// Whether an & follows a pair depends on the id's position in the to list. An id
				// with several messages appears once per message. Ids with no message are dropped,
				// and no match at all leaves an empty string.
				foreach (PP_MESSAGE message in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
				{
					for (int i = 0; i < myList.Count; i++)
					{
						if (i == myList.Count - 1)
						{
							if (myList[i].ToString().Equals(message.senduid))
							{
								recvURL = recvURL + myList[i].ToString() + "=";
								recvURL = recvURL + message.target_box;
							}
						}
						else
						{
							if (myList[i].ToString().Equals(message.senduid))
							{
								recvURL = recvURL + myList[i].ToString() + "=";
								recvURL = recvURL + message.target_box + "&";
							}
						}
					}
				}
			}

			Debug.Log("recvURL = " + recvURL);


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
            Response(null);
        }
    }

    public static void Response(string resData)
    {
        Debug.Log("Protocol_Action_Key_Send / Response()");


		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/Quadatra/Downloads/Action_Key_Send.xml", resData);
		}

		try
		{
			// Only this key triggers the message-center callback. Every other key just hides the
			// overlay.
			if (Type.Equals("FacebookSendComplete_ReqKey_Send"))
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_ReqKey_Send();
			}

			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
		catch (System.Exception ex)
		{
			// A null Type or a missing object or component ends here with the forced hide.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
    }
}
