/*
 * Fetches the game's level and option data from the server and merges it into the locally saved
 * game data. Request posts and blocks repeat calls through PP_Protocol_GameInfo.IsCall until
 * Response clears it. Response loads device data, deserializes the reply and copies server
 * sections into PP_GamePlayDatas.GAMEINFOs. It calls the stored delegate whether or not parsing
 * succeeded.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Collections.Generic;

public class ProtocolGameInfo
{
	public delegate void ResponseDelegate();
	static ResponseDelegate mResDelegate;

	public static string phpFileName = "m_xml_gameinfo_nf.php";
	
	public static string xmlFileName = "GameInfo.xml";
	
	public static bool IsCall = false;

	public static void Request( ResponseDelegate resDelegate )
	{
		// While the flag is set, a new call is dropped and its delegate is never stored or
		// invoked.
		if( !PP_Protocol_GameInfo.IsCall )
		{
			mResDelegate = resDelegate;
			PP_Protocol_GameInfo.IsCall = true;

			Dictionary<string,string> postData = ProtocolBase.SetProtocolBaseInfo();
			
			if( Application.platform == RuntimePlatform.OSXEditor ||
			    Application.platform == RuntimePlatform.WindowsEditor )
			{
				postData.Add("zip", "1");
			}

			Singleton<WebClient>.Instance.Request( StaticSet.SERVER_URL + ProtocolGameInfo.phpFileName, postData, Response );
		}
	}

	public static void Response(string resData)
	{
		SyncManager.LoadDeviceGameData();

		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELLAFEN));
		
		ELLAFEN res = null;
		try
		{
			res = (ELLAFEN)xmlSerializer.Deserialize( new StringReader(resData) );
		}
		catch (Exception)
		{
			res = null;
		}

		// On a parse failure the merge is skipped and loading is force-hidden, but the delegate
		// still runs and the flag is still reset.
		if (res != null)
		{
			PP_GamePlayDatas.GAMELEVELINFOs = res;
			PP_GamePlayDatas.GAMEINFOs = SyncManager.LoadGameData();

			PP_GamePlayDatas.GAMEINFOs.MAX_LEVEL = PP_GamePlayDatas.GAMELEVELINFOs.MAX_LEVEL; 
			PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs = PP_GamePlayDatas.GAMELEVELINFOs.GAMEOPTION.OPTIONs;
			PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs = PP_GamePlayDatas.GAMELEVELINFOs.GAMEINFO.GAMEs;
			PP_GamePlayDatas.GAMEINFOs.GAMETEXTINFO = PP_GamePlayDatas.GAMELEVELINFOs.GAMETEXTINFO;
			
			PP_GamePlayDatas.GAMEINFOs.mobile_event = PP_GamePlayDatas.GAMELEVELINFOs.mobile_event;
			PP_GamePlayDatas.GAMEINFOs.SPECIAL_OFFER = PP_GamePlayDatas.GAMELEVELINFOs.SPECIAL_OFFER;
			PP_GamePlayDatas.GAMEINFOs.CROSS_PROMOTION_INFO = PP_GamePlayDatas.GAMELEVELINFOs.CROSS_PROMOTION_INFO;

			//챕터가 증가 되었을시 파일 기록
			if( StaticSet.MaxStage > PP_PreferenceManager.GetLastMaxChapter() )
			{
				ProtocolBase.WritResDataToFileInLocal(resData, xmlFileName);	

				//쓰기완료 후 최근 열람 챕터 갱신
				PP_PreferenceManager.SetLastMaxChapter( StaticSet.MaxStage );

				PP_PreferenceManager.SetNewChapterPopupFlag(false);

				SyncManager.ChageNewGameData();
                SyncManager.SaveDeviceGameData();
			}
		}
		else
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}

		DeviceLogManager.Log("Delegate");
		
		if (mResDelegate != null)
		{
			mResDelegate.Invoke();
			mResDelegate = null;
		}

		PP_Protocol_GameInfo.IsCall = false;
	}
}
