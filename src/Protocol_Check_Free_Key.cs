/*
 * Posts a check request to the server's free-key endpoint and reads back a SOLITAIRE XML document
 * with player attributes and a list of boxes. Request builds a form with device, version and
 * access token, and hands it to the scene's WebClient with Response as the callback. Response
 * parses the reply into ELLAFEN_CheckFreeKey, logs the waiting time of each matching box, and
 * closes the loading indicator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class Protocol_Check_Free_Key
{
	/// <summary>
	/// Set by each Request call; because the fields are static, a later Request replaces the names
	/// from an earlier one.
	/// </summary>
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;

	/// <summary>
	/// The device field depends on the runtime: Android sends aws or android by GamePlatformType,
	/// and iPhone sends ios. Any other platform, or an Android build of some other platform type,
	/// sends no device field at all.
	/// </summary>
	public static void Request (string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName   = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		string url = StaticSet.SERVER_URL + "m_xml_check_free_key.php";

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

		dic.Add("version", StaticSet.GAMEVER);
		dic.Add("access_token", StaticSet.Access_Token);

		// GameObject.Find returns null when no active object named WebClient exists, and then the
		// GetComponent call throws.
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(url, dic, Response, null, null);
	}

	public static void Response ( string resData ) {
		Debug.Log("Protocol_Check_Free_Key / Response() / " + resData);

		// Only inside the macOS editor is the raw reply also written to a local file.
		if(Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Check_Free_Key.xml", resData);
		}

		// Any failure below lands in the catch, which forces the loading indicator closed instead
		// of calling the normal HideLoading. Examples are malformed XML, a missing TBOXINFO
		// element, or a box without an opened attribute.
		try{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ELLAFEN_CheckFreeKey));
			ELLAFEN_CheckFreeKey socialInfo = (ELLAFEN_CheckFreeKey)serializer.Deserialize(XmlReader.Create(new System.IO.StringReader(resData)));

			foreach(PP_TBOX TboxData in socialInfo.TBOXINFO.TBOXs)
			{
				// String Equals is ordinal and case-sensitive, so only the exact text false passes
				// the first test, and a null or "0" waiting time is skipped. Example:
				// opened="false" with free_key_waiting_time="120" is logged, but the same box with
				// "0" is not.
				if(TboxData.opened.Equals("false") && TboxData.free_key_waiting_time != null
				   && !TboxData.free_key_waiting_time.Equals("0")){
					Debug.Log("Protocol_Check_Free_Key Response: " + TboxData.free_key_waiting_time);
				}
			}
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		} catch(Exception ex){
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// Maps the SOLITAIRE root of the reply. Each attribute name equals its property name and is
/// matched case-sensitively, absent attributes stay null, and every value stays a string until a
/// caller converts it.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class ELLAFEN_CheckFreeKey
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
	
	[XmlAttribute]
	public string dailyspin{ get; set; }
	
	[XmlAttribute]
	public string days{ get; set; }
	
	[XmlAttribute]
	public string dailyspin_leftTime{ get; set; }
	
	[XmlAttribute]
	public string friends_count{ get; set; }
	
	[XmlAttribute]
	public string MAX_LEVEL{ get; set; }
	
	[XmlAttribute]
	public string BONUS_TERM{ get; set; }
	
	/// <summary>
	/// Child element holding the box list that Response walks; if the element is absent this stays
	/// null, and Response ends in its catch.
	/// </summary>
	[XmlElement("TBOXINFO")]
	public PP_TBOXINFO TBOXINFO { get; set; }
}
