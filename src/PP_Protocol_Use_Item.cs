/*
 * Spends an item. In the Facebook state, Request posts target_id and ticket to the use-item
 * endpoint, and Response passes the parsed ELLAFEN_UseItem to the stored target. For Guest there
 * is no server: Response lowers the matching item's leftCount in PP_GamePlayDatas, saves device
 * data and sends the whole ITEMINFO back wrapped in a new ELLAFEN_UseItem. Both paths then hide
 * the loading indicator, and any exception hides it and sends NetworkFail.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class PP_Protocol_Use_Item {
	/// <summary>
	/// A null target name skips every callback and, for Guest, also skips the local decrement and
	/// save; only the loading indicator is hidden.
	/// </summary>
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;

	public static void Request (string target_id, string ticket, string _SendGameObjectName, string _SendGameObjectMethod) {
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			string URL = StaticSet.SERVER_URL + "m_xml_use_item.php";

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
			postData.Add("target_id", target_id);
			postData.Add("ticket", ticket);

			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
			webClient.Request(URL, postData, Response);
		} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
			Response (null);
		}
	}

	public static void Response (string resData) {
		// Save File
		if (Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Use_Item.xml", resData);
		}

		try {
			ELLAFEN_UseItem UseItemData = null;

			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
				XmlSerializer xml = new XmlSerializer(typeof(ELLAFEN_UseItem));
				UseItemData = (ELLAFEN_UseItem)xml.Deserialize(new StringReader(resData));

				// 로컬 게임 수정
				if (SendGameObjectName != null) {
					GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod, UseItemData);
				}
			} else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
				// 로컬 게임 수정
				if (SendGameObjectName != null) {
					// The button name selects the item: hammer is iid 5, wand is 6, swap is 7.
					// Only the first row with that iid changes; for example, leftCount "2" becomes
					// "1". Any other name changes no count but still saves and replies.
					if (SendGameObjectName.Equals("PP_BT_Itm_hammer")) {
						for (int i=0; i<PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++) {
							if (PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("5")) {
								PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) - 1).ToString();
								break;
							}
						}
					} else if (SendGameObjectName.Equals("PP_BT_Itm_wand")) {
						for (int i=0; i<PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++) {
							if (PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("6")) {
								PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) - 1).ToString();
								break;
							}
						}
					} else if (SendGameObjectName.Equals("PP_BT_Itm_swap")) {
						for (int i=0; i<PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++) {
							if (PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("7")) {
								PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) - 1).ToString();
								break;
							}
						}
					}

					// Saved after the decrement so the device copy holds the new count before the
					// receiver sees it.
					SyncManager.SaveDeviceGameData();

					UseItemData = new ELLAFEN_UseItem();
					// Only ITEMINFO is filled in, so the receiver gets the full local item list,
					// not just the used item.
					UseItemData.ITEMINFO = PP_GamePlayDatas.GAMEINFOs.ITEMINFO;
				
					GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod, UseItemData);
				}
			}

			// Runs on both successful paths, including when no target was named.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		} catch (System.Exception e) {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			GameObject.Find(SendGameObjectName).SendMessage("NetworkFail");
		}
	}
}
