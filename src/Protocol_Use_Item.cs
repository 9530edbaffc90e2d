/*
 * Posts an item use for a target id and sends the parsed OBTAREX_Use_Item reply to the
 * GamePlay_ItemManager object. Response has no try/catch, so a reply that fails to parse or a
 * missing receiver object throws out of Response.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

public class Protocol_Use_Item
{
	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor) {
			string path = "/Users/devuser/Downloads/Use_Item.xml";
			WebClient.WriteTextToFile (path, resData);
		}
		
		XmlSerializer xmlDeserializer = new XmlSerializer (typeof(OBTAREX_Use_Item));
		StringReader stringReader = new StringReader (resData);
		OBTAREX_Use_Item gameData = (OBTAREX_Use_Item)xmlDeserializer.Deserialize (stringReader);
		
		GameObject.Find ("GamePlay_ItemManager").SendMessage ("Response_Protocol_Use_Item", gameData);
	}
	
	public static void Request(string target_id)
	{
		string postURL = StaticSet.SERVER_URL+"m_xml_use_item.php";
		
		Dictionary<string, string> postData = new Dictionary<string, string>();
		// Only the macOS editor, iPhone and Android add the two keys; any other platform posts an
		// empty form.
		if (Application.platform == RuntimePlatform.OSXEditor) {
			
			postData.Add("access_token",StaticSet.Access_Token);
			postData.Add("target_id",target_id);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			postData.Add("access_token",StaticSet.Access_Token);
			postData.Add("target_id",target_id);
		}
		else if (Application.platform == RuntimePlatform.Android) 
		{
			postData.Add("access_token",StaticSet.Access_Token);
			postData.Add("target_id",target_id);
		}
		
		WebClient webClient = GameObject.Find("WebClient").GetComponent<WebClient>();
		webClient.Request(postURL, postData, Response, null, null);
	}
}
[XmlRoot("OBTAREX")]
public class OBTAREX_Use_Item
{
	/// <summary>
	/// Maps a child element named ITEMINFO rather than an attribute.
	/// </summary>
	[XmlElement]
	public ITEMINFO ITEMINFO { get; set; }
}
