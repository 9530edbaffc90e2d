/*
 * Asks the server to start a level with the given gid and chosen items, then sends the parsed
 * reply to the scene object that asked. Request records the caller's name in the shared static
 * Type and Response routes by it, so a reply goes to whichever caller made the most recent
 * Request.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Protocol_GameStart {
	public static string Type = string.Empty;

	public Protocol_GameStart() {
	}

	public static void Request(string _type, string gid, string item_1, string item_2, string item_3, string item_4) {
		Type = _type;
		
		string resUrl = StaticSet.SERVER_URL+"m_xml_game_start.php";
		
		Dictionary<string, string> _params = new Dictionary<string, string>();
		
		// In the macOS editor special_ball_4 is not sent; on other platforms all four item
		// parameters are.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			_params.Add("access_token", StaticSet.Access_Token);			
			_params.Add("gid", gid);
			_params.Add("special_ball_1", item_1);
			_params.Add("special_ball_2", item_2);
			_params.Add("special_ball_3", item_3);
		}
		else {
			_params.Add("access_token", StaticSet.Access_Token);			
			_params.Add("gid", gid);
			_params.Add("special_ball_1", item_1);
			_params.Add("special_ball_2", item_2);
			_params.Add("special_ball_3", item_3);
			_params.Add("special_ball_4", item_4);
		}
		
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(resUrl, _params, new WebClient.ResponseDelegate(Response));
	}
	
	public static void Response(string resData) {
		if (Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/GameStart.xml", resData);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX_GameStart));
		// A reply that does not fit OBTAREX_GameStart makes Deserialize throw, and no caller is
		// notified.
		OBTAREX_GameStart xmlGameStart = (OBTAREX_GameStart)serializer.Deserialize(new StringReader(resData));

		// A Type other than these two names gets the reply parsed but delivered nowhere; the
		// parsed object is passed as the SendMessage argument.
		if (Type.Equals("GameStartManager")) {
			GameObject.Find("GameStartManager").SendMessage("Protocol_GameStart_Response", xmlGameStart);
		}
		else if (Type.Equals("GamePlay_PopUp_LevelFailed")) {
			GameObject.Find("PopUp_LevelFailed").SendMessage("Protocol_GameStart_Response", xmlGameStart);
		}
	}
}
