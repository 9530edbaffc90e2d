/*
 * Sends a gift-acceptance request to the server and routes the XML reply back into the game.
 * Request stores the message type in the static Type field, builds the form data and hands
 * Response to the scene's WebClient as its callback. Response later reads Type to decide whether
 * the message center is told about the result. Because Type is shared static state, a second
 * Request issued before the first reply arrives changes how that first reply is handled.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Protocol_Accept_Gift
{
	/// <summary>
	/// Set by Request and read by Response; it is empty until the first request.
	/// </summary>
	public static String Type = String.Empty;

	public static void Request( string type, string uids )
	{
		Type = type;

		string postURL = StaticSet.SERVER_URL + "m_xml_accept_gift.php";

		Dictionary<string, string> postData = new Dictionary<string, string>();

		// The device key is added only on iOS, and on Android builds whose platform type is Amazon
		// or GooglePlay. Any other runtime sends no device field.
		if ( Application.platform == RuntimePlatform.IPhonePlayer ) 
		{
			postData.Add("device","ios");
		}
		else if(  Application.platform == RuntimePlatform.Android )
		{
			if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon )
				postData.Add("device", "aws");
			else if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.GooglePlay )
				postData.Add("device", "android");		
		}
		
		postData.Add("version", StaticSet.GAMEVER );

		if ( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor )
		{
			postData.Add("access_token", StaticSet.Access_Token );
			postData.Add("message_type", type );
			postData.Add("uids", uids );
		}
		else
		{
			postData.Add("access_token", StaticSet.Access_Token );
			postData.Add("message_type", type );
			postData.Add("uids", uids ); 
		}

		WebClient web = GameObject.Find("WebClient").GetComponent<WebClient>();
		web.Request( postURL, postData, Response );
	}


	/// <summary>
	/// Callback passed to WebClient.Request; it receives the raw response text.
	/// </summary>
	public static void Response( string resData )
	{
		if( Application.platform == RuntimePlatform.OSXEditor ) 
		{
			WebClient.WriteTextToFile( "/Users/devuser/Downloads/Accept_Gift.xml", resData );
		}
		
		// Any failure in this block drops to the catch, which force-hides the loading indicator
		// instead of doing the normal hide. That includes malformed XML and a scene object that
		// Find cannot locate.
		try
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SOLITAIRE_Accept_Gift));
			
			SOLITAIRE_Accept_Gift res = (SOLITAIRE_Accept_Gift)xmlSerializer.Deserialize( new StringReader(resData) );


			// Only the coin type forwards the parsed result to the message center. For any other
			// type the reply is parsed and then only the loading indicator is hidden.
			if( Type.Equals("coin") )
			{
				GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_SendCoin_Accept( res );
			}

			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
		catch( Exception )
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}



/// <summary>
/// Shape of the accept-gift reply. The player state comes as attributes of the SOLITAIRE root, plus
/// add_life and add_coin, all as strings that stay null when absent.
/// </summary>
[XmlRootAttribute("SOLITAIRE")]
public class SOLITAIRE_Accept_Gift
{
	[XmlAttributeAttribute()] public string mid			{ get; set; }
	[XmlAttributeAttribute()] public string uid			{ get; set; }
	[XmlAttributeAttribute()] public string game_level	{ get; set; }
	[XmlAttributeAttribute()] public string experience	{ get; set; }
	[XmlAttributeAttribute()] public string star_point	{ get; set; }
	[XmlAttributeAttribute()] public string wdate		{ get; set; }
	[XmlAttributeAttribute()] public string coin		{ get; set; }
	[XmlAttributeAttribute()] public string jewel		{ get; set; }
	[XmlAttributeAttribute()] public string life		{ get; set; }
	[XmlAttributeAttribute()] public string max_life	{ get; set; }
	[XmlAttributeAttribute()] public string fb_credit	{ get; set; }
	[XmlAttributeAttribute()] public string fb_fname	{ get; set; }
	[XmlAttributeAttribute()] public string fb_name	{ get; set; }
	[XmlAttributeAttribute()] public string fb_imgsrc	{ get; set; }
	[XmlAttributeAttribute()] public string total_spend{ get; set; }
	[XmlAttributeAttribute()] public string total_play	{ get; set; }
	[XmlAttributeAttribute()] public string neighbor_count	{ get; set; }
	[XmlAttributeAttribute()] public string life_reward_date{ get; set; }
	[XmlAttributeAttribute()] public string start_unix_time	{ get; set; }
	[XmlAttributeAttribute()] public string level_zone	{ get; set; }
	[XmlAttributeAttribute()] public string sound_stat	{ get; set; }
	[XmlAttributeAttribute()] public string life_process_time	{ get; set; }
	[XmlAttributeAttribute()] public string unix_life_reward_date	{ get; set; }
	[XmlAttributeAttribute()] public string add_life							{ get; set; }
	[XmlAttributeAttribute()] public string add_coin					{ get; set; }
}
