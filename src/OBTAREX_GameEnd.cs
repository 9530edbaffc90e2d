/*
 * Describes the game-end reply as XmlSerializer reads it. The root element OBTAREX carries all its
 * data as attributes, and each one maps by name onto a string property, so numbers arrive as text
 * and a missing attribute leaves its property null. The attributes are those of a GAME entry in
 * the game-info reply, without GAME's RANKINFO element, plus result, session_key and coin.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;

// XML Root
[XmlRootAttribute("OBTAREX")]
public class OBTAREX_GameEnd {

	/// <summary>
	/// Root element is named OBTAREX, the same as the game-info reply, so this type only fits
	/// replies known to be game-end ones.
	/// </summary>
	public OBTAREX_GameEnd() {
	}
	
	/// <summary>
	/// With no name given, each attribute name is exactly the property name, so renaming a property
	/// breaks its match with the reply.
	/// </summary>
	[XmlAttributeAttribute]
	public string result { get; set; }
	[XmlAttributeAttribute]
	public string session_key { get; set; }
	[XmlAttributeAttribute]
	public string coin { get; set; }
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
	/// checked is a C# keyword, so the attribute name is given explicitly and the property takes
	/// another name; GAME maps the same attribute as att_checked.
	/// </summary>
	[XmlAttributeAttribute("checked")]
	public string tp_checked { get; set; }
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
