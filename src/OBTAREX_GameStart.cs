/*
 * Maps the attributes of an OBTAREX XML root element onto string properties for XmlSerializer.
 * Every value, including counts, scores and coordinates, arrives as text, so callers must convert
 * it themselves. An attribute missing from the XML leaves its property null.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("OBTAREX")]
public class OBTAREX_GameStart
{
    [XmlAttribute] public string result { get; set; }

    [XmlAttribute] public string session_key { get; set; }

    [XmlAttribute] public string coin { get; set; }

    [XmlAttribute] public string gid { get; set; }

    [XmlAttribute] public string game_level { get; set; }

    [XmlAttribute] public string area_id { get; set; }

    [XmlAttribute] public string cube_map_type { get; set; }

    [XmlAttribute] public string cube_map_image { get; set; }

    [XmlAttribute] public string pollution { get; set; }

    [XmlAttribute] public string pollutionRemoveGoal { get; set; }

    [XmlAttribute] public string clearScore { get; set; }

    [XmlAttribute] public string collectMaterial { get; set; }

    [XmlAttribute] public string removeCubePer { get; set; }

    /// <summary>
    /// Each star tier has its own point and reward property, numbered 1 to 3, rather than a list.
    /// </summary>
    [XmlAttribute] public string star_point_1 { get; set; }

    [XmlAttribute] public string star_point_2 { get; set; }

    [XmlAttribute] public string star_point_3 { get; set; }
    
    [XmlAttribute] public string star_reward_1 { get; set; }
    
    [XmlAttribute] public string star_reward_2 { get; set; }
    
    [XmlAttribute] public string star_reward_3 { get; set; }

    /// <summary>
    /// Bound to the XML attribute named checked, which is a C# keyword and so cannot be used as a
    /// plain property name.
    /// </summary>
    [XmlAttribute("checked")] public string tp_checked { get; set; }

    [XmlAttribute] public string map_x { get; set; }

    [XmlAttribute] public string map_y { get; set; }

    [XmlAttribute] public string isDrop { get; set; }

    [XmlAttribute] public string moveCount { get; set; }

    [XmlAttribute] public string cubeType { get; set; }

    [XmlAttribute] public string cubeImage { get; set; }

    [XmlAttribute] public string typePer { get; set; }

    [XmlAttribute] public string imagePer { get; set; }

    [XmlAttribute] public string rocketpoint { get; set; }
}
