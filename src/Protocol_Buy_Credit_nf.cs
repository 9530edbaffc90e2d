/*
 * Posts a credit purchase with no receipt fields to m_xml_buy_credit_nf.php and parses the OBTAREX
 * reply into OBTAREX_Buy_Credit_nf. Request sends access_token, device and cid through the
 * WebClient object found by name, and registers Response as the callback.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using Holoville;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Protocol_Buy_Credit_nf {

	static WebClient.ResponseDelegate responseDelegate;
	
	public Protocol_Buy_Credit_nf()
	{
	}
	
	public static void Request(string device, string cid)
	{
		string PostUrl = StaticSet.SERVER_URL + "m_xml_buy_credit_nf.php";
		Dictionary<string, string> PostKeyValue = new Dictionary<string, string>();
		
		// Windows and macOS editor runs also send mode=test; every other platform sends only the
		// three base keys.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			PostKeyValue.Add("access_token", StaticSet.Access_Token);
			PostKeyValue.Add("device", device);
			PostKeyValue.Add("cid", cid);
			
			PostKeyValue.Add("mode", "test");
		}
		else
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
		// Only the macOS editor saves the raw reply to a file; parsing runs on every platform and
		// throws on malformed XML.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Buy_Credit_nf.xml", resData);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(OBTAREX_Buy_Credit_nf));
		OBTAREX_Buy_Credit_nf OBTAREX_Resault = (OBTAREX_Buy_Credit_nf)serializer.Deserialize(new StringReader(resData));
	}
}

/// <summary>
/// Same shape as the buy-credit reply: a single credit attribute on the OBTAREX root.
/// </summary>
[XmlRoot("OBTAREX")]
public class OBTAREX_Buy_Credit_nf
{
    [XmlAttribute]
    public string credit { get; set; }
}
