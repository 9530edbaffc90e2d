using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Log kept on the device: each line goes to the log and to DeviceLog.txt in the save folder.
/// </summary>
public static class DeviceLogManager
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
		
		try
		{
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "DeviceLog.txt"), DateTime.UtcNow.ToString("s") + " " + msg + "\n");
		}
		catch(Exception e)
		{
			Debug.Log("DeviceLogManager: " + e.Message);
		}
	}
}
