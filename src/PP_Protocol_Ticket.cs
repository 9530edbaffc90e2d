/*
 * Fetches a ticket. Request records which object and method receive the result, then posts version
 * and access token to the ticket endpoint, or calls Response with null for Guest. Response
 * deserializes the reply into ELLAFEN_Ticket and sends it to the stored target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_Ticket {
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;
	
	public static void Request (string _SendGameObjectName, string _SendGameObjectMethod) {
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string URL = StaticSet.SERVER_URL + "m_ticket.php";

			Dictionary<string, string> postData = new Dictionary<string, string>();
			
			if (Application.platform == RuntimePlatform.Android) {
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon) {
					postData.Add("device", "aws");
				} else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google) {
					postData.Add("device", "android");
				}
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				postData.Add("device", "ios");
			}
			
			postData.Add("version", StaticSet.GAMEVER);
			postData.Add("access_token", StaticSet.Access_Token);

			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
			webClient.Request(URL, postData, Response);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			Response (null);
		}
	}
	
	public static void Response (string resData) {
		// Save File
		if (Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Ticket.xml", resData);
		}

		try {
			XmlSerializer xml = new XmlSerializer(typeof(ELLAFEN_Ticket));
			// With a null reply, as on the Guest path, StringReader throws and control goes to the
			// catch. Guest play therefore gets NetworkFail instead of ticket data.
			ELLAFEN_Ticket TicketData = (ELLAFEN_Ticket)xml.Deserialize(new StringReader(resData));

			// The success path does not hide the loading indicator; that is left to the receiving
			// method.
			GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod, TicketData);
		} catch (System.Exception e) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			GameObject.Find(SendGameObjectName).SendMessage("NetworkFail");
		}
	}
}

/// <summary>
/// Parse shape for the reply: one ticket attribute on the SOLITAIRE root, kept as a string.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_Ticket {
	[XmlAttribute]
	public string ticket {get; set;}
}
