/*
 * Lobby play button: in Facebook mode it requests game info. Its response handler is also reached
 * through the guest coroutine; it trims stored progress to the fetched level and opens the world
 * map.
 */
using UnityEngine;
using System.Collections;

public class BT_Play : MonoBehaviour
{
	SyncManager	mSyncManager;
	public void Start()
	{
		mSyncManager = GameObject.Find("SyncManager").GetComponent<SyncManager>();	
	}

	public void PP_Protocol_GameInfo_Response()
	{
		{
			// When the stored last-clear stage equals or trails game_level nothing is deleted, and
			// the stored value is overwritten either way.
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
	
	public void Click_Button()
	{	
		Debug.Log("Click_Button()");
		PP_SoundManager.PlaySound_ButtonClick();
		// Outside Facebook mode the click does nothing beyond the sound.
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			Debug.Log("Facebook Login Mode");
			PP_Protocol_GameInfo.Request();
		}
	}
	
	public void Click_GuestMode()
	{
		SyncManager.CurrentGameState = SyncManager.DefCurrentGameState.Guest;
		// Unlike the guest button, this path sends no request and uses whatever game info is
		// already held.
		StartCoroutine("Click_Button_GuestMode");
	}
	
	IEnumerator Click_Button_GuestMode()
	{	
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		yield return null;

		PP_Protocol_GameInfo_Response();
	}
}
