/*
 * Sends an activation status and game id to the server and hands the parsed reply to a scene
 * object that the caller chooses. Request stores the target object name and method in static
 * fields, and Response reads them back. A second Request made before the first reply arrives
 * therefore sends both replies to the newer target. Any failure while parsing or dispatching ends
 * in a call to HideLoading_Force on the scene manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_Activation
{
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;

	public static void Response(string resData)
	{
		// On macOS editor and player builds, the raw reply is also saved to a local file before it
		// is parsed.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
			string path = "/Users/devuser/Downloads/Activation.xml";
			WebClient.WriteTextToFile (path, resData);
		}

		try {
			XmlSerializer xmlDeserializer = new XmlSerializer (typeof(ELLAFEN_Activation));
			StringReader stringReader = new StringReader (resData);
			ELLAFEN_Activation gameData = (ELLAFEN_Activation)xmlDeserializer.Deserialize (stringReader);

			// GameObject.Find returns null if no active object has the stored name. The call on
			// that null throws and lands in the catch.
			GameObject.Find (SendGameObjectName).SendMessage (SendGameObjectMethod, gameData);
		} catch (System.Exception) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
	
	public static void Request(string _status, string _gid, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string postURL = StaticSet.SERVER_URL + "m_xml_activation.php";

			Dictionary<string, string> postData = new Dictionary<string, string> ();
			if (Application.platform == RuntimePlatform.Android) {
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
					postData.Add ("device", "aws");
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
					postData.Add ("device", "android");

			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				postData.Add ("device", "ios");
			}
			postData.Add ("version", StaticSet.GAMEVER);
			postData.Add ("status", _status);
			postData.Add ("gid", _gid);
		
			WebClient webClient = GameObject.Find ("WebClient").GetComponent<WebClient> ();
			webClient.Request (postURL, postData, Response, null, null);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			// In guest state the network is skipped. Passing null makes the StringReader
			// constructor throw, so control goes straight to the catch.
			Response (null);
		}
	}
}

////---------------------------------------------------------------| activation.php
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_Activation
{
	public ELLAFEN_Activation()
	{
		
	}
}
