/*
 * Maps the SOLITAIRE root element of a server reply onto one object through XmlSerializer. Each
 * scalar field comes from an attribute of that root, and the item data comes from a nested
 * ITEMINFO element.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRootAttribute("SOLITAIRE")]
public class ELLAFEN_UseItem
{
	/// <summary>
	/// Every value arrives as a string, so callers convert numbers themselves. An attribute missing
	/// from the XML leaves its property null.
	/// </summary>
	[XmlAttributeAttribute()]
	public string mid { get; set; }
	
	[XmlAttributeAttribute()]

	public string uid { get; set; }
	
	[XmlAttributeAttribute()]
	public string game_level { get; set; }

	[XmlAttributeAttribute()]
	public string experience { get; set; }

	[XmlAttributeAttribute()]
	public string star_point { get; set; }

	[XmlAttributeAttribute()]
	public string wdate { get; set; }

	[XmlAttributeAttribute()]
	public string coin { get; set; }

	[XmlAttributeAttribute()]
	public string jewel { get; set; }

	[XmlAttributeAttribute()]
	public string life { get; set; }

	[XmlAttributeAttribute()]
	public string max_life { get; set; }

	[XmlAttributeAttribute()]
	public string fb_credit { get; set; }

	[XmlAttributeAttribute()]
	public string fb_fname { get; set; }

	[XmlAttributeAttribute()]
	public string fb_name { get; set; }

	[XmlAttributeAttribute()]
	public string fb_imgsrc { get; set; }

	[XmlAttributeAttribute()]
	public string total_spend { get; set; }

	[XmlAttributeAttribute()]
	public string total_play { get; set; }

	[XmlAttributeAttribute()]
	public string neighbor_count { get; set; }

	[XmlAttributeAttribute()]
	public string life_reward_date { get; set; }

	[XmlAttributeAttribute()]
	public string start_unix_time { get; set; }

	[XmlAttributeAttribute()]
	public string level_zone { get; set; }

	[XmlAttributeAttribute()]
	public string sound_stat { get; set; }

	[XmlAttributeAttribute()]
	public string life_process_time { get; set; }

	[XmlAttributeAttribute()]
	public string unix_life_reward_date { get; set; }

	[XmlAttributeAttribute()]
	public string dailyspin { get; set; }

	[XmlAttributeAttribute()]
	public string days { get; set; }
	
	[XmlAttributeAttribute()]
	public string dailyspin_leftTime { get; set; }

	[XmlAttributeAttribute()]
	public string friends_count { get; set; }

	[XmlAttributeAttribute()]
	public string MAX_LEVEL { get; set; }

	[XmlAttributeAttribute()]
	public string BONUS_TERM { get; set; }

	/// <summary>
	/// Unlike the other properties, this one is read from a child element rather than an attribute.
	/// It stays null when the reply has no ITEMINFO element.
	/// </summary>
	[XmlElement("ITEMINFO")]
	public PP_ITEMINFO ITEMINFO { get; set; }
}
