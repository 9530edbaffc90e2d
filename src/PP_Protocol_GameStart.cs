/*
 * Starts a level. Request either posts the chosen gid and four special-ball values to the server
 * through the WebClient object, or, in the Guest state, saves device data and calls Response
 * directly with null. Response turns the reply into an ELLAFEN_GameStart; for Guest it builds
 * fixed values instead of parsing. It then forwards the result by SendMessage to the object chosen
 * by the Type string that Request stored. The static Type is the only state linking the two calls,
 * so Response routes by whatever the most recent Request set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_GameStart {
	/// <summary>
	/// Caller tag copied in by Request and compared in Response. Any value other than the two
	/// checked there means the result is never delivered.
	/// </summary>
	public static string Type = string.Empty;

	public static void Request (string _type, string gid, string item_1, string item_2, string item_3, string item_4) {
		Type = _type;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string URL = StaticSet.SERVER_URL + "m_xml_game_start.php";

			Dictionary<string, string> postData = new Dictionary<string, string>();
			
			// The device field is added only for Android with an Amazon or Google platform type,
			// and for iPhone. Every other combination posts without it.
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

			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("gid", gid);
				postData.Add("special_ball_1", item_1);
				postData.Add("special_ball_2", item_2);
				postData.Add("special_ball_3", item_3);
				postData.Add("special_ball_4", item_4);
			} else {
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("gid", gid);
				postData.Add("special_ball_1", item_1);
				postData.Add("special_ball_2", item_2);
				postData.Add("special_ball_3", item_3);
				postData.Add("special_ball_4", item_4);
			}

			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
			// Response is passed as the callback for the WebClient to invoke with the reply text.
			webClient.Request(URL, postData, Response);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			// Guest play has no server round trip: local data is saved first, then Response gets
			// null, which its Guest branch never parses.
			SyncManager.SaveDeviceGameData();
			Response(null);
		}
	}
	
	public static void Response (string resData) {
		// Save File
		if (Application.platform == RuntimePlatform.OSXEditor) {
			DirectoryInfo di = new DirectoryInfo("/Users/devuser/Downloads/EllaFen");
			di.Create();
			WebClient.WriteTextToFile("/Users/devuser/Downloads/EllaFen/GameStart.xml", resData);
		}

		try {
			ELLAFEN_GameStart GameStartData = null;

			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
				XmlSerializer xml = new XmlSerializer(typeof(ELLAFEN_GameStart));
				GameStartData = (ELLAFEN_GameStart)xml.Deserialize(new StringReader(resData));
			} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
				GameStartData = new ELLAFEN_GameStart();
				// Guest play gets fixed session_key, gid and result values. Every other field
				// stays null, so the receiver gets no board, move or mission data on this path.
				GameStartData.session_key = "100";
				GameStartData.gid = "100";
				GameStartData.result = "success";
			}

			if (Type.Equals("GameStartManager")) {
				GameObject.Find("GameStartManager").SendMessage("PP_Protocol_GameStart_Response", GameStartData);
			} else if (Type.Equals("GamePlay_PopUp_LevelFailed")) {
				GameObject.Find("PopUp_LevelFailed").SendMessage("PP_Protocol_GameStart_Response", GameStartData);
			}
		} catch (Exception e) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// Deserialization target for the reply's SOLITAIRE root. Every value is an XML attribute kept as a
/// string, so numeric fields like moves or star points must be converted by whoever reads them.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_GameStart {
	[XmlAttribute]
	public string result {get; set;}

	[XmlAttribute]
	public string session_key {get; set;}

	[XmlAttribute]
	public string coin {get; set;}

	[XmlAttribute]
	public string gid {get; set;}

	[XmlAttribute]
	public string wid {get; set;}

	[XmlAttribute]
	public string game_level {get; set;}

	[XmlAttribute]
	public string area_id {get; set;}

	[XmlAttribute]
	public string name {get; set;}

	[XmlAttribute]
	public string start_script_id {get; set;}

	[XmlAttribute]
	public string ending_script_id {get; set;}

	[XmlAttribute]
	public string lobby_script_id {get; set;}

	[XmlAttribute]
	public string character_id {get; set;}

	[XmlAttribute]
	public string board_width {get; set;}

	[XmlAttribute]
	public string board_height {get; set;}

	[XmlAttribute]
	public string board_data {get; set;}

	[XmlAttribute]
	public string bg_src {get; set;}

	[XmlAttribute]
	public string moves {get; set;}

	[XmlAttribute]
	public string penalty_block {get; set;}

	[XmlAttribute]
	public string power_block {get; set;}

	[XmlAttribute]
	public string block_pool {get; set;}

	[XmlAttribute]
	public string mission {get; set;}

	[XmlAttribute]
	public string score_star_requirement {get; set;}

	[XmlAttribute]
	public string target_break_blocks {get; set;}

	[XmlAttribute]
	public string target_drop_blocks {get; set;}

	[XmlAttribute]
	public string target_tile_blocks {get; set;}

	[XmlAttribute]
	public string star_point_1 {get; set;}

	[XmlAttribute]
	public string star_point_2 {get; set;}

	[XmlAttribute]
	public string star_point_3 {get; set;}

	[XmlAttribute]
	public string star_reward_1 {get; set;}

	[XmlAttribute]
	public string star_reward_2 {get; set;}

	[XmlAttribute]
	public string star_reward_3 {get; set;}

	/// <summary>
	/// The XML attribute is named checked, which is a C# keyword, so the property takes another
	/// name and the attribute name is given explicitly.
	/// </summary>
	[XmlAttribute("checked")]
	public string pp_checked {get; set;}

	[XmlAttribute]
	public string map_x {get; set;}

	[XmlAttribute]
	public string map_y {get; set;}

	[XmlAttribute]
	public string preset_iid {get; set;}

	[XmlAttribute]
	public string bgm_bid {get; set;}
}
