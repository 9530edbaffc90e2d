/*
 * Spends jewels on coins, lives, moves, boosters or box keys, either through the server or, for
 * guests, by computing the new balances locally. Request stores the requested kind in Type and the
 * count in Target_Count, then maps the kind to the server's item category. In Facebook state it
 * posts the form to WebClient with Response as the callback; in Guest state it calls
 * Response(null) directly. Response parses the server's XML or builds a SOLITAIRE_Exchange_Jewel
 * from the local price tables, then routes the result by Type to a named scene object's
 * Response_Protocol_Exchange_Jewel method. Type, Target_Count and coinType are static, so each new
 * Request overwrites them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class Protocol_Exchange_Jewel
{
	/// <summary>
	/// Holds the kind exactly as the caller gave it, before Request remaps it, so Response can tell
	/// halloweencoin from coin and route each kind to its own object.
	/// </summary>
	public static string Type = null;
	/// <summary>
	/// Besides being sent as target_count, this is the jewel cost that the guest boxkey path
	/// subtracts.
	/// </summary>
	public static string Target_Count = null;

	/// <summary>
	/// Guest coin purchases pick the COINPRICE row whose lid equals this value; it starts at 0.
	/// </summary>
	public static int coinType = 0;

	/// <summary>
	/// target_item must be non-null, since Equals is called on it. In any sync state other than
	/// Facebook or Guest, nothing is sent and Response is never called.
	/// </summary>
	public static void Request (string target_item, string target_id, string target_count)
	{
		Type = target_item;
		Target_Count = target_count;

		// The move and booster kinds become item, halloweencoin becomes coin, and halloweenlife
		// becomes life; coin, life, boxkey and any other value pass through unchanged. Example:
		// magic_wand is posted as target_item=item with the caller's target_id.
		if(target_item.Equals("+5moves"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("+5movesNoMoreMoves"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("+5times"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("magic_clock"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("magic_wand"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("magic_hammer"))
		{
			target_item = "item";
		}
		else if(target_item.Equals("halloweencoin"))
		{
			target_item = "coin";
		}
		else if(target_item.Equals("halloweenlife"))
		{
			target_item = "life";
		}
		
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_xml_exchange_jewel.php";

			Dictionary<string, string> dic = new Dictionary<string, string>();
			if(Application.platform == RuntimePlatform.Android) {
				if(StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon) {
					dic.Add("device", "aws");
				}
				else if(StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google) {
					dic.Add("device", "android");
				}
			} else if(Application.platform == RuntimePlatform.IPhonePlayer){
				dic.Add("device", "ios");
			}

			dic.Add("access_token", StaticSet.Access_Token);
			dic.Add("target_item", target_item);
			dic.Add("target_id", target_id);
			// target_count is omitted from the form when null.
			if(target_count != null)
			{
				dic.Add("target_count", target_count);
			}
			dic.Add("version", StaticSet.GAMEVER);
			WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
			webClient.Request(url, dic, Response, null, null);
		}
		else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest){
			// Guests skip the network: Response runs at once with no reply text and builds the
			// result from local data.
			Response(null);
		}
	}

	/// <summary>
	/// resData is null in guest mode, and it is parsed only in Facebook state.
	/// </summary>
	public static void Response ( string resData ) {
		if(Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Exchange_Jewel.xml", resData);
		}

		try{
			SOLITAIRE_Exchange_Jewel socialInfo = null;
			if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SOLITAIRE_Exchange_Jewel));
				socialInfo = ( SOLITAIRE_Exchange_Jewel ) serializer.Deserialize(XmlReader.Create(new System.IO.StringReader(resData)));
			}
			else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest){
				// In guest mode each branch starts a new result and subtracts a price from the
				// current jewel balance; if no price row matches, the result keeps null coin and
				// jewel. A kind with no branch here leaves socialInfo null.
				if(Type.Equals("coin"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_COINPRICE COINPRICENode in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
					{
						// Example: with coin 100 and jewel 30, a matching row of coin 500 and
						// price 10 gives a result of coin 600 and jewel 20.
						if(Convert.ToInt32(COINPRICENode.lid) == coinType)
						{
							socialInfo.coin = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin) + Convert.ToInt32(COINPRICENode.coin)).ToString();
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(COINPRICENode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("halloweencoin"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_COINPRICE COINPRICENode in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
					{
						if(Convert.ToInt32(COINPRICENode.lid) == coinType)
						{
							socialInfo.coin = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin) + Convert.ToInt32(COINPRICENode.coin)).ToString();
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(COINPRICENode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("life"))
				{
					// The lives option is read from the PopUp_Heart component on Popup_BuyLives,
					// so that object must be in the scene at this moment.
					int addHeartType = GameObject.Find("Popup_BuyLives").GetComponent<PopUp_Heart>().addHeartType;
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_LIFEPRICE LIFEPRICENode in PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs)
					{
						if(Convert.ToInt32(LIFEPRICENode.lid) == addHeartType)
						{
							// The lives are added by the popup; coin stays as it is.
							socialInfo.coin = PP_GamePlayDatas.GAMEINFOs.coin;
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(LIFEPRICENode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("halloweenlife"))
				{
					// Same lookup as the life branch, but the option comes from the Halloween life
					// shop popup.
					int addHeartType = GameObject.Find("Popup_Halloween_lifeShop").GetComponent<Popup_Halloween_lifeShop>().addHeartType;
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_LIFEPRICE LIFEPRICENode in PP_GamePlayDatas.GAMEINFOs.LIFEPRICEINFO.LIFEPRICEs)
					{
						if(Convert.ToInt32(LIFEPRICENode.lid) == addHeartType)
						{
							socialInfo.coin = PP_GamePlayDatas.GAMEINFOs.coin;
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(LIFEPRICENode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("+5moves"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_ITEM ITEMNode in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
					{
						// Both +5moves and +5movesNoMoreMoves are priced by the item with iid 15;
						// only jewel is filled in.
						if(ITEMNode.iid.Equals("15"))
						{
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(ITEMNode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("+5movesNoMoreMoves"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_ITEM ITEMNode in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
					{
						if(ITEMNode.iid.Equals("15"))
						{
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(ITEMNode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("+5times"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					foreach(PP_ITEM ITEMNode in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
					{
						// +5times is priced by the item with iid 14.
						if(ITEMNode.iid.Equals("14"))
						{
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(ITEMNode.price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("magic_clock"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					for(int i =0; i< PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++)
					{
						// Booster branches also change game data: the clock (iid 7), wand (iid 6)
						// and hammer (iid 5) add 3 to leftCount in the global item list before any
						// receiver runs. Example: leftCount "2" becomes "5".
						if(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("7"))
						{
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) + 3).ToString();
							// Hands back the global item list after its count was raised.
							socialInfo.ITEMINFO = PP_GamePlayDatas.GAMEINFOs.ITEMINFO;
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("magic_wand"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					for(int i =0; i< PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++)
					{
						if(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("6"))
						{
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) + 3).ToString();
							socialInfo.ITEMINFO = PP_GamePlayDatas.GAMEINFOs.ITEMINFO;
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("magic_hammer"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					for(int i =0; i< PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++)
					{
						if(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].iid.Equals("5"))
						{
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].leftCount) + 3).ToString();
							socialInfo.ITEMINFO = PP_GamePlayDatas.GAMEINFOs.ITEMINFO;
							socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i].price)).ToString();
							break;
						}
					}
				}
				else if(Type.Equals("boxkey"))
				{
					socialInfo = new SOLITAIRE_Exchange_Jewel();
					// For boxkey the jewel cost is Target_Count itself; Convert.ToInt32 turns a
					// null string into 0, which leaves jewel unchanged.
					socialInfo.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - Convert.ToInt32(Target_Count)).ToString();
				}
			}
			// Routing uses the original kind in both states, and the three boosters share
			// Popup_BuyBooster. A kind with no branch sends nothing, yet the loading indicator is
			// still hidden below.
			if(Type.Equals("life"))
			{
				GameObject.Find("Popup_BuyLives").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("halloweenlife"))
			{
				GameObject.Find("Popup_Halloween_lifeShop").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("halloweencoin"))
			{
				GameObject.Find("Popup_Halloween_coinShop").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("coin"))
			{
				GameObject.Find("Popup_BuyCoins").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("+5moves"))
			{
				GameObject.Find("GameMoveManager").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("+5movesNoMoreMoves"))
			{
				GameObject.Find("Slide_NoMoreMoves").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("+5times"))
			{
				GameObject.Find("Slide_BombExplode").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("magic_clock"))
			{
				GameObject.Find("Popup_BuyBooster").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("magic_wand"))
			{
				GameObject.Find("Popup_BuyBooster").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("magic_hammer"))
			{
				GameObject.Find("Popup_BuyBooster").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}
			else if(Type.Equals("boxkey"))
			{
				GameObject.Find("Popup_UnlockNextStage").SendMessage("Response_Protocol_Exchange_Jewel", socialInfo);
			}

			// Reached only when parsing, the guest computation and every object lookup succeed.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		} catch(Exception ex){
			// Catches, for example, a FormatException from a non-numeric price or balance, or a
			// NullReferenceException when a named object is not in the scene.
			Debug.Log("ex = " + ex);
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// Root of the server reply; guest mode fills only coin, jewel and ITEMINFO and leaves every other
/// attribute null.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Exchange_Jewel
{
	[XmlAttribute]
	public string mid{ get; set; }

	[XmlAttribute]
	public string uid{ get; set; }

	[XmlAttribute]
	public string game_level{ get; set; }

	[XmlAttribute]
	public string experience{ get; set; }

	[XmlAttribute]
	public string star_point{ get; set; }

	[XmlAttribute]
	public string wdate{ get; set; }

	[XmlAttribute]
	public string coin{ get; set; }

	[XmlAttribute]
	public string jewel{ get; set; }

	[XmlAttribute]
	public string life{ get; set; }

	[XmlAttribute]
	public string max_life{ get; set; }

	[XmlAttribute]
	public string fb_credit{ get; set; }

	[XmlAttribute]
	public string fb_fname{ get; set; }

	[XmlAttribute]
	public string fb_name{ get; set; }

	[XmlAttribute]
	public string fb_imgsrc{ get; set; }

	[XmlAttribute]
	public string total_spend{ get; set; }

	[XmlAttribute]
	public string total_play{ get; set; }

	[XmlAttribute]
	public string neighbor_count{ get; set; }

	[XmlAttribute]
	public string life_reward_date{ get; set; }

	[XmlAttribute]
	public string start_unix_time{ get; set; }

	[XmlAttribute]
	public string level_zone{ get; set; }

	[XmlAttribute]
	public string sound_stat{ get; set; }

	[XmlAttribute]
	public string life_process_time{ get; set; }

	[XmlAttribute]
	public string unix_life_reward_date{ get; set; }

	/// <summary>
	/// Set by the guest booster branches, or read from the ITEMINFO child element of the reply in
	/// Facebook state.
	/// </summary>
	[XmlElement("ITEMINFO")]
	public PP_ITEMINFO ITEMINFO { get; set; }
}
