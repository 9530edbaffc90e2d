/*
 * Sends an error message with its source, text and URL to the server, then passes the parsed reply
 * to a caller-chosen scene object through SendMessage. The target name and method are static
 * fields set by Request and read in Response, so overlapping requests share the latest target.
 * Failures in parsing or dispatch end in HideLoading_Force on the scene manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_ErrorReport
{
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;
	
	public static void Response(string resData)
	{
		// Only the macOS editor saves the raw reply locally here; the macOS player does not.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			string path = "/Users/devuser/Downloads/ErrorReport.xml";
			WebClient.WriteTextToFile (path, resData);
		}

		try {
			XmlSerializer xmlDeserializer = new XmlSerializer (typeof(ELLAFEN_ErrorReport));
			StringReader stringReader = new StringReader (resData);
			ELLAFEN_ErrorReport gameData = (ELLAFEN_ErrorReport)xmlDeserializer.Deserialize (stringReader);
		
			GameObject.Find (SendGameObjectName).SendMessage (SendGameObjectMethod, gameData);
		} catch (System.Exception) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
	
	public static void Request(string _errMsg, string _from, string _text, string _url, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string postURL = StaticSet.SERVER_URL + "m_xml_error_report.php";

			Dictionary<string, string> postData = new Dictionary<string, string> ();
			// On Android the device key depends on the build's platform type. Other platforms send
			// no device key.
			if (Application.platform == RuntimePlatform.Android) {
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
					postData.Add ("device", "aws");
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
					postData.Add ("device", "android");
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				postData.Add ("device", "ios");
			}
			postData.Add ("version", StaticSet.GAMEVER);
			postData.Add ("errMsg", _errMsg);
			postData.Add ("from", _from);
			postData.Add ("text", _text);
			postData.Add ("url", _url);

			WebClient webClient = GameObject.Find ("WebClient").GetComponent<WebClient> ();
			webClient.Request (postURL, postData, Response, null, null);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			// In guest state nothing is sent. The null reply makes StringReader throw, so the only
			// effect is the HideLoading_Force call.
			Response (null);
		}
	}
}

////---------------------------------------------------------------| error_report.php
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_ErrorReport
{
	public ELLAFEN_ErrorReport()
	{
		
	}
}
