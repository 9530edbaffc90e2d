/*
 * Sends a credit purchase to m_xml_buy_credit.php and routes the XML reply to the Popup_Gem
 * object. Request posts access_token, device and cid through the WebClient object found by name,
 * with Response as the callback. Response deserializes the OBTAREX root into OBTAREX_Buy_Credit
 * and passes it by SendMessage to Response_Protocol_Buy_Credit.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using Holoville;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Protocol_Buy_Credit {

	static WebClient.ResponseDelegate responseDelegate;
	
	public Protocol_Buy_Credit()
	{
	}
	
	public static void Request(string device, string cid, string receipt, string signature, string signed_data)
	{
		string PostUrl = StaticSet.SERVER_URL + "m_xml_buy_credit.php";
		Dictionary<string, string> PostKeyValue = new Dictionary<string, string>();
		
		// The three platform branches add the same three keys. On any other platform the
		// dictionary stays empty and the request is posted without them.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("device", device);
			PostKeyValue.Add("cid", cid);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("device", device);
			PostKeyValue.Add("cid", cid);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("device", device);
			PostKeyValue.Add("cid", cid);
		}
		
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(PostUrl, PostKeyValue, Response, null, null);
	}
	
	public static void Response(string resData)
	{
		// In the macOS editor the raw reply is also written to a local file before parsing.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Buy_Credit.xml", resData);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX_Buy_Credit));
		// Deserialize throws on malformed XML or a root other than OBTAREX, and in that case
		// Popup_Gem is not notified.
		OBTAREX_Buy_Credit OBTAREX_Resault = (OBTAREX_Buy_Credit)serializer.Deserialize(new StringReader(resData));
		
		GameObject.Find("Popup_Gem").SendMessage("Response_Protocol_Buy_Credit", OBTAREX_Resault);
	}
}

/// <summary>
/// Maps the reply's OBTAREX root. credit comes from an attribute, stays a string, and is null when
/// absent.
/// </summary>
[XmlRoot("OBTAREX")]
public class OBTAREX_Buy_Credit
{
    [XmlAttribute]
    public string credit { get; set; }
}
