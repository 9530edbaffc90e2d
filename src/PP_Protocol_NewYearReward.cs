/*
 * Claims a reward. Request stores a target object name and method, then posts the access token to
 * the server, or for Guest calls Response at once with null. Response only logs the reply body. It
 * calls the stored method with no argument and hides the loading indicator; on an exception it
 * hides loading and sends NetworkFail to the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class PP_Protocol_NewYearReward {
	/// <summary>
	/// Stored by Request and read by Response. Because these are shared statics, Response delivers
	/// to whichever target the latest Request stored.
	/// </summary>
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;
	
	public static void Request (string _SendGameObjectName, string _SendGameObjectMethod) {
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string URL = StaticSet.SERVER_URL + "xml_receipt_new_year_reward.php";
			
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
			
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
				postData.Add("access_token", StaticSet.Access_Token);
			}
			
			postData.Add("version", StaticSet.GAMEVER);
			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();

			webClient.Request(URL, postData, Response);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			Response (null);
		}
	}
	
	public static void Response (string resData) {
		Debug.Log ("PP_Protocol_NewYearReward / Response() / " + resData);

		if (Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/NewYearReward.xml", resData);
		}

		try {
			// Reached for Guest too, since nothing here depends on resData.
			GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod);

			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		} catch (System.Exception e) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			GameObject.Find(SendGameObjectName).SendMessage("NetworkFail");
		}
	}
}

[XmlRoot("SOLITAIRE")]
public class ELLAFEN_NewYearReward {
	[XmlAttribute]
	public string ticket {get; set;}
}
