/*
 * Data shapes read by XmlSerializer from server replies: PP_TBOX entries with their star keys and
 * key senders, game text rows, coin, jewel and life price lists, items, and rank rows. Every
 * scalar is mapped as an XML attribute and held as a string. Callers convert numbers themselves,
 * as the Guest item path does with leftCount. The classes link only by nesting: a PP_TBOX holds
 * one STARKEYINFO and one KEYSENDER element, and each of those holds a repeated child list.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class PP_TBOX {
	/// <summary>
	/// Matches a single STARKEYINFO child element; the STARKEY children inside it become its array.
	/// </summary>
	[XmlElement("STARKEYINFO")]
	public PP_STARKEYINFO STARKEYINFO {get; set;}

	/// <summary>
	/// Despite the plural property name, this is one KEYSENDER element. The list of senders lives
	/// in its SENDERs array.
	/// </summary>
	[XmlElement("KEYSENDER")]
	public PP_KEYSENDER KEYSENDERs {get; set;}

	[XmlAttribute]
	public string tid {get; set;}

	[XmlAttribute]
	public string box_type {get; set;}

	[XmlAttribute]
	public string star_requirement {get; set;}

	[XmlAttribute]
	public string level_requirement {get; set;}

	[XmlAttribute]
	public string key_requirement {get; set;}

	[XmlAttribute]
	public string key_price {get; set;}

	[XmlAttribute]
	public string level_zone {get; set;}

	[XmlAttribute]
	public string map_x {get; set;}

	[XmlAttribute]
	public string map_y {get; set;}

	[XmlAttribute]
	public string reward_coins {get; set;}

	[XmlAttribute]
	public string reward_heart {get; set;}

	[XmlAttribute]
	public string reward1_type {get; set;}

	[XmlAttribute]
	public string reward1_param {get; set;}

	[XmlAttribute]
	public string reward2_type {get; set;}

	[XmlAttribute]
	public string reward2_param {get; set;}

	[XmlAttribute]
	public string opened {get; set;}

	[XmlAttribute]
	public string key_waiting_time {get; set;}

	[XmlAttribute]
	public string free_key_waiting_time {get; set;}
}

public class PP_GAMETEXT {
	[XmlAttribute]
	public string id {get; set;}

	[XmlAttribute]
	public string textID {get; set;}

	[XmlAttribute]
	public string game_text {get; set;}
}

public class PP_COINPRICE {
	[XmlAttribute]
	public string lid {get; set;}

	[XmlAttribute]
	public string coin {get; set;}

	[XmlAttribute]
	public string sale_price {get; set;}

	[XmlAttribute]
	public string price {get; set;}

	[XmlAttribute]
	public string icon_id {get; set;}
}

public class PP_JEWELPRICE {
	[XmlAttribute]
	public string lid {get; set;}

	[XmlAttribute]
	public string jewel {get; set;}

	[XmlAttribute]
	public string sale_price {get; set;}

	[XmlAttribute]
	public string price {get; set;}

	[XmlAttribute]
	public string icon_id {get; set;}

	[XmlAttribute]
	public string imgsrc {get; set;}
}

public class PP_LIFEPRICE {
	[XmlAttribute]
	public string lid {get; set;}

	[XmlAttribute]
	public string name {get; set;}

	[XmlAttribute]
	public string price {get; set;}

	[XmlAttribute]
	public string param_count {get; set;}

	[XmlAttribute]
	public string icon_id {get; set;}

	[XmlAttribute]
	public string leftTime {get; set;}

	[XmlAttribute]
	public string leftCount {get; set;}
}

/// <summary>
/// Item row. The Guest path of PP_Protocol_Use_Item finds rows by iid 5, 6 or 7 and rewrites
/// leftCount in place.
/// </summary>
public class PP_ITEM {
	[XmlAttribute]
	public string iid {get; set;}

	[XmlAttribute]
	public string item_index {get; set;}

	[XmlAttribute]
	public string itid {get; set;}

	[XmlAttribute]
	public string unlock_star_point {get; set;}

	[XmlAttribute]
	public string unlock_level {get; set;}

	[XmlAttribute]
	public string item_name {get; set;}

	[XmlAttribute]
	public string icon_id {get; set;}

	[XmlAttribute]
	public string pos_x {get; set;}

	[XmlAttribute]
	public string pos_y {get; set;}

	[XmlAttribute]
	public string description {get; set;}

	[XmlAttribute]
	public string message {get; set;}

	[XmlAttribute]
	public string suggest_msg {get; set;}

	[XmlAttribute]
	public string valid_day {get; set;}

	[XmlAttribute]
	public string price {get; set;}

	[XmlAttribute]
	public string price_type {get; set;}

	[XmlAttribute]
	public string param_count {get; set;}

	[XmlAttribute]
	public string imgsrc {get; set;}

	[XmlAttribute]
	public string onsale {get; set;}

	[XmlAttribute]
	public string leftTime {get; set;}

	/// <summary>
	/// A string count that the Guest path parses with Convert.ToInt32 and lowers by one per use;
	/// for example, "3" becomes "2". A non-numeric value makes that conversion throw.
	/// </summary>
	[XmlAttribute]
	public string leftCount {get; set;}

	[XmlAttribute]
	public string is_buyable {get; set;}
}

public class PP_RANK {
	[XmlAttribute]
	public string hid {get; set;}

	[XmlAttribute]
	public string uid {get; set;}

	[XmlAttribute]
	public string gid {get; set;}

	[XmlAttribute]
	public string best_score {get; set;}

	[XmlAttribute]
	public string star_point {get; set;}

	[XmlAttribute]
	public string wdate {get; set;}

	[XmlAttribute]
	public string try_count {get; set;}

	[XmlAttribute]
	public string rank {get; set;}
}

public class PP_STARKEYINFO {
	/// <summary>
	/// XmlElement on an array maps each STARKEY child directly, with no wrapper element between
	/// STARKEYINFO and them.
	/// </summary>
	[XmlElement("STARKEY")]
	public PP_STARKEY[] STARKEYs {get; set;}
}

public class PP_KEYSENDER {
	/// <summary>
	/// Same unwrapped array mapping as STARKEYs, here for repeated SENDER children.
	/// </summary>
	[XmlElement("SENDER")]
	public PP_SENDER[] SENDERs {get; set;}
}

public class PP_SENDER {
	[XmlAttribute]
	public string uid {get; set;}
}

public class PP_STARKEY {
	[XmlAttribute]
	public string kid {get; set;}

	[XmlAttribute]
	public string tid {get; set;}

	[XmlAttribute]
	public string star_requirement {get; set;}

	[XmlAttribute]
	public string level_zone {get; set;}

	[XmlAttribute]
	public string type {get; set;}

	[XmlAttribute]
	public string amount {get; set;}

	[XmlAttribute]
	public string map_x {get; set;}

	[XmlAttribute]
	public string map_y {get; set;}
}
