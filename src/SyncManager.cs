using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Which mode the player plays in, and the guest's game info kept on the device. A guest's
/// progress, coins, jewels, items and keys live only in GameData.xml of the save folder; a
/// Facebook player's live on the server.
/// </summary>
public class SyncManager : MonoBehaviour
{
	public enum DefCurrentGameState
	{
		Guest,
		Facebook,
	}
	
	public static DefCurrentGameState CurrentGameState = DefCurrentGameState.Guest;
	
	private static ELLAFEN mDeviceGameData;
	
	private static string DeviceGameDataPath
	{
		get { return Path.Combine(Application.persistentDataPath, "GameData.xml"); }
	}
	
	/// <summary>
	/// Reads the guest's saved game info, which then is the game info in play. Without a save
	/// nothing changes.
	/// </summary>
	public static void LoadDeviceGameData()
	{
		if(!File.Exists(DeviceGameDataPath))
			return;
		
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELLAFEN));
		using(StreamReader reader = new StreamReader(DeviceGameDataPath))
		{
			mDeviceGameData = (ELLAFEN)xmlSerializer.Deserialize(reader);
		}
		PP_GamePlayDatas.GAMEINFOs = mDeviceGameData;
	}
	
	/// <summary>
	/// The guest's game info: the saved one, or for a new guest a copy of the server's guest reply.
	/// </summary>
	public static ELLAFEN LoadGameData()
	{
		if(mDeviceGameData != null)
			return mDeviceGameData;
		
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELLAFEN));
		StringWriter writer = new StringWriter();
		xmlSerializer.Serialize(writer, PP_GamePlayDatas.GAMELEVELINFOs);
		mDeviceGameData = (ELLAFEN)xmlSerializer.Deserialize(new StringReader(writer.ToString()));
		return mDeviceGameData;
	}
	
	public static void SaveDeviceGameData()
	{
		mDeviceGameData = PP_GamePlayDatas.GAMEINFOs;
		
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELLAFEN));
		using(StreamWriter writer = new StreamWriter(DeviceGameDataPath))
		{
			xmlSerializer.Serialize(writer, mDeviceGameData);
		}
	}
	
	/// <summary>
	/// New chapters came with the server's level data: their key boxes join the guest's.
	/// </summary>
	public static void ChageNewGameData()
	{
		PP_TBOXINFO newBoxes = PP_GamePlayDatas.GAMELEVELINFOs.TBOXINFO;
		if(newBoxes == null || newBoxes.TBOXs == null)
			return;
		
		if(PP_GamePlayDatas.GAMEINFOs.TBOXINFO == null || PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs == null)
		{
			PP_GamePlayDatas.GAMEINFOs.TBOXINFO = newBoxes;
			return;
		}
		
		List<PP_TBOX> boxes = new List<PP_TBOX>(PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs);
		foreach(PP_TBOX box in newBoxes.TBOXs)
		{
			if(!boxes.Exists(b => b.tid.Equals(box.tid)))
			{
				boxes.Add(box);
			}
		}
		PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs = boxes.ToArray();
	}
	
	/// <summary>
	/// A guest's free key for the chapter being unlocked: a sender with no friend (uid 0) joins the
	/// key box, up to the three keys a box needs. Facebook keys come from the server instead.
	/// </summary>
	public static void AddKeySender_ForGuest()
	{
		if(CurrentGameState != DefCurrentGameState.Guest)
			return;
		
		int levelZone = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone);
		foreach(PP_TBOX box in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
		{
			if(box.opened.Equals("false") && Convert.ToInt32(box.tid) + 1 == levelZone)
			{
				if(box.KEYSENDERs == null)
					box.KEYSENDERs = new PP_KEYSENDER();
				
				List<PP_SENDER> senders = box.KEYSENDERs.SENDERs == null ? new List<PP_SENDER>() : new List<PP_SENDER>(box.KEYSENDERs.SENDERs);
				if(senders.Count < StaticSet.NeedKeyCountForOneStage)
				{
					PP_SENDER sender = new PP_SENDER();
					sender.uid = "0";
					senders.Add(sender);
					box.KEYSENDERs.SENDERs = senders.ToArray();
					SaveDeviceGameData();
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// A Facebook login on the world map brought the player's game info: the map starts again
	/// with it.
	/// </summary>
	public void PP_Protocol_GameInfo_Response()
	{
		PP_PreferenceManager.SetLastClearStageNum(int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level));
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ReloadWorldMap();
	}
}
