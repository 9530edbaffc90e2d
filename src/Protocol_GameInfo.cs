/*
 * Fetches the player's game data and keeps it for the rest of the game. Request posts the access
 * token to the gameinfo endpoint through the scene's WebClient component and hands it Response as
 * the callback. Response parses the XML body into an OBTAREX tree and stores the tree in
 * GamePlayDatas.GAMEINFOs. Only after that does it message the BT_Play object, so the receiver
 * reads the new data from there instead of getting it passed in. The remaining classes give the
 * reply's shape: root attributes, twelve section elements, and under most sections a flat list of
 * repeated child elements whose values are all kept as strings.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Protocol_GameInfo {
	public Protocol_GameInfo() {
	}

	/// <summary>
	/// Request returns nothing and stores nothing; the result comes back later through Response.
	/// </summary>
	public static void Request() {
		string resUrl = StaticSet.SERVER_URL+"m_xml_gameinfo.php";
		
		Dictionary<string, string> _params = new Dictionary<string, string>();
		
		// Both branches add the same single parameter, so on every platform the request carries
		// only access_token.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			_params.Add("access_token", StaticSet.Access_Token);
		}
		else {
			_params.Add("access_token", StaticSet.Access_Token);
		}
		
		// Needs an active GameObject named WebClient that has a WebClient component; if Find
		// returns null, GetComponent throws a NullReferenceException and no request is sent.
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(resUrl, _params, new WebClient.ResponseDelegate(Response));
	}
	
	/// <summary>
	/// Called by WebClient with the raw reply body, which must be XML whose root is OBTAREX.
	/// </summary>
	public static void Response(string resData) {
		// Only in the macOS editor, a copy of the raw reply is written to a fixed local file
		// before parsing, so the copy exists even when parsing then fails.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/GameInfo.xml", resData);
		}
		
		// A new serializer for OBTAREX is built for each reply; its element and attribute names
		// come from the attributes on the classes below.
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX));
		StringReader sr = new StringReader(resData);
		// Wrapping the string in an XmlTextReader lets the resolver be set before any reading
		// starts.
		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(sr);
		// With no resolver, external resources named in the reply, such as a DTD or external
		// entities, are not fetched, so parsing uses only the text in resData.
		reader.XmlResolver = null;
		// Malformed XML, or a root other than OBTAREX, makes Deserialize throw. In that case the
		// stored data is not replaced and BT_Play is never notified.
		OBTAREX xmlParser = (OBTAREX)serializer.Deserialize(reader);
        reader.Close();
		sr.Close();
		
		// The whole previous tree is replaced, not merged; a reply that lacks a section leaves
		// that section null in the stored data even if an earlier reply had it.
		GamePlayDatas.GAMEINFOs = xmlParser;
		
		// SendMessage calls Protocol_GameInfo_Response with no argument on each component of
		// BT_Play; if Find returns null, this line throws after the new data has already been
		// stored.
		GameObject.Find("BT_Play").SendMessage("Protocol_GameInfo_Response");
	}
}


/// <summary>
/// With no name given, the root element name comes from the class name, OBTAREX. Child elements or
/// attributes missing from the reply leave their properties null.
/// </summary>
[XmlRootAttribute]
public class OBTAREX {
	/// <summary>
	/// With no name given, each child element's name is the property name, so a GAMEINFO element
	/// fills the GAMEINFO property.
	/// </summary>
	[XmlElement]
	public GAMEINFO GAMEINFO { get; set; }
	[XmlElement]
	public ITEMINFO ITEMINFO { get; set; }
	[XmlElement]
	public MESSAGEINFO MESSAGEINFO { get; set; }
	[XmlElement]
	public OPTIONINFO OPTIONINFO { get; set; }
	[XmlElement]
	public BLOCKINFO BLOCKINFO { get; set; }
	[XmlElement]
	public BLOCKTYPEINFO BLOCKTYPEINFO { get; set; }
	[XmlElement]
	public GAMETEXTINFO GAMETEXTINFO { get; set; }
	[XmlElement]
	public STAGEINFO STAGEINFO { get; set; }
	[XmlElement]
	public TUTORIALINFO TUTORIALINFO { get; set; }
	[XmlElement]
	public COINPRICEINFO COINPRICEINFO { get; set; }
	[XmlElement]
	public LIFEPRICEINFO LIFEPRICEINFO { get; set; }
	[XmlElement]
	public FRIENDSINFO FRIENDSINFO { get; set; }
	/// <summary>
	/// Root attributes are read as text: an attribute written as life="5" is stored as the string
	/// "5", and callers must parse numbers themselves.
	/// </summary>
	[XmlAttributeAttribute]
	public string total_play { get; set; }
	[XmlAttributeAttribute]
	public string neighbor_count { get; set; }
	[XmlAttributeAttribute]
	public string life { get; set; }
	[XmlAttributeAttribute]
	public string mid { get; set; }
	[XmlAttributeAttribute]
	public string total_spend { get; set; }
	[XmlAttributeAttribute]
	public string days { get; set; }
	[XmlAttributeAttribute]
	public string life_reward_date { get; set; }
	[XmlAttributeAttribute]
	public string sound_stat { get; set; }
	[XmlAttributeAttribute]
	public string life_process_time { get; set; }
	[XmlAttributeAttribute]
	public string start_unix_time { get; set; }
	[XmlAttributeAttribute]
	public string uid { get; set; }
	[XmlAttributeAttribute]
	public string game_level { get; set; }
	[XmlAttributeAttribute]
	public string coin { get; set; }
	[XmlAttributeAttribute]
	public string wdate { get; set; }
	[XmlAttributeAttribute]
	public string max_life { get; set; }
	[XmlAttributeAttribute]
	public string fb_name { get; set; }
	[XmlAttributeAttribute]
	public string level_zone { get; set; }
	[XmlAttributeAttribute]
	public string star_point { get; set; }
	[XmlAttributeAttribute]
	public string credit { get; set; }
	[XmlAttributeAttribute]
	public string fb_fname { get; set; }
	[XmlAttributeAttribute]
	public string unix_life_reward_date { get; set; }
	[XmlAttributeAttribute]
	public string dailyspin { get; set; }
	[XmlAttributeAttribute]
	public string dailyspin_leftTime { get; set; }
}

/// <summary>
/// XmlElement on an array flattens the list: each GAME element directly under GAMEINFO becomes one
/// entry, in document order, and with no GAME elements the array is left null rather than empty.
/// </summary>
public class GAMEINFO {
	[XmlElement("GAME")]
	public GAME[] GAMEs { get; set; }
}

/// <summary>
/// The other list sections, apart from MESSAGEINFO, follow the same pattern, each with its own
/// child element name.
/// </summary>
public class ITEMINFO {
	[XmlElement("ITEM")]
	public ITEM[] ITEMs { get; set; }
}

public class MESSAGEINFO {
	/// <summary>
	/// The reply's element names contain hyphens, which C# identifiers cannot hold, so each name is
	/// given explicitly and mapped to a property with an underscore.
	/// </summary>
	[XmlElement("MESSAGE-REQ")]
	public MESSAGE_REQ MESSAGE_REQ { get; set; }
	/// <summary>
	/// All three properties use the MESSAGE_REQ type, so each of the three elements is read as a
	/// flat list of MESSAGE children.
	/// </summary>
	[XmlElement("MESSAGE-RES")]
	public MESSAGE_REQ MESSAGE_RES { get; set; }
	[XmlElement("MESSAGE-NOR")]
	public MESSAGE_REQ MESSAGE_NOR { get; set; }
}

public class OPTIONINFO {
	[XmlElement("OPTION")]
	public OPTION[] OPTIONs { get; set; }
}

public class BLOCKINFO {
	[XmlElement("BLOCK")]
	public BLOCK[] BLOCKs { get; set; }
}

public class BLOCKTYPEINFO {
	[XmlElement("BLOCKTYPE")]
	public BLOCKTYPE[] BLOCKTYPEs { get; set; }
}

public class GAMETEXTINFO {
	[XmlElement("GAMETEXT")]
	public GAMETEXT[] GAMETEXTs { get; set; }
}

public class STAGEINFO {
	[XmlElement("STAGE")]
	public STAGE[] STAGEs { get; set; }
}

public class TUTORIALINFO {
	[XmlElement("TUTORIAL")]
	public TUTORIAL[] TUTORIALs { get; set; }
}

public class COINPRICEINFO {
	[XmlElement("COINPRICE")]
	public COINPRICE[] COINPRICEs { get; set; }
}

public class LIFEPRICEINFO {
	[XmlElement("LIFEPRICE")]
	public LIFEPRICE[] LIFEPRICEs { get; set; }
}

public class FRIENDSINFO {
	[XmlElement("FRIENDS")]
	public FRIENDS[] FRIENDSs { get; set; }
}

/// <summary>
/// One GAME entry: its attributes are read as strings, and its single nested RANKINFO element holds
/// that entry's list of RANK elements.
/// </summary>
public class GAME {
	[XmlElement]
	public RANKINFO RANKINFO { get; set; }
	[XmlAttributeAttribute]
	public string gid { get; set; }
	[XmlAttributeAttribute]
	public string game_level { get; set; }
	[XmlAttributeAttribute]
	public string area_id { get; set; }
	[XmlAttributeAttribute]
	public string cube_map_type { get; set; }
	[XmlAttributeAttribute]
	public string cube_map_image { get; set; }
	[XmlAttributeAttribute]
	public string pollution { get; set; }
	[XmlAttributeAttribute]
	public string pollutionRemoveGoal { get; set; }
	[XmlAttributeAttribute]
	public string clearScore { get; set; }
	[XmlAttributeAttribute]
	public string collectMaterial { get; set; }
	[XmlAttributeAttribute]
	public string removeCubePer { get; set; }
	[XmlAttributeAttribute]
	public string star_point_1 { get; set; }
	[XmlAttributeAttribute]
	public string star_point_2 { get; set; }
	[XmlAttributeAttribute]
	public string star_point_3 { get; set; }
	[XmlAttributeAttribute]
	public string star_reward_1 { get; set; }
	[XmlAttributeAttribute]
	public string star_reward_2 { get; set; }
	[XmlAttributeAttribute]
	public string star_reward_3 { get; set; }
	/// <summary>
	/// checked is a C# keyword, so the attribute is named explicitly and the property is
	/// att_checked; OBTAREX_GameEnd maps the same attribute to tp_checked.
	/// </summary>
	[XmlAttributeAttribute("checked")]
	public string att_checked { get; set; }
	[XmlAttributeAttribute]
	public string map_x { get; set; }
	[XmlAttributeAttribute]
	public string map_y { get; set; }
	[XmlAttributeAttribute]
	public string isDrop { get; set; }
	[XmlAttributeAttribute]
	public string moveCount { get; set; }
	[XmlAttributeAttribute]
	public string cubeType { get; set; }
	[XmlAttributeAttribute]
	public string cubeImage { get; set; }
	[XmlAttributeAttribute]
	public string typePer { get; set; }
	[XmlAttributeAttribute]
	public string imagePer { get; set; }
	[XmlAttributeAttribute]
	public string rocketpoint { get; set; }
}

/// <summary>
/// Same flattened pattern as the top-level sections, one level deeper, so ranks are reached through
/// GAMEINFO.GAMEs[i].RANKINFO.RANKs.
/// </summary>
public class RANKINFO {
	[XmlElement("RANK")]
	public RANK[] RANKs { get; set; }
}

public class ITEM
{
	[XmlAttributeAttribute]
	public string item_name { get; set; }
    [XmlAttributeAttribute]
	public string left_count { get; set; }
	[XmlAttributeAttribute]
	public string unlock_star_point { get; set; }
	[XmlAttributeAttribute]
	public string onsale { get; set; }
	[XmlAttributeAttribute]
	public string imgsrc { get; set; }
	[XmlAttributeAttribute]
	public string param_count { get; set; }
	[XmlAttributeAttribute]
	public string left_time { get; set; }
	[XmlAttributeAttribute]
	public string pos_y { get; set; }
	[XmlAttributeAttribute]
	public string price_type { get; set; }
	[XmlAttributeAttribute]
	public string itid { get; set; }
	[XmlAttributeAttribute]
	public string valid_day { get; set; }
	[XmlAttributeAttribute]
	public string message { get; set; }
	[XmlAttributeAttribute]
	public string item_index { get; set; }
	[XmlAttributeAttribute]
	public string pos_x { get; set; }
	[XmlAttributeAttribute]
	public string unlock_level { get; set; }
	[XmlAttributeAttribute]
	public string price { get; set; }
	[XmlAttributeAttribute]
	public string iid { get; set; }
	[XmlAttributeAttribute]
	public string icon_id { get; set; }
	[XmlAttributeAttribute]
	public string suggest_msg { get; set; }
	[XmlAttributeAttribute]
	public string description { get; set; }
}

public class OPTION
{
	[XmlAttributeAttribute]
	public string option_id { get; set; }
    [XmlAttributeAttribute]
	public string option_value { get; set; }
	[XmlAttributeAttribute]
	public string oid { get; set; }
	[XmlAttributeAttribute]
	public string usage { get; set; }
}

public class BLOCK
{
	[XmlAttributeAttribute]
	public string bid { get; set; }
    [XmlAttributeAttribute]
	public string name { get; set; }
	[XmlAttributeAttribute]
	public string type { get; set; }
}

public class BLOCKTYPE
{
	[XmlAttributeAttribute]
	public string interation { get; set; }
    [XmlAttributeAttribute]
	public string clustering { get; set; }
	[XmlAttributeAttribute]
	public string hit { get; set; }
	[XmlAttributeAttribute]
	public string btid { get; set; }
	[XmlAttributeAttribute]
	public string move { get; set; }
	[XmlAttributeAttribute]
	public string type { get; set; }
	[XmlAttributeAttribute]
	public string destroy { get; set; }
	[XmlAttributeAttribute]
	public string pollution { get; set; }
}

public class MESSAGE_REQ
{
	[XmlElement("MESSAGE")]
	public MESSAGE[] MESSAGEs { get; set; }
}

public class MESSAGE_RES
{
	[XmlElement("MESSAGE")]
	public MESSAGE[] MESSAGEs { get; set; }
}

public class MESSAGE_NOR
{
	[XmlElement("MESSAGE")]
	public MESSAGE[] MESSAGEs { get; set; }
}

public class GAMETEXT
{
	[XmlAttributeAttribute]
	public string id { get; set; }
    [XmlAttributeAttribute]
	public string textID { get; set; }
	[XmlAttributeAttribute]
	public string game_text { get; set; }
}

/// <summary>
/// Attributes are matched by name, not by position, so the order of the properties here need not
/// follow the reply.
/// </summary>
public class STAGE
{
	[XmlAttributeAttribute]
	public string ingame { get; set; }
	[XmlAttributeAttribute]
	public string obj_2_script { get; set; }
    [XmlAttributeAttribute]
	public string obj_3_post { get; set; }
	[XmlAttributeAttribute]
	public string epilogue_image { get; set; }
    [XmlAttributeAttribute]
	public string obj_1_script { get; set; }
	[XmlAttributeAttribute]
	public string obj_2_post { get; set; }
    [XmlAttributeAttribute]
	public string map_position { get; set; }
	[XmlAttributeAttribute]
	public string landmark_img_dis { get; set; }
    [XmlAttributeAttribute]
	public string world_map { get; set; }
	[XmlAttributeAttribute]
	public string molehole_type { get; set; }
    [XmlAttributeAttribute]
	public string obj_1_post { get; set; }
	[XmlAttributeAttribute]
	public string sid { get; set; }
    [XmlAttributeAttribute]
	public string landmark_img_en { get; set; }
	[XmlAttributeAttribute]
	public string obj_3_pre { get; set; }
    [XmlAttributeAttribute]
	public string obj_2_pre { get; set; }
	[XmlAttributeAttribute]
	public string obj_3_script { get; set; }
    [XmlAttributeAttribute]
	public string obj_1_pre { get; set; }
	[XmlAttributeAttribute]
	public string name { get; set; }
    [XmlAttributeAttribute]
	public string epilogue_message { get; set; }
}

public class TUTORIAL
{
	[XmlAttributeAttribute]
	public string need_item_id { get; set; }
	[XmlAttributeAttribute]
	public string use_button { get; set; }
    [XmlAttributeAttribute]
	public string icon_id { get; set; }
	[XmlAttributeAttribute]
	public string need_coin { get; set; }
    [XmlAttributeAttribute]
	public string gid { get; set; }
	[XmlAttributeAttribute]
	public string location { get; set; }
    [XmlAttributeAttribute]
	public string text { get; set; }
	[XmlAttributeAttribute]
	public string need_item_count { get; set; }
    [XmlAttributeAttribute]
	public string icon_y { get; set; }
	[XmlAttributeAttribute]
	public string t_order { get; set; }
    [XmlAttributeAttribute]
	public string tid { get; set; }
	[XmlAttributeAttribute]
	public string icon_x { get; set; }
}

public class COINPRICE
{
	[XmlAttributeAttribute]
	public string icon_id { get; set; }
	[XmlAttributeAttribute]
	public string lid { get; set; }
    [XmlAttributeAttribute]
	public string coin { get; set; }
	[XmlAttributeAttribute]
	public string price { get; set; }
}

/// <summary>
/// COINPRICE and LIFEPRICE share icon_id, lid and price; LIFEPRICE adds name and param_count, while
/// COINPRICE adds coin.
/// </summary>
public class LIFEPRICE
{
	[XmlAttributeAttribute]
	public string icon_id { get; set; }
	[XmlAttributeAttribute]
	public string lid { get; set; }
    [XmlAttributeAttribute]
	public string name { get; set; }
	[XmlAttributeAttribute]
	public string price { get; set; }
    [XmlAttributeAttribute]
	public string param_count { get; set; }
}

/// <summary>
/// One entry in FRIENDSINFO. It shares most attribute names with the root OBTAREX element but lacks
/// days, life_process_time, unix_life_reward_date, dailyspin and dailyspin_leftTime, and it adds
/// sendable, fb_imgsrc and waiting.
/// </summary>
public class FRIENDS
{
	[XmlAttributeAttribute]
	public string total_play { get; set; }
	[XmlAttributeAttribute]
	public string neighbor_count { get; set; }
    [XmlAttributeAttribute]
	public string life { get; set; }
	[XmlAttributeAttribute]
	public string mid { get; set; }
    [XmlAttributeAttribute]
	public string total_spend { get; set; }
	[XmlAttributeAttribute]
	public string sendable { get; set; }
    [XmlAttributeAttribute]
	public string fb_imgsrc { get; set; }
	[XmlAttributeAttribute]
	public string life_reward_date { get; set; }
    [XmlAttributeAttribute]
	public string sound_stat { get; set; }
	[XmlAttributeAttribute]
	public string waiting { get; set; }
    [XmlAttributeAttribute]
	public string start_unix_time { get; set; }
	[XmlAttributeAttribute]
	public string uid { get; set; }
    [XmlAttributeAttribute]
	public string game_level { get; set; }
	[XmlAttributeAttribute]
	public string coin { get; set; }
	[XmlAttributeAttribute]
	public string wdate { get; set; }
	[XmlAttributeAttribute]
	public string max_life { get; set; }
    [XmlAttributeAttribute]
	public string fb_name { get; set; }
	[XmlAttributeAttribute]
	public string level_zone { get; set; }
    [XmlAttributeAttribute]
	public string star_point { get; set; }
	[XmlAttributeAttribute]
	public string credit { get; set; }
	[XmlAttributeAttribute]
	public string fb_fname { get; set; }
}

/// <summary>
/// MESSAGE has no members, so XmlSerializer skips any attributes or children a MESSAGE element
/// carries; only the number of MESSAGE elements survives, as the array length.
/// </summary>
public class MESSAGE
{
}

/// <summary>
/// One RANK element inside a GAME entry's RANKINFO; all five values arrive as strings.
/// </summary>
public class RANK
{
	[XmlAttributeAttribute]
	public string star_point { get; set; }
	[XmlAttributeAttribute]
	public string uid { get; set; }
    [XmlAttributeAttribute]
	public string rank { get; set; }
	[XmlAttributeAttribute]
	public string gid { get; set; }
    [XmlAttributeAttribute]
	public string best_score { get; set; }
}
