/*
 * Sends a friend-invite request to the server and, when the web client calls back with the reply,
 * tells the Popup_InviteFriends object which step finished. Request stores the caller's type in
 * the static Type field so Response knows which popup message to send. The reply body is never
 * parsed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//========================================
// Request
// URL : /m_invite.php
// Parameter : device, access_token, recvURL, version
//========================================
public class Protocol_Invite
{
	/// <summary>
	/// Set by Request and read by Response. A second Request before the reply overwrites it, and a
	/// value other than the two checked makes Response do nothing but the editor file dump.
	/// </summary>
	public static string Type = String.Empty;

	
	public static void Request(string recvURL, string type)
	{
		Type = type;
		
		string url = StaticSet.SERVER_URL + "m_invite.php";

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Only Android and iPhone builds send a device field: Amazon maps to aws and Google to
		// android. Any other platform, the editor included, posts without one.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
			{
				parameters.Add("device", "aws");
			}
			else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google)
			{
				parameters.Add("device", "android");
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			parameters.Add("device", "ios");
		}

		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			parameters.Add("access_token", StaticSet.Access_Token);
			parameters.Add("recvURL", recvURL);
		}
		else
		{
			parameters.Add("access_token", StaticSet.Access_Token);
			parameters.Add("recvURL", recvURL);
		}

		parameters.Add("version", StaticSet.GAMEVER);

		GameObject wwwObj = GameObject.Find("WebClient");
		WebClient webClient = wwwObj.GetComponent<WebClient>();
		webClient.Request(url, parameters, Response, null, null);
	}

	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Invite.xml", resData);
		}

		try
		{
			if (Type.Equals("InviteFriends"))
			{
				GameObject popupObject = GameObject.Find("Popup_InviteFriends");
				popupObject.SendMessage("FacebookSendComplete");

				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
			
			if (Type.Equals("InviteFriends_OneMore"))
			{
				GameObject popupObject = GameObject.Find("Popup_InviteFriends");
				popupObject.SendMessage("FacebookSendComplete_OneMore");
			}
		}
		catch (Exception)
		{
			// Any exception lands here, including a null reference when the popup or scene manager
			// object isn't found, and the loading view is force-hidden so it doesn't stay up.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}
