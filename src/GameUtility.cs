using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scenes.
/// </summary>
public class GameUtility
{
	/// <summary>
	/// Kept for the files that alias it; no value is used.
	/// </summary>
	public enum GameState
	{
	}
	
	public static bool IsInternetReachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	/// <summary>
	/// True when the array is missing or empty, or any slot of it is not set.
	/// </summary>
	public static bool IsAnyArrayEmpty(GameObject[] array)
	{
		if(array == null || array.Length == 0)
			return true;
		
		foreach(GameObject item in array)
		{
			if(item == null)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Popups are laid out for portrait; landscape shows them at 80%, as the in-game setting
	/// popup does.
	/// </summary>
	public static void SetPopupSize(Transform popup)
	{
		if(OrientationManager.IsPortrait())
		{
			popup.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			popup.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}
	
	/// <summary>
	/// Time left until the end date of an event ("yyyy-MM-dd HH:mm:ss", UTC); zero once it has
	/// ended. Before the start date the whole event is left.
	/// </summary>
	public static TimeSpan GetRemainTime(string startDate, string endDate)
	{
		DateTime start = DateTime.Parse(startDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		DateTime end = DateTime.Parse(endDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		DateTime now = DateTime.UtcNow;
		
		if(now < start)
			now = start;
		
		if(now >= end)
			return TimeSpan.Zero;
		
		return end - now;
	}
}
