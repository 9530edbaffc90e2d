/*
 * Posts a booster-accept request carrying a received URL and delivers the parsed reply to a scene
 * object named by the caller. Request saves the target object name and method name in static
 * fields. Response looks that object up and calls the method through SendMessage, passing the
 * deserialized result. The static fields hold only one pending target, so with overlapping
 * requests every reply goes to the last caller.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Protocol_Action_Booster_Accept
{
	public static string SendGameObjectName;
	public static string SendGameObjectMethod;

	public static void Request( string _recvURL, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		string postURL = StaticSet.SERVER_URL + "m_action_booster_accept.php";

		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		if ( Application.platform == RuntimePlatform.IPhonePlayer ) 
		{
			postData.Add("device","ios");
		}
		else if(Application.platform == RuntimePlatform.Android )
		{
			if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon )
				postData.Add("device", "aws");
			else if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.GooglePlay )
				postData.Add("device", "android");		
		}
		
		postData.Add("version", StaticSet.GAMEVER );
		
		postData.Add("access_token", StaticSet.Access_Token );
		postData.Add("recvURL", _recvURL );

		WebClient web = GameObject.Find("WebClient").GetComponent<WebClient>();
		web.Request( postURL, postData, Response );
	}
	
	
	public static void Response( string resData )
	{		
		if( Application.platform == RuntimePlatform.OSXEditor ) 
		{
			WebClient.WriteTextToFile( "/Users/devuser/Downloads/Action_Booster_Accept.xml", resData );
		}
		
		try
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SOLITAIRE_Action_Booster_Accept));
			
			SOLITAIRE_Action_Booster_Accept res = (SOLITAIRE_Action_Booster_Accept)xmlSerializer.Deserialize( new StringReader(resData) );

			// SendMessage calls the named method on every component of the found object. If no
			// object has SendGameObjectName, Find returns null and the resulting exception lands
			// in the catch, so only the forced hide runs.
			GameObject.Find( SendGameObjectName ).SendMessage( SendGameObjectMethod, res );

			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

		}
		catch( Exception )
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
		
	}
}



/// <summary>
/// Reply shape: currency totals, reward values, five card slots and a target card. Each is a string
/// attribute that is null when absent.
/// </summary>
[XmlRootAttribute("SOLITAIRE")]
public class SOLITAIRE_Action_Booster_Accept
{
	[XmlAttributeAttribute()] public string jewel		{ get; set; }
	[XmlAttributeAttribute()] public string coin		{ get; set; }
	
	[XmlAttributeAttribute()] public string total_reward	{ get; set; }
	[XmlAttributeAttribute()] public string daily_reward	{ get; set; }

	[XmlAttributeAttribute()] public string card_reward		{ get; set; }
	[XmlAttributeAttribute()] public string card_1			{ get; set; }
	[XmlAttributeAttribute()] public string card_2			{ get; set; }
	[XmlAttributeAttribute()] public string card_3			{ get; set; }
	[XmlAttributeAttribute()] public string card_4			{ get; set; }
	[XmlAttributeAttribute()] public string card_5			{ get; set; }

	[XmlAttributeAttribute()] public string target_card		{ get; set; }
}
