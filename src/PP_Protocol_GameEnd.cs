/*
 * Reports the end of a stage and sends the resulting ELLAFEN_GameEnd to the GameClearManager
 * object. Request first copies remaining-move and target counts from scene managers into the
 * shared GameEndLogData and stores the result in a static field. It then either posts everything
 * to the server or, in guest state, calls Response directly. Response does nothing when the stored
 * result is "fail". Otherwise it parses the server reply, or in guest state builds the reply
 * locally: level progress, coin bonuses and the stage's star record. Any exception ends in
 * HideLoading_Force instead of the message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_GameEnd
{
	/// <summary>
	/// Written by Request and read by Response, so Response depends on a Request having set it
	/// first.
	/// </summary>
	public static string Result = string.Empty;
	
	public static string xmlFileName = "m_xml_game_end.xml";
	
	public static void Response(string resData)
	{
		bool isResponse = true;
		// A failed stage produces no result message at all, not even the locally built guest data.
		if (Result.Equals("fail")) {
			isResponse = false;
		}
		if (isResponse) {
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
				ProtocolBase.WritResDataToFileInLocal (resData, xmlFileName);
			}

			try {
				ELLAFEN_GameEnd gameData = null;
				// GAMEINFOs is not replaced here, so its game_level is the value from before this
				// play.
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
					XmlSerializer xmlDeserializer = new XmlSerializer (typeof(ELLAFEN_GameEnd));
					StringReader stringReader = new StringReader (resData);
					gameData = (ELLAFEN_GameEnd)xmlDeserializer.Deserialize (stringReader);
					int preStageNum = int.Parse (PP_GamePlayDatas.GAMEINFOs.game_level);
					Debug.Log ("clear");
					// Worked example: with game_level "20" and stage 20, 20 % 10 == 0, so a free
					// key is requested. Replaying stage 10 while game_level is "20" requests none.
					if (preStageNum == PP_GamePlayDatas.GameStageNum) {
						Debug.Log ("gamelevel == stagenum");
						if (PP_GamePlayDatas.GameStageNum % 10 == 0) {
							Debug.Log ("stagenum % 10 == 0");
							Singleton<KeyboxManager>.Instance.RequestFreeKey ();
						}
					}
				} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
					gameData = new ELLAFEN_GameEnd ();
					gameData.result = "success";
					gameData.coin = PP_GamePlayDatas.GAMEINFOs.coin;
					// Clearing the stage equal to game_level advances the level by one; replaying
					// an earlier stage keeps game_level unchanged.
					if (PP_GamePlayDatas.GameStageNum == System.Convert.ToInt32 (PP_GamePlayDatas.GAMEINFOs.game_level)) {
						gameData.game_level = (System.Convert.ToInt32 (PP_GamePlayDatas.GAMEINFOs.game_level) + 1).ToString ();
						// Assumes at least three items. Reaching the unlock level of any of the
						// first three grants 1000 coins, once per level as tracked in preferences.
						if (PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs [0].unlock_level.Equals (gameData.game_level) || PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs [1].unlock_level.Equals (gameData.game_level) || PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs [2].unlock_level.Equals (gameData.game_level)) {
							if (!PP_PreferenceManager.GetBoostUnlockGuest (gameData.game_level)) {
								PP_PreferenceManager.SetBoostUnlockGuest (gameData.game_level);
								gameData.coin = (System.Convert.ToInt32 (gameData.coin) + 1000).ToString ();
							}
						}
					} else {
						gameData.game_level = PP_GamePlayDatas.GAMEINFOs.game_level;
					}
					PP_GameClearManager gameClearManager = GameObject.Find ("GameClearManager").GetComponent<PP_GameClearManager> ();
					gameData.star_point = gameClearManager.CheckStarCount ().ToString ();
					gameData.level_zone = PP_GamePlayDatas.GAMEINFOs.level_zone;
					// Worked example: clearing stage 10 with game_level "10" gives "11". Since 10
					// % 10 == 0 and 11 == 10 + 1, level_zone becomes (11 - 1) / 10 + 1 = 2 and
					// 1000 coins are added. Replaying stage 10 at game_level "15" gives no bonus.
					if (PP_GamePlayDatas.GameStageNum % 10 == 0 && System.Convert.ToInt32 (gameData.game_level) == PP_GamePlayDatas.GameStageNum + 1) {
						gameData.level_zone = ((System.Convert.ToInt32 (gameData.game_level) - 1) / 10 + 1).ToString ();
						gameData.coin = (System.Convert.ToInt32 (gameData.coin) + 1000).ToString ();
					}
					// reward_coin is derived from the star count computed just above; it is not
					// added to coin here.
					gameData.reward_coin = gameClearManager.GetRewardCoin (System.Convert.ToInt32 (gameData.star_point)).ToString ();
					// GAMEs is indexed by stage number minus one, so stage 1 is element 0. When
					// any of them is missing, these checks create the rank container, a
					// one-element RANKs array and its first entry. The guest result always lands
					// in RANKs[0].
					if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO == null) {
						PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO = new PP_RANKINFO ();
					}
					if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs == null) {
						PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs = new PP_RANK[1];
					}
					if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs [0] == null) {
						PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs [0] = new PP_RANK ();
					}
					PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs [0].star_point = gameClearManager.CheckStarCount ().ToString ();
					PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [PP_GamePlayDatas.GameStageNum - 1].RANKINFO.RANKs [0].uid = PP_GamePlayDatas.GAMEINFOs.uid;
				}
				// Reached in both states; skipped only when something above throws.
				GameObject.Find ("GameClearManager").SendMessage ("PP_Protocol_GameEnd_Response", gameData);
			} catch (System.Exception) {
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			}
		}
	}

	public static void Request(string gid, string result, string score, string sessionKey)
	{
		Result = result;
		// Captured before the state branch, so the log data is filled in guest state too, though
		// it is only posted in the DefCurrentGameState.Facebook state.
		PP_GamePlayDatas.mGameEndLogData.carddeck = 			GameObject.Find("GameMoveManager").GetComponent<PP_GameMoveManager>().CurrentMoves;
		PP_GamePlayDatas.mGameEndLogData.left_ice_bar = 		GameObject.Find("GameClearManager").GetComponent<PP_GameClearManager>().CurrentBringTargetCount;
		PP_GamePlayDatas.mGameEndLogData.left_choco = 			GameObject.Find("GameClearManager").GetComponent<PP_GameClearManager>().CurrentQuotaCount;
		PP_GamePlayDatas.mGameEndLogData.left_candy = 			GameObject.Find("GameClearManager").GetComponent<PP_GameClearManager>().CurrentBreakTargetCount;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string postURL = StaticSet.SERVER_URL + "m_xml_game_end.php";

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

			// Both platform branches add the same five keys, followed by the log fields.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
				postData.Add ("access_token", StaticSet.Access_Token);
				postData.Add ("gid", gid);
				postData.Add ("result", result);
				postData.Add ("score", score);
				postData.Add ("session_key", sessionKey);
                // Dictionary.Add throws on a duplicate key, so the log field names must differ
                // from the keys added before this call.
                SetGameEndLogData(postData);
			} else {
				postData.Add ("access_token", StaticSet.Access_Token);
				postData.Add ("gid", gid);
				postData.Add ("result", result);
				postData.Add ("score", score);
				postData.Add ("session_key", sessionKey);
                SetGameEndLogData(postData);
			}

			// For a "fail" result, the final argument passed to WebClient.Request is false instead
			// of true.
			bool isLoading = true;
			if (Result.Equals("fail")) {
				isLoading = false;
			}
			WebClient webClient = GameObject.Find ("WebClient").GetComponent<WebClient> ();
			webClient.Request (postURL, postData, Response, null, null, isLoading);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			Response (null);
		}
	}
    
	/// <summary>
	/// Appends all sixteen GameEndLogData values under keys equal to their field names, each as
	/// ToString text. It must run after Request has captured the counters.
	/// </summary>
	public static void SetGameEndLogData(Dictionary<string, string> postData)
	{
		postData.Add ("special_ball_1", PP_GamePlayDatas.mGameEndLogData.special_ball_1.ToString());
		postData.Add ("special_ball_2", PP_GamePlayDatas.mGameEndLogData.special_ball_2.ToString());
		postData.Add ("special_ball_3", PP_GamePlayDatas.mGameEndLogData.special_ball_3.ToString());
		postData.Add ("special_ball_4", PP_GamePlayDatas.mGameEndLogData.special_ball_4.ToString());
		postData.Add ("carddeck", PP_GamePlayDatas.mGameEndLogData.carddeck.ToString());
		postData.Add ("addcard", PP_GamePlayDatas.mGameEndLogData.addcard.ToString());
		postData.Add ("ingameitem1", PP_GamePlayDatas.mGameEndLogData.ingameitem1.ToString());
		postData.Add ("ingameitem2", PP_GamePlayDatas.mGameEndLogData.ingameitem2.ToString());
		postData.Add ("ingameitem3", PP_GamePlayDatas.mGameEndLogData.ingameitem3.ToString());

		postData.Add ("result_reason", PP_GamePlayDatas.mGameEndLogData.result_reason.ToString());

		postData.Add ("left_ice_bar", PP_GamePlayDatas.mGameEndLogData.left_ice_bar.ToString());
		postData.Add ("left_choco", PP_GamePlayDatas.mGameEndLogData.left_choco.ToString());
		postData.Add ("left_candy", PP_GamePlayDatas.mGameEndLogData.left_candy.ToString());

		postData.Add ("total_move_s", PP_GamePlayDatas.mGameEndLogData.total_move_s.ToString());
		postData.Add ("use_move", PP_GamePlayDatas.mGameEndLogData.use_move.ToString());

		postData.Add ("total_move_m", PP_GamePlayDatas.mGameEndLogData.total_move_m.ToString());
	}
}
////---------------------------------------------------------------| game_end.php
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_GameEnd
{
	/// <summary>
	/// XmlSerializer needs this parameterless constructor. The guest path in Response also uses it
	/// and fills only result, coin, game_level, star_point, level_zone and reward_coin, leaving the
	/// rest null.
	/// </summary>
	public ELLAFEN_GameEnd() {}
	
	[XmlAttribute] public string mid { get; set; }
	[XmlAttribute] public string uid { get; set; }
	[XmlAttribute] public string game_level { get; set; }
	[XmlAttribute] public string experience { get; set; }
	[XmlAttribute] public string star_point { get; set; }
    [XmlAttribute] public string wdate { get; set; }
	[XmlAttribute] public string coin { get; set; }
	[XmlAttribute] public string jewel { get; set; }
	[XmlAttribute] public string life { get; set; }
	[XmlAttribute] public string max_life { get; set; }
	[XmlAttribute] public string fb_credit { get; set; }
    [XmlAttribute] public string fb_fname { get; set; }
	[XmlAttribute] public string fb_name { get; set; }
	[XmlAttribute] public string fb_imgsrc { get; set; }
    [XmlAttribute] public string total_spend { get; set; }
	[XmlAttribute] public string total_play { get; set; }
	[XmlAttribute] public string neighbor_count { get; set; }
	[XmlAttribute] public string life_reward_date { get; set; }

    [XmlAttribute] public string start_unix_time { get; set; }
    [XmlAttribute] public string level_zone { get; set; }
    [XmlAttribute] public string sound_stat { get; set; }
    [XmlAttribute] public string life_process_time { get; set; }
    [XmlAttribute] public string unix_life_reward_date { get; set; }
	[XmlAttribute] public string reward_coin { get; set; }
	
	[XmlAttribute] public string result { get; set; }
}
