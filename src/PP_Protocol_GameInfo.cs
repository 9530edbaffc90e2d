/*
 * Fetches the player's full game info, installs it as PP_GamePlayDatas.GAMEINFOs, then notifies
 * the object that fits the current scene. The static IsCall flag allows only one request to be
 * outstanding. Response clears the flag after its try/catch, so even a failed reply allows the
 * next Request. In the DefCurrentGameState.Facebook state, Response also sets the event times.
 * When no local star count exists for stage 1, it rebuilds per-stage star counts from the server's
 * rank lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_GameInfo
{
	public static bool IsCall = false;

	public static void Response(string resData)
	{
		try {
            // Set before anything that can throw, so it is reset even when parsing fails.
            GamePlayDatas.LastPlayChapter = -1;
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
				XmlSerializer xmlDeserializer = new XmlSerializer (typeof(ELLAFEN));
				StringReader stringReader = new StringReader (resData);
				ELLAFEN gameData = (ELLAFEN)xmlDeserializer.Deserialize (stringReader);

				PP_GamePlayDatas.GAMEINFOs = gameData;
				if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
					HalloweenEventManager.SetEventTime(PP_GamePlayDatas.GAMEINFOs.event_halloween);
                    ThanksGivingEventManager.SetEventTime(PP_GamePlayDatas.GAMEINFOs.event_thanksgiving);

					// A zero for stage 1 is taken as empty local star data. For each game, the
					// first rank entry whose uid matches the player's is stored under that game's
					// gid.
					if (PP_PreferenceManager.GetStarCount(1) == 0) {
						if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length > 0) {
							int starCount = 0;
							foreach (PP_GAME gameDataTemp in PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs) {
								if (gameDataTemp.RANKINFO != null) {
									foreach (PP_RANK rankData in gameDataTemp.RANKINFO.RANKs) {
										if (rankData.uid.Equals (PP_GamePlayDatas.GAMEINFOs.uid)) {
											starCount = int.Parse(rankData.star_point);
											PP_PreferenceManager.SetStarCount(System.Convert.ToInt32(gameDataTemp.gid), starCount);
											break;
										}
									}
								}
							}
						}
					}
				}

				SetCrossPromotionInfo ();

				// Loader and WorldMap scenes get a message. Any other scene saves game_level as
				// the last cleared stage and reloads the world map.
				if (PP_SceneManager.CurrentSceneName.Equals ("Loader")) {
					GameObject.Find ("BT_Play").SendMessage ("PP_Protocol_GameInfo_Response");
				} else if (PP_SceneManager.CurrentSceneName.Equals ("WorldMap")) {
					GameObject.Find ("SyncManager").SendMessage ("PP_Protocol_GameInfo_Response");

					if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
						PP_Protocol_Log.Request ("m_facebooklogin_nf");
					}
				} else {
					PP_PreferenceManager.SetLastClearStageNum (int.Parse (PP_GamePlayDatas.GAMEINFOs.game_level));
					GameObject.Find ("PP_SceneManager").GetComponent<PP_SceneManager> ().ReloadWorldMap ();
				}
			}
            // Runs in both states. In guest state it reads whatever GAMEINFOs already holds, and a
            // null there throws into the catch.
            foreach (PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
            {
                if (tbox.opened.Equals("false") && tbox.free_key_waiting_time != null && !tbox.free_key_waiting_time.Equals("0"))
                {
                    Debug.Log("gameInfo: " + tbox.free_key_waiting_time);
                }
            }
		} catch (System.Exception) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}

		IsCall = false;
	}
    
	public static void SetCrossPromotionInfo()
	{
	}
	
	public static void Request()
	{
		// Calls made while a request is pending are dropped, not queued.
		if (!IsCall) {
			IsCall = true;
		
			string postURL = StaticSet.SERVER_URL+"m_xml_gameinfo.php";
			
			Dictionary<string, string> postData = new Dictionary<string, string>();
			if (Application.platform == RuntimePlatform.Android) {
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
					postData.Add ("device", "aws");
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
					postData.Add ("device", "android");

			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				postData.Add ("device", "ios");
			}
			postData.Add("version", StaticSet.GAMEVER);

			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				// zip=1 is sent only from macOS editor and player builds.
				postData.Add("zip", "1");
			}
			else
			{
				postData.Add("access_token", StaticSet.Access_Token);
			}
			
			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
			webClient.Request(postURL, postData, Response, null, null);
		}
	}
}
