/*
 * Sends a collect-friend-bonus request for one target user and forwards the parsed reply to the
 * WorldMap_Friend_slot component on the object whose name Request stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class Protocol_Collect_Friend_Bonus
{
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;
	
	/// <summary>
	/// target_uid is sent beside the usual device, version and token fields. The names live in
	/// static fields, so if a second Request runs before the first reply arrives, that reply goes
	/// to the second caller's object.
	/// </summary>
	public static void Request (string target_uid, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;
		
		string url = StaticSet.SERVER_URL + "m_xml_collect_friend_bonus.php";
		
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
		dic.Add("target_uid", target_uid);
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(url, dic, Response, null, null);
	}
	
	/// <summary>
	/// On success this path does not call HideLoading; only the failure path here calls
	/// HideLoading_Force.
	/// </summary>
	public static void Response ( string resData ) {	
		if(Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Collect_Friend_Bonus.xml", resData);	
		}
		
		try{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SOLITAIRE_Collect_Friend_Bonus));
			SOLITAIRE_Collect_Friend_Bonus socialInfo = (SOLITAIRE_Collect_Friend_Bonus) serializer.Deserialize(XmlReader.Create(new System.IO.StringReader(resData)));
			// GameObject.Find returns null when no object has the stored name, or the object may
			// lack a WorldMap_Friend_slot; either case throws into the catch.
			GameObject.Find(SendGameObjectName).GetComponent<WorldMap_Friend_slot>().Protocol_Collect_Friend_Bonus_Response(socialInfo);
		} catch(Exception ex){
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// Only collect_reward is mapped; XmlSerializer skips any other attributes in the reply.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Collect_Friend_Bonus
{
	[XmlAttribute]
	public string collect_reward{ get; set; }
}
