/*
 * Asks the server whether this game version is current and routes the parsed reply to a
 * caller-named GameObject method through SendMessage. Request saves the target name, method and a
 * delegate in static fields, so only the latest caller's target is reached. If the reply can't be
 * parsed or the target can't be found, Response starts Facebook initialisation instead.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using BestHTTP;

//========================================
// Request
// URL : /m_xml_version.php
// Parameter : device, version
//========================================
public class Protocol_Version
{
	public delegate void ResponseDelegate();

	public static string SendGameObjectName;
	
	public static string SendGameObjectMethod;
	
	private static ResponseDelegate mResDelegate;

	
	public static void Request(string device, string version, string _SendGameObjectName, string _SendGameObjectMethod, ResponseDelegate resDelegate)
	{
		mResDelegate = resDelegate;

		SendGameObjectName = _SendGameObjectName;

		SendGameObjectMethod = _SendGameObjectMethod;

		string url = StaticSet.SERVER_URL + "m_xml_version.php";

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Unlike the other protocols, the Mac and Windows editors take the Android branch here, so
		// editor runs send aws or android depending on GamePlatformType.
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.OSXEditor
		    || Application.platform == RuntimePlatform.WindowsEditor)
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

		parameters.Add("version", StaticSet.GAMEVER);

		GameObject wwwObj = GameObject.Find("WebClient");
		WebClient webClient = wwwObj.GetComponent<WebClient>();
		webClient.Request(url, parameters, Response, null, null);
	}

	public static void Response(string resData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			WebClient.WriteTextToFile("/Users/devuser/Downloads/Version.xml", resData);
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SOLITAIRE_Version)); 
			SOLITAIRE_Version solitaire = (SOLITAIRE_Version)serializer.Deserialize(new StringReader(resData));

			GameObject snsObj = GameObject.Find(SendGameObjectName);
			// The target method receives the whole SOLITAIRE_Version object, with version_check
			// and force_update as raw attribute strings.
			snsObj.SendMessage(SendGameObjectMethod, solitaire);
		}
		catch (Exception)
		{
			// A deserialisation error and a missing target object both lead here.
			GameObject wwwObj = GameObject.Find("FacebookManager");
			FacebookManager facebookManager = wwwObj.GetComponent<FacebookManager>();
			facebookManager.CallFBInit(null);
		}
	}
}

[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Version
{
	[XmlAttribute] public string version_check { get; set; }

	[XmlAttribute] public string force_update { get; set; }
}
