/*
 * Keeps a shared list of web pudding data with no duplicates. Adding and removing both check
 * membership first, and ExistWeb reports whether the list is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;
 

public class WebManager : Singleton<WebManager>
{
	// 거미줄 상태
	public enum WebState
	{
		None	= 0,
		Generateion	= 1,	// 생성	
		Shot	= 2,
		Normal	= 3,
		Break	= 4,
	}
	
	
	/// <summary>
	/// Static, so one list is shared by every instance and outlives it.
	/// </summary>
	public static List<PP_Data_Pudding> WebPuddingList 
	= new List<PP_Data_Pudding>();
	
	public void AddWebPuddidng(PP_Data_Pudding spiderPuddingData)
	{
		if ( !WebPuddingList.Contains(spiderPuddingData) )
			WebPuddingList.Add(spiderPuddingData);
	}
	
	public void RemoveWebPudding(PP_Data_Pudding spiderPuddingData)
	{
		if ( WebPuddingList.Contains(spiderPuddingData) )
			WebPuddingList.Remove(spiderPuddingData);
	}
	
	public bool ExistWeb()
	{
		if (  WebPuddingList == null || WebPuddingList.Count == 0  )
			return false;

		return true;
	}
}
