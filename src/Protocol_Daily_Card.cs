/*
 * Requests a daily card spin from the server and passes the parsed SOLITAIRE reply to an object
 * and method the caller names. Request records those names in static fields and posts the form
 * with Response as the callback. Response first updates the global dailyspin value, then delivers
 * the result with SendMessage, then hides the loading indicator. On any failure the magic-spin
 * popup state is reset to Idle and the indicator is forced closed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class Protocol_Daily_Card
{
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod;

	/// <summary>
	/// _card_idx, the picked card, is sent when given (the magic spin passes none).
	/// </summary>
	public static void Request (string _spin_type, string _card_idx, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		Debug.Log("_spin_type = " + _spin_type);
		// Logs only whether a token exists, never its value.
		Debug.Log("access_token = " + (string.IsNullOrEmpty(StaticSet.Access_Token) ? "(none)" : "(set)"));
		Debug.Log("Protocol_Daily_Card / Request()");
		SendGameObjectName   = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		string url = StaticSet.SERVER_URL + "m_xml_daily_card.php";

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
		dic.Add("spin_type", _spin_type);
		// card_idx is left out of the form entirely when null, rather than sent empty.
		if(_card_idx != null) {
			dic.Add("card_idx", _card_idx);
		}

		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(url, dic, Response, null, null);
	}

	public static void Response ( string resData ) {
		Debug.Log("Protocol_Daily_Card / Response() / " + resData);
		if(Application.platform == RuntimePlatform.OSXEditor) {
			WebClient.WriteTextToFile("/Users/devuser/Downloads/EllaFen/Protocol_Daily_Card.xml", resData);
		}

		try{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SOLITAIRE_Daily_Card));
			SOLITAIRE_Daily_Card socialInfo = ( SOLITAIRE_Daily_Card ) serializer.Deserialize(XmlReader.Create(new System.IO.StringReader(resData)));
			
			// Written before SendMessage so the receiving method already sees the new dailyspin in
			// the global game info.
			PP_GamePlayDatas.GAMEINFOs.dailyspin = socialInfo.dailyspin;
			
			// SendMessage calls the method named SendGameObjectMethod on every component of that
			// object, with socialInfo as its argument. A missing object makes Find return null,
			// and the call throws into the catch.
			GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod, socialInfo);
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		} catch(Exception ex) {
			// Resets the magic-spin popup state machine before the loading indicator is forced
			// closed.
			Popup_MagicSpin.FSMState = Popup_MagicSpin.FSMStateType.Idle;
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// The reward totals, the five card values and the target card all come back as strings;
/// DAILYBONUSINFO is a nested child element.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Daily_Card
{
	[XmlAttribute]
	public string jewel{ get; set; }

	[XmlAttribute]
	public string coin{ get; set; }

	[XmlAttribute]
	public string total_reward{ get; set; }

	[XmlAttribute]
	public string daily_reward{ get; set; }

	[XmlAttribute]
	public string card_reward{ get; set; }

	[XmlAttribute]
	public string dailyspin{ get; set; }

	[XmlAttribute]
	public string card_1{ get; set; }

	[XmlAttribute]
	public string card_2{ get; set; }

	[XmlAttribute]
	public string card_3{ get; set; }

	[XmlAttribute]
	public string card_4{ get; set; }

	[XmlAttribute]
	public string card_5{ get; set; }

	[XmlAttribute]
	public string target_card{ get; set; }

	[XmlElement("DAILYBONUSINFO")]
	public PP_DAILYBONUSINFO DAILYBONUSINFO { get; set; }
}
/// <summary>
/// Mapped from DAILYBONUSINFO. Because the array uses XmlElement, each DAILYBONUSREWARD element
/// sits directly inside it with no wrapping element.
/// </summary>
public class PP_DAILYBONUSINFO
{
	[XmlAttribute]
	public string reward_index{ get; set; }
	
	[XmlElement("DAILYBONUSREWARD")]
	public PP_DAILYBONUSREWARD[] DAILYBONUSREWARDs { get; set; }
}
