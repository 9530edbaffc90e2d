/*
 * Shared helpers for server requests: one builds the form fields every protocol needs, and the
 * others save a reply's XML to disk. SetProtocolBaseInfo fills a new dictionary with device,
 * version and access token, in that order, and callers add their own keys afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtocolBase
{
	#region AccessToken
	protected static string dataFilePath = Application.persistentDataPath + "/PPGameXml/";
	protected static string resoucesFilePath = Application.dataPath + "/Resources/";
	
	/// <summary>
	/// 기기의 로컬저장공간에 xml을 쓴다.
	/// </summary>
	/// <param name='resData'>저장할 데이터</param>
	public static void WritResDataToFileInLocal(string resData, string dataFileName)
	{
		WritResDataToFile(resData, dataFilePath, dataFileName);
	}

	/// <summary>
	/// 기기의 Resource 폴더에 xml을 쓴다. - PC에서만 작동.
	/// </summary>
	/// <param name='resData'>저장할 데이터</param>
	public static void WritResDataToFileInResources(string resData, string dataFileName)
	{
		WritResDataToFile(resData, resoucesFilePath, dataFileName);
	}

	/// <summary>
	/// Writes only when the target is the persistent data folder or the game runs in an editor, so
	/// a Resources write on a device is silently skipped. The folder is created first if it does
	/// not exist.
	/// </summary>
	private static void WritResDataToFile(string resData, string path, string dataFileName)
	{
		if( path == dataFilePath ||
			Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsEditor )
		{
			if (!System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);	
			}
			
			WebClient.WriteTextToFile(path + dataFileName, resData);
		}
	}
	#endregion
	
	public static Dictionary<string,string> SetProtocolBaseInfo()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();

		SetDevice(postData);

		SetVersion(postData);

		SetAccessToken(postData);

		return postData;
	}

	/// <summary>
	/// Editors report a device too: the macOS editor sends ios and the Windows editor sends aws. On
	/// Android with a platform type other than Amazon or GooglePlay, no device key is added.
	/// </summary>
	public static void SetDevice(Dictionary<string,string> postData)
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			postData.Add("device", "ios");
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			postData.Add("device", "aws");
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon )
				postData.Add("device", "aws");
			else if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.GooglePlay )
				postData.Add("device", "android");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			postData.Add("device", "ios");
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a key that already exists, so each Set method may be called at most
	/// once per dictionary.
	/// </summary>
	public static void SetVersion(Dictionary<string,string> postData)
	{
		postData.Add("version", StaticSet.GAMEVER);
	}

	public static void SetAccessToken(Dictionary<string,string> postData)
	{
		postData.Add("access_token", StaticSet.Access_Token);
	}
}
