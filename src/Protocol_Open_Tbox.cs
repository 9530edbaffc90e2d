/*
 * Opens the box named by tid and passes the resulting jewel, coin, level_zone and game_level
 * values to KeyboxManager. Facebook sessions post to the server, and Response parses the XML
 * reply. Guest sessions skip the network and call Response(null) directly, which copies the values
 * from the locally held game info instead. Any other game state does nothing. Response hides the
 * loading view on success or force-hides it on failure.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

//========================================
// Request
// URL : /m_xml_open_tbox.php
// Parameter : device, access_token, tid, version
//========================================
public class Protocol_Open_Tbox
{
	public static void Request(string tid)
	{
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_xml_open_tbox.php";
			
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			if (Application.platform == RuntimePlatform.Android)
			{
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
				{
					parameters.Add("device", "aws");
				}
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google)
				{
					parameters.Add("device", "android");
				}
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				parameters.Add("device", "ios");
			}
			parameters.Add("access_token", StaticSet.Access_Token);
			parameters.Add("tid", tid);
			parameters.Add("version", StaticSet.GAMEVER);

			GameObject wwwObj = GameObject.Find("WebClient");
			WebClient webClient = wwwObj.GetComponent<WebClient>();
			webClient.Request(url, parameters, Response, null, null);
		}
		else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			// Guest path: resData is null here, and Response ignores it and builds its result from
			// local data.
			Response(null);
		}
	}
	
	public static void Response(string resData)
	{
		Debug.Log("Protocol_Open_Tbox / Response() / " + resData);
		
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/SOLITAIRE_Open_Tbox.xml", resData);
		}
		
		try
		{
			SOLITAIRE_Open_Tbox solitaire = null;
			
			// The game state is checked again rather than testing resData, so it has to be the
			// same as when Request ran. If it matches neither value, solitaire stays null and
			// KeyboxManager receives null.
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SOLITAIRE_Open_Tbox)); 
				solitaire = (SOLITAIRE_Open_Tbox)serializer.Deserialize(new StringReader(resData));
			}
			else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
			{
				solitaire = new SOLITAIRE_Open_Tbox();
				solitaire.game_level = PP_GamePlayDatas.GAMEINFOs.game_level;
				solitaire.coin = PP_GamePlayDatas.GAMEINFOs.coin;
				solitaire.jewel = PP_GamePlayDatas.GAMEINFOs.jewel;
				solitaire.level_zone = PP_GamePlayDatas.GAMEINFOs.level_zone;
			}
			
			GameObject kbObj = GameObject.Find("KeyboxManager");
			KeyboxManager kbManager = kbObj.GetComponent<KeyboxManager>();
			kbManager.Protocol_Open_Tbox_Response(solitaire);
			
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
		catch (Exception)
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
}

/// <summary>
/// Maps the attributes of the root SOLITAIRE element. Each value stays a string, and an attribute
/// absent from the reply leaves its property null.
/// </summary>
[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Open_Tbox
{
	[XmlAttribute] public string jewel { get; set; }

	
	[XmlAttribute] public string level_zone { get; set; }
	
	[XmlAttribute] public string coin { get; set; }

	
	[XmlAttribute] public string game_level { get; set; }
}
