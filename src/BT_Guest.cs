/*
 * Starts guest play by marking the session as guest. When online it refreshes game info from the
 * server; when offline it loads saved device data. Then it shows loading for a frame, reconciles
 * stored progress with the fetched level and moves to the world map.
 */
using UnityEngine;
using System.Collections;

public class BT_Guest : MonoBehaviour
{
	SyncManager	mSyncManager;
	public void Start()
	{
		mSyncManager = GameObject.Find("SyncManager").GetComponent<SyncManager>();	
	}
	
	public void Click_GuestMode()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, null, DorteRiaAnalytics.EventButton_Guest );//이벤트 처리[Normal]
		
		// Set before any request so that the response handler below deletes guest keys, not
		// Facebook ones.
		SyncManager.CurrentGameState = SyncManager.DefCurrentGameState.Guest;

		if(GameUtility.IsInternetReachable())
		{
			ProtocolGameInfo.Request(delegate () {
				Debug.Log("end");
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
				if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isInit == false)
				{
					GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBInit();
				}
				// Started by name, so the string must match the coroutine's method name exactly.
				StartCoroutine("Click_Button_GuestMode");
			});
		}
		else
		{
			SyncManager.LoadDeviceGameData();
			StartCoroutine("Click_Button_GuestMode");
		}
	}

	IEnumerator Click_Button_GuestMode()
	{	
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		// Waits one frame so the loading overlay can appear before the scene change starts.
		yield return null;
		
		PP_Protocol_GameInfo_Response();
	}

	public void PP_Protocol_GameInfo_Response()
	{	
		{
			// Keys are deleted only when local progress is ahead of game_level: this mode's star
			// keys 0 through MaxLevel inclusive and its last-clear key; e.g. a local 12 against
			// "8" wipes them, then 8 is stored.
			if(PP_PreferenceManager.GetLastClearStageNum() > System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
			{
				if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
				{
					for(int i = 0; i <= StaticSet.MaxLevel; i++)
					{
						PlayerPrefs.DeleteKey("StarCountFacebook_"+i);
					}
					
					PlayerPrefs.DeleteKey("LastClearStageNumFacebook");
				}
				else
				if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
				{
					for(int i = 0; i <= StaticSet.MaxLevel; i++)
					{
						PlayerPrefs.DeleteKey("StarCountGuest_"+i);
					}
					
					PlayerPrefs.DeleteKey("LastClearStageNumGuest");
				}
			}
			
			PP_PreferenceManager.SetLastClearStageNum(int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level));
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
		}
	}
}
