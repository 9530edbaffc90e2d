/*
 * Shows a popup listing Facebook friends so the player can ask the checked ones for bonus moves.
 * ShowPopup asks FacebookManager for friends, passing this object's name and the method name
 * GetFriendsResponse. GetFriendsResponse slides the panel in and builds slot items in batches of
 * 25, and CheckListPoint loads the next batch when the scroll reaches the end. The check-all
 * toggle and per-item checks decide which IDs ClickSendButton queues in sendIdsList. Requests go
 * out at most 50 IDs per call, and FacebookSendComplete_OneMore sends the next slice from what
 * remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;   

public class PP_Popup_AskBonusMoves : MonoBehaviour 
{
    public delegate void PP_CallBackDelegate();
    /// <summary>
    /// Invoked once at the end of CloseTweenComplete; the parameterless ShowPopup clears it.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate = null;
	
	public GameObject Switch;
	public GameObject Main;
	
	public GameObject Prefab_Friend_slot;
	public tk2dUIScrollableArea Panel_Scroll;
	
	/// <summary>
	/// A second parse of the full friend list, kept so ClickSendButton can reach friends whose
	/// slots are not built yet.
	/// </summary>
	FB_Friends srcJsonData = null;// 받은데이터 따로 저장.

	/// <summary>
	/// MaxFriendCount is the total friend count; ViewFriendCount is how many slots exist so far.
	/// </summary>
	int MaxFriendCount = 0;
	int ViewFriendCount = 0;
	
	bool isAllCheck = true;
	public GameObject CheckAll;
	
	private List<string> sendIdsList = new List<string>();
	
	/// <summary>
	/// Raw response text, re-parsed for each later batch because those calls pass null data.
	/// </summary>
	private string saveFData = string.Empty;
	
	public GameObject mContent;
	
	public GameObject btn_play;
	public GameObject btn_play_dis;


	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void ClickAskFriend()
	{
	}
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		// If FacebookManager shows its permission popup, nothing else happens, including the open
		// sound and the touch registration.
		if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup())
		{
			return;
		}
		PP_SoundManager.PlaySound_PopUpOpenClose();	// soundabc
		
		PP_ChapterMover.AddTouch(gameObject.name);
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		
		CheckAll.SetActive(true);
		isAllCheck = true;
		
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);
		
		// The friend list arrives later through GetFriendsResponse, which shows the panel.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		SetFriendList();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_AskBonusMoves);
	}
#region AddMoveCallback stack
	public void ShowPopup()
	{
		if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup())
		{
			return;
		}
		
		PP_SoundManager.PlaySound_PopUpOpenClose();	// soundabc
		
		PP_ChapterMover.AddTouch(gameObject.name);
		mPP_CallBackDelegate = null;
		
		
		CheckAll.SetActive(true);
		isAllCheck = true;
		
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		SetFriendList();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_AskBonusMoves);
	}
#endregion
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		// Sets the closed position directly and finishes at once instead of tweening out.
		Main.transform.localPosition = new Vector3(900f, 0, 0);
		CloseTweenComplete();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_AskBonusMoves);
	}
	
	void CloseTweenComplete()
	{
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(gameObject.name);
		
		// Destroy takes effect at the end of the frame, so childCount stays constant while this
		// loop runs.
		for(int i = 0; i < mContent.transform.childCount; i++)
		{
			Destroy(mContent.transform.GetChild(i).gameObject);
		}
		
		// Clears the layout's item list as well, so the next opening starts with an empty scroll
		// layout.
		Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();
		
		if(null != mPP_CallBackDelegate) mPP_CallBackDelegate.Invoke();
	}
	
	public void SetFriendList()
	{
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetFriends(PP_GamePlayDatas.MyFBID, gameObject.name, "GetFriendsResponse");
		}
	}
	
	/// <summary>
	/// Called after per-item changes. All checked turns check-all on; some checked turns it off but
	/// keeps send enabled; none checked also disables send.
	/// </summary>
	public void Check_CheckAll_BTEnable()
	{
		bool isCheckItem = false;
		int isCheckItemCount = 0;
		
		for(int i = 0; i < mContent.transform.childCount; i++)
		{
			GameObject item = mContent.transform.GetChild(i).gameObject;
			if(item.GetComponent<PP_FriendNameCheck_Item>().isCheck)
			{
				isCheckItem = true;
				isCheckItemCount++;
			}
		}
		
		if(isCheckItem)
		{
			if(isCheckItemCount == mContent.transform.childCount)
			{
				isAllCheck = true;
				CheckAll.SetActive(true);
				
				btn_play.SetActive(true);
				btn_play_dis.SetActive(false);
			}
			else
			{
				isAllCheck = false;
				CheckAll.SetActive(false);
				
				btn_play.SetActive(true);
				btn_play_dis.SetActive(false);
			}
		}
		else
		{
			isAllCheck = false;
			CheckAll.SetActive(false);
			
			btn_play.SetActive(false);
			btn_play_dis.SetActive(true);
		}
	}
	
	public void ClickCheckAll()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		if(isAllCheck)
		{
			isAllCheck = false;
			CheckAll.SetActive(false);
			
			btn_play.SetActive(false);
			btn_play_dis.SetActive(true);
			
			for(int i = 0; i < mContent.transform.childCount; i++)
			{
			    GameObject item = mContent.transform.GetChild(i).gameObject;
			    item.GetComponent<PP_FriendNameCheck_Item>().ForceChecked(false);
			}
		}
		else
		{
			isAllCheck = true;
			CheckAll.SetActive(true);
			
			btn_play.SetActive(true);
			btn_play_dis.SetActive(false);
			
			for(int i = 0; i < mContent.transform.childCount; i++)
			{
			    GameObject item = mContent.transform.GetChild(i).gameObject;
			    item.GetComponent<PP_FriendNameCheck_Item>().ForceChecked(true);
			}
		}
	}
	
	
	public void FacebookSendComplete()
	{
		ClosePopup();
	}
	
	/// <summary>
	/// Sends the next slice of up to 50 IDs left in sendIdsList after an earlier request; does
	/// nothing once the list is empty.
	/// </summary>
	public void FacebookSendComplete_OneMore()
	{
		if(sendIdsList.Count > 0)
		{
			string[] sendIds = null;
			bool isSendAll = false;
			if(sendIdsList.Count > 50)	//친구수가 50개 이상 인지 체크
			{
				isSendAll = true;
				sendIds = new string[50];
			}
			else
			{
				isSendAll = false;
				sendIds = new string[sendIdsList.Count];
			}
			
			int sendIDsListCount = 0;
			// Each pass copies index i, removes it, and steps i back. It therefore always reads
			// the new front item and moves the first 50 IDs out of the list.
			for(int i = 0; i < sendIdsList.Count; i++)
			{
				sendIds[sendIDsListCount] = sendIdsList[i];
				
				sendIdsList.Remove(sendIdsList[i]);
				i--;
				sendIDsListCount++;
				if(sendIDsListCount == 50) break;
			}
			
			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().AskAddMove_AppRequest(sendIds, isSendAll);
		}
	}
	
	public void ClickSendButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();		// soundabc
		
		sendIdsList.Clear();		//리스트 초기화
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		// Iterates over every friend, not only the built slots. Built slots add their uid when
		// checked; unbuilt friends are added only while check-all is on. For example, with 60
		// friends, 25 slots and check-all on, all 60 IDs are queued.
		for(int i = 0; i < srcJsonData.data.Length; i++)
		{
			if(mContent.transform.childCount > i)
			{
				PP_FriendNameCheck_Item checkerItem = mContent.transform.GetChild(i).gameObject.GetComponent<PP_FriendNameCheck_Item>();
				if(checkerItem.isCheck)
				{
					sendIdsList.Add(checkerItem.uid);
				}
			}
			else
			{
				if(isAllCheck)
				{
					sendIdsList.Add(srcJsonData.data[i].id);
				}
			}
		}
		
		if(sendIdsList.Count > 0)
		{
			string[] sendIds = null;
			bool isSendAll = false;
			// isSendAll is true only when more than 50 IDs are queued; the rest stay in
			// sendIdsList for FacebookSendComplete_OneMore.
			if(sendIdsList.Count > 50)	//친구수가 50개 이상 인지 체크
			{
				isSendAll = true;
				sendIds = new string[50];
			}
			else
			{
				isSendAll = false;
				sendIds = new string[sendIdsList.Count];
			}
			
			int sendIDsListCount = 0;
			for(int i = 0; i < sendIdsList.Count; i++)
			{
				sendIds[sendIDsListCount] = sendIdsList[i];
				
				sendIdsList.Remove(sendIdsList[i]);
				i--;
				sendIDsListCount++;
				if(sendIDsListCount == 50) break;
			}
			
			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().AskAddMove_AppRequest(sendIds, isSendAll);
		}
		else
		{
			// Nothing to send, so the loading indicator shown above is removed here.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}
	
	public void GetFriendsResponse(string data)
	{	
		// Starts the panel off to the left and tweens it to the centre with an overshooting ease.
		Main.transform.localPosition = new Vector3(-900f, 0, 0);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
		StartCoroutine(GetFriendsResponse_Coroutine(data, true));		
	}
	
	private IEnumerator GetFriendsResponse_Coroutine(string data, bool _isFirst)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		FB_Friends jsonData = null;
		if(_isFirst)
		{
			saveFData = data;
			// The first call stores the text and resets the counters; later calls re-parse
			// saveFData and continue from ViewFriendCount.
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			srcJsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			MaxFriendCount = jsonData.data.Length;
			ViewFriendCount = 0;
		}
		else
		{
			data = saveFData;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
		}
		
		
		int startI = ViewFriendCount;
		for(int i = startI; i < jsonData.data.Length; i++)
		{	
			GameObject clonGO = Instantiate(Prefab_Friend_slot) as GameObject;

			tk2dUILayout layout = clonGO.GetComponent<tk2dUILayout>();
			Panel_Scroll.ContentLayoutContainer.AddLayout(layout, tk2dUILayoutItem.FixedSizeLayoutItem());
			
			clonGO.transform.localPosition = new Vector3(clonGO.transform.localPosition.x, clonGO.transform.localPosition.y, -1);
			
			clonGO.GetComponent<PP_FriendNameCheck_Item>().SetLabel(jsonData.data[i].name, jsonData.data[i].id, this);
			
			clonGO.transform.localScale = new Vector3(1f, 1f, 1f);
			
			// New slots follow the current check-all state, so batches loaded later match the
			// header toggle.
			if(isAllCheck)
			{
				clonGO.GetComponent<PP_FriendNameCheck_Item>().ForceChecked(true);
			}
			else
			{
				clonGO.GetComponent<PP_FriendNameCheck_Item>().ForceChecked(false);
			}
			
			ViewFriendCount++;
			// Stops after each multiple of 25 slots before yielding, so 60 friends load as 25, 50,
			// then 60. Other slots are added one per frame.
			if(ViewFriendCount % 25 == 0)
			{
			    break;
			}
			
			yield return null;
		}
		
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();

		
		// Stopping by name restarts the watcher with a fresh end position and reset flag after
		// each batch.
		StopCoroutine("CheckListPoint");
		if(ViewFriendCount < MaxFriendCount)
		{
			StartCoroutine("CheckListPoint");
		}
	}
	
	public IEnumerator CheckListPoint()
	{
		// The end position is measured once when the watcher starts, from the content length at
		// that time.
		float lastPos = Panel_Scroll.ContentLength - Panel_Scroll.VisibleAreaLength;
		
		bool isLoaded = false;
		while(true)
		{
			// isLoaded keeps one watcher from requesting more than one batch. The batch it starts
			// then restarts the watcher, which polls every 0.1 seconds.
			if(mContent.transform.localPosition.y >= lastPos && !isLoaded)
			{
				isLoaded = true;
				
				if(MaxFriendCount > ViewFriendCount)
				{
					StartCoroutine(GetFriendsResponse_Coroutine(null, false));
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
}
