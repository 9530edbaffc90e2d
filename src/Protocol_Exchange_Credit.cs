/*
 * Spends credit on an item through m_xml_exchange_credit.php and routes the reply to the caller
 * that asked. Request stores a caller tag in the static type field, then posts access_token,
 * target_item and target_id. Response parses the OBTAREX reply, which carries player attributes
 * and an ITEMINFO element, and picks a handler from type. Because type is one shared static field,
 * a second Request sent before the first reply arrives replaces the tag, and both replies are then
 * routed by the newer tag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using Holoville;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Protocol_Exchange_Credit {

	/// <summary>
	/// Caller tag shared between Request and Response. It starts empty, so a reply that arrives
	/// with no prior Request matches no branch.
	/// </summary>
	static string type = string.Empty;
	static WebClient.ResponseDelegate responseDelegate;
	public Protocol_Exchange_Credit()
	{
	}
	
	public static void Request(string target_item, string target_id, string type)
	{
		// Set before the request goes out, because Response reads it to choose the receiver.
		Protocol_Exchange_Credit.type = type;
		
		string PostUrl = StaticSet.SERVER_URL + "m_xml_exchange_credit.php";
		Dictionary<string, string> PostKeyValue = new Dictionary<string, string>();
		
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("target_item", target_item);
			PostKeyValue.Add("target_id", target_id);
		}
		else
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("target_item", target_item);
			PostKeyValue.Add("target_id", target_id);
		}
		
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(PostUrl, PostKeyValue, Response, null, null);
	}
	
	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Exchange_Credit.xml", resData);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX_Exchange_Credit));
		OBTAREX_Exchange_Credit OBTAREX_Resault = (OBTAREX_Exchange_Credit)serializer.Deserialize(new StringReader(resData));
		
		// Popup_RankAndStage goes to that popup's handler. GamePlay_ItemManager goes to the item
		// manager's exchange handler, and BuyItemInGamePlay goes to the same object's bottom-item
		// handler. A tag not listed here reaches no handler.
		if (type.Equals("Popup_Coin"))
		{
		}
		else if (type.Equals("Popup_Life"))
		{
		}
		else if (type.Equals("Popup_RankAndStage"))
		{
			GameObject.Find("Popup_RankAndStage").GetComponent<Popup_RankAndStage>().Response_Protocol_Exchange_Credit(OBTAREX_Resault);
		}
		else if (type.Equals("GamePlay_ItemManager"))
		{
			GameObject.Find("GamePlay_ItemManager").GetComponent<GamePlay_ItemManager>().Response_Protocol_Exchange_Credit(OBTAREX_Resault);
		}
		else if (type.Equals("BuyItemInGamePlay"))
		{
			GameObject.Find("GamePlay_ItemManager").GetComponent<GamePlay_ItemManager>().Response_Protocol_Exchange_Credit_BottomItem(OBTAREX_Resault);
		}
	}
}

/// <summary>
/// Reply model. Every attribute, counts and dates included, is kept as a string, so receivers parse
/// numbers themselves; ITEMINFO is read from a child element.
/// </summary>
[XmlRoot("OBTAREX")]
public class OBTAREX_Exchange_Credit
{
	[XmlAttribute]
	public string level_zone { get; set; }
    [XmlAttribute]
    public string sound_stat { get; set; }
    [XmlAttribute]
    public string life_process_time { get; set; }
    [XmlAttribute]
    public string unix_life_reward_date { get; set; }
    [XmlAttribute]
    public string total_spend { get; set; }
    [XmlAttribute]
    public string total_play { get; set; }
    [XmlAttribute]
    public string neighbor_count { get; set; }
    [XmlAttribute]
    public string life_reward_date { get; set; }
    [XmlAttribute]
    public string start_unix_time { get; set; }
    [XmlAttribute]
    public string mid { get; set; }
    [XmlAttribute]
    public string uid { get; set; }
    [XmlAttribute]
    public string game_level { get; set; }
    [XmlAttribute]
    public string star_point { get; set; }
    [XmlAttribute]
    public string wdate { get; set; }
    [XmlAttribute]
    public string coin { get; set; }
    [XmlAttribute]
    public string credit { get; set; }
    [XmlAttribute]
    public string life { get; set; }
    [XmlAttribute]
    public string max_life { get; set; }
    [XmlAttribute]
    public string fb_fname { get; set; }
    [XmlAttribute]
    public string fb_name { get; set; }
    [XmlAttribute]
    public string fb_imgsrc { get; set; }

    [XmlElement]
    public ITEMINFO ITEMINFO { get; set; }
}
