/*
 * Drives the invite-friends pop-up: it builds one of two friend lists from game data, shows it in
 * slots of two friends each, and sends Facebook app requests to the checked friends. Opening goes
 * ShowPopup, then SetFriendList, then GetFriendsResponse, which serializes the invite list to JSON
 * and starts a paging coroutine. Each paging coroutine adds up to 26 friends per pass and then
 * starts a poller that loads the next page when the scroll reaches the bottom. The two tabs share
 * isAllCheck, inputText and currentFListType, so the check-all state and the search text carry
 * across tabs. Sending takes at most 50 ids per request and keeps the rest in sendIdsList for
 * FacebookSendComplete_OneMore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Invite-friends pop-up with two tabs, "AllFriends" (invite list) and "EllaFenFriends" (friends
/// already playing). Each slot prefab shows two friends, side A and side B, so a slot holds friends
/// 2k and 2k+1 of the current list.
/// </summary>
public class PP_Popup_InviteFriends : MonoBehaviour
{
	/// <summary>
	/// Set by the ShowPopup overload that takes a delegate, and invoked at the end of
	/// CloseTweenComplete whenever it is not null.
	/// </summary>
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate mPP_CallBackDelegate = null;

	/// <summary>
	/// Switch is activated on open and deactivated on close. Main is the panel that slides in from
	/// x = -900 and is moved to x = 900 on close.
	/// </summary>
	public GameObject	Switch				= null;
	public GameObject	Main				= null;
	public GameObject	Prefab_Friend_slot	= null;
	
	public tk2dUIScrollableArea	Panel_Scroll_AllFriends			= null;
	public tk2dUIScrollableArea	Panel_Scroll_EllaFenFriends	= null;
	public GameObject			CheckAll						= null;
	public GameObject			mContent_AllFriends				= null; // 스크롤과 같이움직일 객체
	public GameObject			mContent_EllaFenFriends		= null; // 스크롤과 같이움직일 객체
	public GameObject			btn_play						= null;
	public GameObject			btn_play_dis					= null;
	public GameObject			Scroll_Tumb_AllFriends			= null;
	public GameObject			Scroll_Tumb_EllaFenFriends	= null;
	public GameObject			Select_allFriends				= null;
	public GameObject			Select_ellaFenFriends		= null;

	/// <summary>
	/// Number of entries in the current invite list. After a search this is the number of matches
	/// rather than the full list.
	/// </summary>
	private int							MaxFriendCount_AllFriends		= 0;
	/// <summary>
	/// Count of entries already placed in slots. It is also the index where the next page resumes.
	/// </summary>
	private int							ViewFriendCount_AllFriends		= 0;
	/// <summary>
	/// Shared by both tabs. New slots read it to decide their initial check state, and
	/// ClickSendButton reads it to decide whether entries not yet loaded are included.
	/// </summary>
	private bool						isAllCheck						= true;
	/// <summary>
	/// Ids still waiting to be sent. ClickSendButton fills it, and each request removes up to 50
	/// from the front.
	/// </summary>
	private List<string>				sendIdsList						= new List<string>();
	/// <summary>
	/// Parsed copy of the list in the same order as the slots, so ClickSendButton can turn a slot
	/// position back into an id. A search replaces it with the filtered list.
	/// </summary>
	private FB_Friends					srcJsonData_AllFriends			= null;
	/// <summary>
	/// The unfiltered JSON of the list. Later pages and searches parse it again instead of
	/// rebuilding it from game data.
	/// </summary>
	private string						saveFData_AllFriends			= string.Empty;
	/// <summary>
	/// The slot most recently created, whose side B the next friend fills.
	/// </summary>
	private	GameObject					GetFriendsResponse_Coroutine_ClonGO_AllFriends	= null;
	/// <summary>
	/// 1 means the next friend starts a new slot on side A. 2 means the next friend fills side B of
	/// the slot in the ClonGO field.
	/// </summary>
	private	int							GetFriendsResponse_Coroutine_Type_AllFriends	= 1;
	
	private int						MaxFriendCount_EllaFenFriends			= 0;
	private int						ViewFriendCount_EllaFenFriends			= 0;
	private FB_Friends				srcJsonData_EllaFenFriends				= null;
	private string					saveFData_EllaFenFriends					= string.Empty;
	private	GameObject				GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends	= null;
	private	int						GetFriendsResponse_Coroutine_Type_EllaFenFriends		= 1;

	/// <summary>
	/// Label that shows either the search text or the placeholder "Search Friends".
	/// </summary>
	public EasyFontTextMesh		Input_FriendName	= null;
	private string				inputText			= string.Empty;
	/// <summary>
	/// Non-null only while the on-screen keyboard opened by Click_SearchText is still waiting for
	/// input.
	/// </summary>
	TouchScreenKeyboard			mTouchScreenKeyboard= null;

	/// <summary>
	/// Clears the label and opens the keyboard. CheckKeyboard, called each frame from Update, picks
	/// up the result.
	/// </summary>
	public void Click_SearchText()
	{
		Input_FriendName.Text = string.Empty;
		mTouchScreenKeyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false);
		
	}

	/// <summary>
	/// Polled every frame. It acts once when the keyboard reports done, then drops the reference so
	/// the same text is not applied twice.
	/// </summary>
	void CheckKeyboard()
	{
		if(mTouchScreenKeyboard == null) return;

		if (mTouchScreenKeyboard.done)
		{
			inputText = mTouchScreenKeyboard.text;
			mTouchScreenKeyboard = null;
			
			// An empty entry restores the placeholder. The list is rebuilt only if a search is
			// active, and SetSearchList turns the placeholder back into an empty filter, so the
			// full list returns.
			if(inputText.Equals(string.Empty))
			{
				inputText = "Search Friends";
				Input_FriendName.Text = inputText;
				if(findFriend)
				{
					SetSearchList();
					findFriend = false;
				}
			}
			else
			{
				Input_FriendName.Text = inputText;
				SetSearchList();
				findFriend = true;
			}
		}
	}

	/// <summary>
	/// Set when the AllFriends (A) or EllaFenFriends (B) list currently shows search results, so
	/// switching tabs knows to rebuild the full list.
	/// </summary>
	bool isFind_A = false;
	bool isFind_B = false;

	/// <summary>
	/// Rebuilds the visible tab from its saved JSON, with inputText as a case-insensitive filter.
	/// An empty filter shows everything.
	/// </summary>
	void SetSearchList()
	{
		if(inputText.Equals("Search Friends"))
		{
			inputText = string.Empty;
		}
		
		if (currentFListType == FListType.AllFriends)
		{
			isFind_A = true;
			// Destroy takes effect at the end of the frame, so childCount does not shrink during
			// this loop and indexing by i reaches every child.
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
			// A rebuilt list must start on side A of a new slot, whatever side the previous list
			// ended on.
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			StartCoroutine(GetFriendsResponse_Coroutine(this.saveFData_AllFriends, true));
		}
		else if (currentFListType == FListType.EllaFenFriends)
		{
			isFind_B = true;
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
			GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(this.saveFData_EllaFenFriends, true));
		}
	}

	void Start()
	{
	}

	void Update()
	{
		CheckKeyboard();
	}

	public void ClickAskFriend()
	{
	}

	/// <summary>
	/// Recounts the visible tab's checked sides and syncs isAllCheck, the CheckAll mark and the
	/// enabled or disabled play button. Example: with 3 visible sides and 2 checked, isAllCheck
	/// becomes false and play stays enabled. With 0 checked, play is disabled.
	/// </summary>
	public void Check_CheckAll_BTEnable()
	{
		if ( currentFListType == FListType.AllFriends )
		{
			bool isSel = false;
			int checkcount = 0;
			int totalcount = 0;

			// An empty list counts as selected, and 0 checked equals 0 total, so the result is
			// "all checked" with play enabled.
			if (mContent_AllFriends.transform.childCount == 0)
			{
				isSel = true;
			}

			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_AllFriends.transform.GetChild(i).gameObject;

				// Only sides whose back image is active hold a friend. A slot filled only on side
				// A counts once.
				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf  == true ) {
					if (childObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
					{
						isSel = true;
						checkcount ++;
					}
				}
				
				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf  == true ) {
					if (childObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
					{
						isSel = true;
						checkcount ++;
					}
				}

				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf ) {
					totalcount++;
				}

				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf ) {
					totalcount++;
				}
			}

			// Any checked side enables play. Check-all stays on only when every visible side is
			// checked.
			if (isSel)
			{
				if ( checkcount == totalcount ) {
					isAllCheck = true;
					CheckAll.SetActive(true);
					btn_play.SetActive(true);
					btn_play_dis.SetActive(false);
				} else {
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
		else if (currentFListType == FListType.EllaFenFriends)
		{
			// Same rule as the AllFriends branch, applied to the second tab's content.
			bool isSel = false;
			int checkcount = 0;
			int	totalcount = 0;

			if (mContent_EllaFenFriends.transform.childCount == 0)
			{
				isSel = true;
			}

			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;

				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf  == true ) {
					if (childObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
					{
						isSel = true;
						checkcount++;
					}
				}
				
				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf  == true ) {
					if (childObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
					{
						isSel = true;
						checkcount++;
					}
				}

				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf ) {
					totalcount++;
				}

				if ( childObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf ) {
					totalcount++;
				}
			}
			if (isSel)
			{
				if ( checkcount == totalcount ) {
					isAllCheck = true;
					CheckAll.SetActive(true);
					btn_play.SetActive(true);
					btn_play_dis.SetActive(false);
				} else {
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
	}
	
	/// <summary>
	/// Stops here if FacebookManager reports that it is showing its permission pop-up. Otherwise it
	/// resets check-all to on, clears the search, and loads the invite list.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		// 퍼미션 체크
		if( GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup() == true ){
			return;
		}
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(this.gameObject.name);
		mPP_CallBackDelegate = _mPP_CallBackDelegate;

		this.CheckAll.SetActive(true);
		isAllCheck = true;
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);

		inputText = string.Empty;
		Input_FriendName.Text = "Search Friends";
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

		// The tab is selected before the list is loaded, so currentFListType already points at
		// AllFriends when slots are built.
		Click_AllFirendsTap();

		SetFriendList();

		// UX
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_InviteFriends);
	}

	/// <summary>
	/// Same steps as the overload above, but it leaves mPP_CallBackDelegate as it was, so a
	/// callback from an earlier open still runs on close.
	/// </summary>
	public void ShowPopup()
	{
		// 퍼미션 체크
		if( GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup() == true ){
			return;
		}
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(this.gameObject.name);
		
		this.CheckAll.SetActive(true);
		isAllCheck = true;
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);
		
		inputText = string.Empty;
		Input_FriendName.Text = "Search Friends";
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		Click_AllFirendsTap();
		
		SetFriendList();
		
		// UX
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_InviteFriends);
	}
	
	/// <summary>
	/// Moves Main off-screen at once, with no tween, and then tears down through
	/// CloseTweenComplete.
	/// </summary>
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();

		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		CloseTweenComplete();

		// UX
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_InviteFriends);
	}

	/// <summary>
	/// Hides the pop-up, destroys all slots in both lists, stops both scroll pollers and then runs
	/// the callback. GetFriendsResponse also calls it when no list data is available.
	/// </summary>
	void CloseTweenComplete()
	{
		Switch.SetActive(false);

		PP_ChapterMover.RemoveTouch(this.gameObject.name);

		isFind_A = false;

		for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
		{
			Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
		}
		Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
		
		for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
		{
			Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
		}
		Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
		
		// The pollers are started by name, so stopping them by the same names ends them.
		StopCoroutine("CheckListPoint");
		StopCoroutine("CheckListPoint_EllaFenFriends");

		if (mPP_CallBackDelegate != null)
		{
			mPP_CallBackDelegate();
		}
	}

	/// <summary>
	/// Passing null means the pop-up closes if building the invite list throws.
	/// </summary>
	public void SetFriendList()
	{
		GetFriendsResponse(null);
	}
	
	
	enum FListType
	{
		AllFriends,
		EllaFenFriends
	};
	
	/// <summary>
	/// Shows the AllFriends panel and its scroll thumb and recomputes the buttons. If a search was
	/// active on this tab, it rebuilds the full list from the saved JSON.
	/// </summary>
	public void Click_AllFirendsTap()
	{
		currentFListType = FListType.AllFriends;

		Scroll_Tumb_AllFriends.SetActive(true);
		Scroll_Tumb_EllaFenFriends.SetActive(false);
		Panel_Scroll_AllFriends.gameObject.SetActive(true);
		Panel_Scroll_EllaFenFriends.gameObject.SetActive(false);
		Select_allFriends.SetActive ( true );
		Select_ellaFenFriends.SetActive( false );
		
		Check_CheckAll_BTEnable();

		// Refresh
		if ( isFind_A ) {
			// Clearing the flag and the text before restarting the coroutine makes it take the
			// unfiltered path.
			isFind_A = false;
			inputText = string.Empty;
			Input_FriendName.Text = "Search Friends";
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			StartCoroutine(GetFriendsResponse_Coroutine(this.saveFData_AllFriends, true));
		}
	}

	/// <summary>
	/// Shows the second tab. Its list is built on the first visit, and rebuilt if a search had been
	/// active on it.
	/// </summary>
	public void Click_EllaFenFirendsTap()
	{
		inputText = string.Empty;
		currentFListType = FListType.EllaFenFriends;
		
		Scroll_Tumb_AllFriends.SetActive(false);
		Scroll_Tumb_EllaFenFriends.SetActive(true);
		Panel_Scroll_AllFriends.gameObject.SetActive(false);
		Panel_Scroll_EllaFenFriends.gameObject.SetActive(true);
		Select_allFriends.SetActive ( false );
		Select_ellaFenFriends.SetActive( true );

		Check_CheckAll_BTEnable();

		// Refresh
		if ( isFind_B )
		{
			inputText = string.Empty;
			Input_FriendName.Text = "Search Friends";
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
		}
		// Called every time this tab is shown. It returns early when slots already exist and no
		// search is active.
		GetFriendsResponse_EllaFenFriends();
	}

	/// <summary>
	/// Flips isAllCheck and forces every side of every slot in both lists to match, whichever tab
	/// is visible. Entries not loaded yet take the state from isAllCheck when they are created.
	/// </summary>
	public void ClickCheckAll()
	{
		PP_SoundManager.PlaySound_ButtonClick();

		if (isAllCheck == true)
		{
			isAllCheck = false;
			this.CheckAll.SetActive(false);
			btn_play.SetActive(false);
			btn_play_dis.SetActive(true);

			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_AllFriends.transform.GetChild(i).gameObject;
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
			
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
		}
		else
		{
			isAllCheck = true;
			this.CheckAll.SetActive(true);
			btn_play.SetActive(true);
			btn_play_dis.SetActive(false);

			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_AllFriends.transform.GetChild(i).gameObject;
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
			
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				childObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
		}
	}

	public void FacebookSendComplete()
	{
		// 팝업 닫는다
		ClosePopup();
	}

	/// <summary>
	/// Sends the next batch of up to 50 ids left over from ClickSendButton. isOneMore tells
	/// FacebookManager whether more ids remain after this batch.
	/// </summary>
	public void FacebookSendComplete_OneMore() // 보내고도 보낼 인원이 넘아갈 경우
	{
		if(sendIdsList.Count > 0)
		{
			string[] toIds = null;
			bool isOneMore = false;
			if(sendIdsList.Count > 50)
			{
				isOneMore = true;
				toIds = new string[50];
			}
			else
			{
				isOneMore = false;
				toIds = new string[sendIdsList.Count];
			}
			
			int ttt = 0;
			// Each pass copies index 0, removes it and steps i back to 0, so the array gets the
			// first 50 ids in order. Example: 120 ids are sent as 50, then 50, then 20, with
			// isOneMore true, true, false.
			for(int i = 0; i < sendIdsList.Count; i++)
			{
				toIds[ttt] = sendIdsList[i];
				sendIdsList.Remove(sendIdsList[i]);
				i -= 1;
				ttt += 1;
				if(ttt == 50)
				{
					break;
				}
			}

			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_InviteFriends(toIds, isOneMore);
		}
	}
	/// <summary>
	/// Collects ids from the visible tab only. The checked slot sides come first, then every entry
	/// not yet loaded if isAllCheck is on. The first 50 are sent in one request.
	/// </summary>
	public void ClickSendButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

		sendIdsList.Clear();
		
		if (currentFListType == FListType.AllFriends)
		{
			// Id 리스트 만들기		
			int idx = 0;
			// idx advances once per filled side, so srcJsonData[idx] is the friend shown on that
			// side. This holds because slots were filled A, B, A, B in list order.
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_AllFriends.transform.GetChild(i).gameObject;
				PP_FriendNameCheck_Item_B childObj_SC = childObj.GetComponent<PP_FriendNameCheck_Item_B>();

				if ( childObj_SC .Img_Back_A.activeSelf ) {
					if (childObj_SC.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[idx].id);
					}
					idx += 1;
				}

				if ( childObj_SC .Img_Back_B.activeSelf ) {
					if (childObj_SC.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[idx].id);
					}
					idx += 1;
				}
			}
			// Entries from idx onward have no slot yet. Example: 26 of 60 loaded with check-all on
			// adds the 34 remaining ids.
			for(int i = idx; i < srcJsonData_AllFriends.data.Length; i++ )
			{
				if ( isAllCheck == false ) continue;

				sendIdsList.Add(srcJsonData_AllFriends.data[i].id);
			}
		}
		else if (currentFListType == FListType.EllaFenFriends)
		{
			// Id 리스트 만들기		
			int idx = 0;
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject childObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
				PP_FriendNameCheck_Item_B childObj_SC = childObj.GetComponent<PP_FriendNameCheck_Item_B>();

				if ( childObj_SC .Img_Back_A.activeSelf ) {
					if (childObj_SC.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[idx].id);
					}
					idx += 1;
				}

				if ( childObj_SC .Img_Back_B.activeSelf ) {
					if (childObj_SC.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[idx].id);
					}
					idx += 1;
				}
			}
			for(int i = idx; i < srcJsonData_EllaFenFriends.data.Length; i++ )
			{
				if ( isAllCheck == false ) continue;

				sendIdsList.Add(srcJsonData_EllaFenFriends.data[i].id);
			}
		}

		Debug.Log(sendIdsList.Count);
		if(sendIdsList.Count > 0)
		{
			string[] toIds = null;
			bool isOneMore = false;
			// The same 50-id batching as FacebookSendComplete_OneMore. Ids past the first 50 stay
			// in sendIdsList.
			if(sendIdsList.Count > 50)
			{
				isOneMore = true;
				toIds = new string[50];
			}
			else
			{
				isOneMore = false;
				toIds = new string[sendIdsList.Count];
			}
			
			int ttt = 0;
			for(int i = 0; i < sendIdsList.Count; i++)
			{
				toIds[ttt] = sendIdsList[i];
				sendIdsList.Remove(sendIdsList[i]);
				i -= 1;
				ttt += 1;
				if(ttt == 50)
				{
					break;
				}
			}

			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_InviteFriends(toIds, isOneMore);
		}
		else
		{
			// Nothing is checked, so no request is made, and the loading indicator shown at the
			// start is hidden.
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}

	/// <summary>
	/// Builds the second tab's list from PP_GamePlayDatas friends, using uid as the id and fb_name
	/// as the name. It serializes the list to JSON so the shared paging path can parse it.
	/// </summary>
	public void GetFriendsResponse_EllaFenFriends()
	{
		// Keeps an existing list, and the check states on its slots, when the tab is revisited
		// without a search.
		if ( mContent_EllaFenFriends.transform.childCount > 0 && ! isFind_B ) return;
		if ( isFind_B ) isFind_B = false;

		FB_Friends tdata = new FB_Friends();
		tdata.data = new FB_Friends_Data[ PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs.Length ];
		int idx = 0;
		foreach(PP_FRIENDS frd in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs ) {
			FB_Friends_Data fData = new FB_Friends_Data();
			fData.id = frd.uid;
			fData.name = frd.fb_name;
			tdata.data[ idx ] = fData;
			idx += 1;
		}
		// Serializing to a string lets later pages and searches parse the same data again through
		// saveFData_EllaFenFriends.
		string data = JsonFx.Json.JsonWriter.Serialize( tdata );

		GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
		StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine( data, true ));
	}

	/// <summary>
	/// Places one page of the second tab's list. _isFirst stores the JSON and starts from index 0.
	/// A later call parses the stored JSON again and continues from ViewFriendCount_EllaFenFriends.
	/// </summary>
	IEnumerator GetFriendsResponse_EllaFenFriends_Coroutine(string data, bool _isFirst)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		FB_Friends jsonData = null;
		// Parsed twice so that jsonData and srcJsonData_EllaFenFriends are separate objects.
		if( _isFirst ) {
			saveFData_EllaFenFriends = data;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>( data );
			srcJsonData_EllaFenFriends = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			MaxFriendCount_EllaFenFriends = jsonData.data.Length;
			ViewFriendCount_EllaFenFriends = 0;
		} else {
			data = saveFData_EllaFenFriends;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>( data );
		}

		// A non-empty inputText replaces both copies with matches only, using two passes: one
		// counts to size the arrays, the other fills them.
		if (inputText.Equals(string.Empty) == false )
		{
			GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			
			FB_Friends tdata = new FB_Friends();
			FB_Friends src_tdata = new FB_Friends();
			int count = 0;
			for(int i = 0; i < jsonData.data.Length; i++ )
			{
				// Case-insensitive substring match on the name. Example: "an" matches "Daniel" and
				// "ANNA".
				if(jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					count += 1;
				}
			}
			tdata.data = new FB_Friends_Data[count];
			src_tdata.data = new FB_Friends_Data[count];
			count = 0;
			for(int i = 0; i < jsonData.data.Length; i++ )
			{
				if(jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					tdata.data[count] = new FB_Friends_Data();
					tdata.data[count].id = jsonData.data[i].id;
					tdata.data[count].name = jsonData.data[i].name;
					src_tdata.data[count] = new FB_Friends_Data();
					src_tdata.data[count].id = jsonData.data[i].id;
					src_tdata.data[count].name = jsonData.data[i].name;
					count += 1;
				}
			}
			
			jsonData = tdata;
			srcJsonData_EllaFenFriends = src_tdata;
			
			MaxFriendCount_EllaFenFriends = jsonData.data.Length;
		}
		
		int count2 = 0;
		// Resumes where the previous page stopped. A first call starts at 0.
		int startI = ViewFriendCount_EllaFenFriends;
		for( int i = startI; i < jsonData.data.Length; ++i )
		{
			GameObject slotObj = null;
			// Friends alternate sides. The 1st, 3rd and 5th friends each create a slot and take
			// side A, and the 2nd, 4th and 6th fill side B of the slot just made.
			if( GetFriendsResponse_Coroutine_Type_EllaFenFriends == 1 )
			{
				slotObj = (GameObject)Instantiate( Prefab_Friend_slot );
				GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends = slotObj;
				tk2dUILayout layout = slotObj.GetComponent<tk2dUILayout>();
				Panel_Scroll_EllaFenFriends.ContentLayoutContainer.AddLayout( layout, tk2dUILayoutItem.FixedSizeLayoutItem() );
				slotObj.transform.localPosition = new Vector3( slotObj.transform.localPosition.x, slotObj.transform.localPosition.y, -1f );
				slotObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A( jsonData.data[i].name, jsonData.data[i].id, this );
				if (isAllCheck)
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				}
				else
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				}
				slotObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			}
			else
			{
				slotObj = GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends;
				slotObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B( jsonData.data[i].name, jsonData.data[i].id, this );
				if (isAllCheck)
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
				}
				else
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
				}
				slotObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			}
			
			// Because 26 is even, every page boundary falls after a side B, so the next page
			// starts a new slot.
			if( GetFriendsResponse_Coroutine_Type_EllaFenFriends == 1 ) {
				GetFriendsResponse_Coroutine_Type_EllaFenFriends = 2;
			} else if( GetFriendsResponse_Coroutine_Type_EllaFenFriends == 2 ) {
				GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			}
			
			ViewFriendCount_EllaFenFriends++;
			// Stops after every 26th friend, which is 13 slots. Example: 60 friends load as 26,
			// then 52, then 60. Yielding on other items spreads slot creation over frames.
			if( ViewFriendCount_EllaFenFriends%26 == 0 ) {
				// 로딩
				break;
			}
			
			yield return null;
		}
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		
		StopCoroutine("CheckListPoint_EllaFenFriends");
		// The bottom-of-list poller is started only while entries remain unloaded. It is stopped
		// by name first, so only one runs.
		if ( ViewFriendCount_EllaFenFriends < MaxFriendCount_EllaFenFriends ) {
			yield return StartCoroutine("CheckListPoint_EllaFenFriends");
		}
	}
	/// <summary>
	/// Polls every 0.1 s until it is stopped by name. When the content has scrolled to its end, it
	/// starts one more page. isLoaded keeps it from starting a second page, and the new page
	/// restarts the poller.
	/// </summary>
	public IEnumerator CheckListPoint_EllaFenFriends()
	{
		// Read once at start, so it is the scroll end for the content length at the moment this
		// page finished.
		float lastPos = Panel_Scroll_EllaFenFriends.ContentLength - Panel_Scroll_EllaFenFriends.VisibleAreaLength;
		
		bool isLoaded = false;
		while (true)
		{
			// Content y grows as the list scrolls down, so y at or past ContentLength −
			// VisibleAreaLength means the bottom is reached.
			if ( mContent_EllaFenFriends.transform.localPosition.y >= lastPos )
			{
				if( isLoaded == false ) { 
					isLoaded = true;

					if( MaxFriendCount_EllaFenFriends > ViewFriendCount_EllaFenFriends )
					{
						StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine( null, false ));
					}
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Tab that Check_CheckAll_BTEnable, SetSearchList and ClickSendButton act on.
	/// </summary>
	FListType currentFListType = FListType.AllFriends;
	/// <summary>
	/// Builds the invite list from PP_GamePlayDatas invites, dropping the current Facebook user. It
	/// then slides Main in from x = -900 and starts the first page.
	/// </summary>
	public void GetFriendsResponse( string data )
	{
		FB_Friends tdata = new FB_Friends();
		try
		{
			tdata.data = new FB_Friends_Data[ PP_GamePlayDatas.GAMEINFOs.INVITEINFO.INVITEs.Length ];
			
			int idx = 0;
			foreach(PP_Invite invData in PP_GamePlayDatas.GAMEINFOs.INVITEINFO.INVITEs ) {
				// The array is sized for every invite, and only entries that pass this test fill
				// its front.
				if( invData.uid.Equals( Facebook.Unity.AccessToken.CurrentAccessToken.UserId ) == false ) {
					FB_Friends_Data fData = new FB_Friends_Data();
					fData.id = invData.uid;
					fData.name = invData.first_name;
					tdata.data[ idx ] = fData;
					idx += 1;
				}
			}
			// Trims the unused tail left by skipped entries, so Length matches the friends kept.
			System.Array.Resize( ref tdata.data, idx );
			string tempFDataStr = JsonFx.Json.JsonWriter.Serialize( tdata );
			
			data = tempFDataStr;
		}
		catch( System.Exception )
		{
		}
		
		// data stays null only when the block above threw and the caller passed null. In that case
		// the pop-up shuts down.
		if (data == null)
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			CloseTweenComplete();
		}
		else
		{
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;

			// The start position must be set before the tween, which eases Main from x = -900 to 0
			// over StaticSet.PopUpOpenTime.
			Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
			Switch.SetActive(true);
			HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack));
			StartCoroutine(GetFriendsResponse_Coroutine(data, true));
		}
	}

	/// <summary>
	/// True while a non-empty search is applied. CheckKeyboard uses it to decide whether an empty
	/// entry must rebuild the list.
	/// </summary>
	private bool findFriend = false;

	/// <summary>
	/// Same as the EllaFenFriends loader but for the invite list. Keep the two in step when
	/// changing paging or the filter.
	/// </summary>
	IEnumerator GetFriendsResponse_Coroutine(string data, bool _isFirst)
	{
		// The loading indicator stays up until this page is placed.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

		FB_Friends jsonData = null;
		// On a first call the JSON is saved and parsed twice, giving separate objects for display
		// and for id lookup at send time.
		if( _isFirst ) {
			saveFData_AllFriends = data;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>( data );
			srcJsonData_AllFriends = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			MaxFriendCount_AllFriends = jsonData.data.Length;
			ViewFriendCount_AllFriends = 0;
		} else {
			data = saveFData_AllFriends;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>( data );
		}
		
		if (inputText.Equals(string.Empty) == false )
		{
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;

			FB_Friends tdata = new FB_Friends();
			FB_Friends src_tdata = new FB_Friends();
			int count = 0;
			for(int i = 0; i < jsonData.data.Length; i++ )
			{
				if(jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					count += 1;
				}
			}
			tdata.data = new FB_Friends_Data[count];
			src_tdata.data = new FB_Friends_Data[count];
			count = 0;
			for(int i = 0; i < jsonData.data.Length; i++ )
			{
				if(jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					tdata.data[count] = new FB_Friends_Data();
					tdata.data[count].id = jsonData.data[i].id;
					tdata.data[count].name = jsonData.data[i].name;
					src_tdata.data[count] = new FB_Friends_Data();
					src_tdata.data[count].id = jsonData.data[i].id;
					src_tdata.data[count].name = jsonData.data[i].name;
					count += 1;
				}
			}

			jsonData = tdata;
			srcJsonData_AllFriends = src_tdata;
			
			MaxFriendCount_AllFriends = jsonData.data.Length;
		}
		
		int count2 = 0;
		int startI = ViewFriendCount_AllFriends;
		// Same side A and side B alternation and 26-per-page stop as the second tab's loader.
		for( int i = startI; i < jsonData.data.Length; ++i )
		{
			GameObject slotObj = null;
			if( GetFriendsResponse_Coroutine_Type_AllFriends == 1 )
			{
				slotObj = (GameObject)Instantiate( Prefab_Friend_slot );
				GetFriendsResponse_Coroutine_ClonGO_AllFriends = slotObj;
				tk2dUILayout layout = slotObj.GetComponent<tk2dUILayout>();
				Panel_Scroll_AllFriends.ContentLayoutContainer.AddLayout( layout, tk2dUILayoutItem.FixedSizeLayoutItem() );
				slotObj.transform.localPosition = new Vector3( slotObj.transform.localPosition.x, slotObj.transform.localPosition.y, -1f );
				slotObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A( jsonData.data[i].name, jsonData.data[i].id, this );
				if (isAllCheck)
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				}
				else
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				}
				slotObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			}
			else
			{
				slotObj = GetFriendsResponse_Coroutine_ClonGO_AllFriends;
				slotObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B( jsonData.data[i].name, jsonData.data[i].id, this );
				if (isAllCheck)
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
				}
				else
				{
					slotObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
				}
				slotObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			}

			if( GetFriendsResponse_Coroutine_Type_AllFriends == 1 ) {
				GetFriendsResponse_Coroutine_Type_AllFriends = 2;
			} else if( GetFriendsResponse_Coroutine_Type_AllFriends == 2 ) {
				GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			}

			ViewFriendCount_AllFriends++;
			// Example: 30 invites place 26 on the first call. A poller then loads the last 4 on
			// reaching the bottom.
			if( ViewFriendCount_AllFriends%26 == 0 ) {
				// 로딩
				break;
			}
			
			yield return null;
		}

		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();

		// The previous poller is stopped by name before a new one starts, so at most one watches
		// this list.
		StopCoroutine("CheckListPoint");
		if ( ViewFriendCount_AllFriends < MaxFriendCount_AllFriends ) {
			yield return StartCoroutine("CheckListPoint");
		}
	}

	/// <summary>
	/// Polls the AllFriends scroll every 0.1 s and starts one more page at the bottom. It keeps
	/// running until GetFriendsResponse_Coroutine or CloseTweenComplete stops it.
	/// </summary>
	public IEnumerator CheckListPoint()
	{
		float lastPos = Panel_Scroll_AllFriends.ContentLength - Panel_Scroll_AllFriends.VisibleAreaLength;

		bool isLoaded = false;
		while (true)
		{
			if ( mContent_AllFriends.transform.localPosition.y >= lastPos )
			{
				if( isLoaded == false ) { 
					isLoaded = true;
					
					if( MaxFriendCount_AllFriends > ViewFriendCount_AllFriends )
					{
						StartCoroutine(GetFriendsResponse_Coroutine(null, false));
					}
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}
}
