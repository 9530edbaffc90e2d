/*
 * Reports a finished game to m_xml_game_end.php and hands the parsed OBTAREX reply to the
 * GameClearManager object. Request posts access_token, gid, result, score and session_key; both
 * platform branches add the same five keys. Response deserializes the reply into OBTAREX_GameEnd
 * and delivers it by SendMessage to Protocol_GameEnd_Response.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using Holoville;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Protocol_GameEnd {

	static WebClient.ResponseDelegate responseDelegate;
	
	public Protocol_GameEnd()
	{
	}
	
	public static void Request(string gid, string result, string score, string sessionKey)
	{
		string PostUrl = StaticSet.SERVER_URL + "m_xml_game_end.php";
		Dictionary<string, string> PostKeyValue = new Dictionary<string, string>();
		
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("gid", gid);
			PostKeyValue.Add("result", result);
			PostKeyValue.Add("score", score);
			PostKeyValue.Add("session_key", sessionKey);
		}
		else
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("gid", gid);
			PostKeyValue.Add("result", result);
			PostKeyValue.Add("score", score);
			PostKeyValue.Add("session_key", sessionKey);
		}
		
		// GameObject.Find runs on each call, so a WebClient object must be in the loaded scene, or
		// GetComponent fails with a null reference.
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(PostUrl, PostKeyValue, Response, null, null);
	}
	
	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/GameEnd.xml", resData);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX_GameEnd));
		OBTAREX_GameEnd OBTAREX_Resault = (OBTAREX_GameEnd)serializer.Deserialize(new StringReader(resData));
		
		// SendMessage calls Protocol_GameEnd_Response on every script of GameClearManager that has
		// it; with no receiver, Unity logs an error by default.
		GameObject.Find("GameClearManager").SendMessage("Protocol_GameEnd_Response", OBTAREX_Resault);
	}
}
