/*
 * Posts a booster send action to the game server and, when the reply arrives, calls a method
 * chosen by the caller on a named scene object, then hides the loading overlay. Request stores the
 * target name and method in static fields and Response reads them back, so each reply goes to
 * whichever target the latest Request set. The trailing class describes a SOLITAIRE XML reply
 * whose values are all string attributes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Protocol_Action_Booster_Send
{	
	/// <summary>
	/// Response reads this field after the reply. A second Request sent before the first reply
	/// arrives overwrites it, so both replies go to the second target.
	/// </summary>
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod = null;

	public static void Request(string sendtype, string _recvURL, string _SendGameObjectName, string _SendGameObjectMethod)
	{		
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;

		string url = StaticSet.SERVER_URL + "m_action_booster_send.php";
		Dictionary<string, string> postData = new Dictionary<string, string>();

		// A device key is sent only by Android players with the Amazon or Android build type, and
		// by iPhone players. The editor and other players send no device key.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
			{
				postData.Add("device", "aws");
			}
			else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
			{
				postData.Add("device", "android");
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			postData.Add("device", "ios");
		}

		postData.Add("version", StaticSet.GAMEVER);
		postData.Add("sendtype", sendtype);
		postData.Add("access_token", StaticSet.Access_Token);
		postData.Add("recvURL", _recvURL);

		WebClient client = GameObject.Find("WebClient").GetComponent<WebClient>();
		// Response is passed as the callback, so it runs when the WebClient gets the reply.
		client.Request(url, postData, Response);
	}

    public static void Response(string resData)
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            WebClient.WriteTextToFile("/Users/Quadatra/Downloads/Action_Booster_Send.xml", resData);
        }

        try
        {
			// If the named object is not in the scene, Find returns null and this call throws. The
			// catch then forces the overlay off.
			GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod);
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
		catch (System.Exception ex)
        {
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
    }
}

/// <summary>
/// Every property maps to an attribute of the root SOLITAIRE element and stays a string, so number
/// fields arrive as text.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Action_Booster_Send
{
	[XmlAttribute]
	public string jewel { get; set; }

	[XmlAttribute]
	public string coin { get; set; }

	[XmlAttribute]
	public string total_reward { get; set; }

	[XmlAttribute]
	public string daily_reward { get; set; }

	[XmlAttribute]
	public string card_reward { get; set; }

	[XmlAttribute]
	public string card_1 { get; set; }

	[XmlAttribute]
	public string card_2 { get; set; }

	[XmlAttribute]
	public string card_3 { get; set; }

	[XmlAttribute]
	public string card_4 { get; set; }

	[XmlAttribute]
	public string card_5 { get; set; }

	[XmlAttribute]
	public string target_card { get; set; }
}
