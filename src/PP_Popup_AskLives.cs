/*
 * Runs a popup where the player picks friends from two lists and sends them a lives request
 * through a FacebookManager object. The all-friends list arrives as a JSON string through the
 * GetFriendsResponse callback after SetFriendList asks for it. The second list is built from
 * PP_GamePlayDatas friend records, serialized into the same JSON shape. Both lists are filled by
 * coroutines that put two friends in each slot prefab and load 26 entries per batch; a polling
 * coroutine starts the next batch when the scroll area reaches its end. A search filters the saved
 * JSON and rebuilds the list, and sending maps checked slot sides back to friend ids and hands
 * them on in groups of at most 50.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Holoville.HOTween;

public class PP_Popup_AskLives : MonoBehaviour
{
    /// <summary>
    /// Switch is turned on when friend data arrives and off in CloseTweenComplete. Main is the
    /// panel that slides in from x -900 and is moved to x 900 on close.
    /// </summary>
    public GameObject			Switch;
    public GameObject 			Main;
	/// <summary>
	/// Instantiated once for every pair of friends. It must carry tk2dUILayout and
	/// PP_FriendNameCheck_Item_B components, because the loaders, the check-state code and the send
	/// code all fetch them.
	/// </summary>
	public GameObject			Prefab_Friend_slot;

    public tk2dUIScrollableArea Panel_Scroll_AllFriends;
	public tk2dUIScrollableArea Panel_Scroll_EllaFenFriends;
    public GameObject			CheckAll;
    public GameObject mContent_AllFriends;
    public GameObject mContent_EllaFenFriends;
	/// <summary>
	/// btn_play and btn_play_dis are always set as opposites, so exactly one send button shows.
	/// CheckAll is shown only while isAllCheck is true.
	/// </summary>
	public GameObject			btn_play;
	public GameObject			btn_play_dis;
    public GameObject Scroll_Tumb_AllFriends;
    public GameObject Scroll_Tumb_EllaFenFriends;
    public GameObject Select_allFriends;
    public GameObject Select_ellaFenFriends;
	
	/// <summary>
	/// MaxFriendCount is the entry count of the current, possibly filtered, list. ViewFriendCount
	/// is how many entries have been placed into slots, and loading continues while it is below
	/// MaxFriendCount.
	/// </summary>
	private int					MaxFriendCount_AllFriends;
	private int					ViewFriendCount_AllFriends;
	/// <summary>
	/// Kept in the same order as the slots so ClickSendButton can turn a slot side into an id;
	/// replaced by the filtered copy when a search is active.
	/// </summary>
	private FB_Friends			srcJsonData_AllFriends;
	/// <summary>
	/// The slot created most recently; the second entry of a pair is written into its B side
	/// instead of a new slot.
	/// </summary>
	private GameObject			GetFriendsResponse_Coroutine_ClonGO_AllFriends;

	private int					MaxFriendCount_EllaFenFriends;
	private int					ViewFriendCount_EllaFenFriends;
	private FB_Friends			srcJsonData_EllaFenFriends;
	private GameObject			GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends;

    public EasyFontTextMesh Input_FriendName;
    private TouchScreenKeyboard mTouchScreenKeyboard;


    /// <summary>
    /// Set when a search has filtered that list. Tab switches use it to rebuild the list without
    /// the filter, and CloseTweenComplete clears it.
    /// </summary>
    private bool isFind_A = false;
    private bool isFind_B = false;

	private enum FListType
	{
		AllFriends = 0,
		EllaFenFriends = 1
	}
	/// <summary>
	/// Decides which list the search, check-state and send code act on; only the two tab click
	/// handlers set it.
	/// </summary>
	private FListType currentFListType;
	
	/// <summary>
	/// Starts true, so new slot sides come up checked. ClickSendButton also uses it to decide
	/// whether friends not yet loaded into slots are sent.
	/// </summary>
	private bool isAllCheck = true;
    /// <summary>
    /// Ids still to be sent. ClickSendButton fills it, each send removes up to 50 from the front,
    /// and FacebookSendComplete_OneMore sends what remains.
    /// </summary>
    private List<string> sendIdsList = new List<string>();
	
	//Layout Object Move
	public void BroadcastMessage_ChangeOrientation()
	{
		// Scales the whole popup to 1 in portrait and to 0.8 in either landscape; any other
		// orientation value leaves the scale unchanged.
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}


    public void Click_SearchText()
    {
        // Clears the shown text and opens the on-screen keyboard with an empty start string.
        // CheckKeyboard, polled from Update, collects the result.
        Input_FriendName.Text = string.Empty;
        mTouchScreenKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false, false);

        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,
                                                            DorteRiaAnalytics.EventPopUp_AskLives,
                                                            DorteRiaAnalytics.EventButton_SearchText);
    }

    void CheckKeyboard()
    {
        if (mTouchScreenKeyboard != null)
        {
            // Nulling the reference after the text is read makes each finished keyboard session
            // apply only once. An empty entry puts the placeholder back, which SetSearchList then
            // treats as no filter, so the full list is rebuilt.
            if (mTouchScreenKeyboard.done)
            {
                inputText = mTouchScreenKeyboard.text;

                if(inputText.Equals(string.Empty))
                {
                    inputText = "Search Friends";
                }
                Input_FriendName.Text = inputText;
                mTouchScreenKeyboard = null;
                SetSearchList();
            }
        }
    }

    /// <summary>
    /// Current filter text; both the empty string and the placeholder "Search Friends" mean no
    /// filter.
    /// </summary>
    string inputText = string.Empty;
    void SetSearchList()
    {
        if(inputText.Equals("Search Friends"))
        {
            inputText = string.Empty;
        }

        // Only the list on the visible tab is rebuilt. Destroy is deferred to the end of the
        // frame, so childCount stays the same during the loop and every child is visited. Passing
        // true re-reads the saved JSON and resets the view count to zero, so the filter applies
        // from the first entry.
        if (currentFListType == FListType.AllFriends)
        {
            isFind_A = true;
            for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
            {
                Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
            }
            Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
            // Resets the pairing toggle so the first matching entry starts a new slot.
            GetFriendsResponse_Coroutine_Type_AllFriends = 1;
            StartCoroutine(GetFriendsResponse_Coroutine(saveFData_AllFriends, true));
        }
        else if(currentFListType == FListType.EllaFenFriends)
        {
            isFind_B = true;
            for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
            {
                Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
            }
            Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
            GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
            StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(saveFData_EllaFenFriends, true));
        }
    }

    
    void Start()
    {
    }

	/// <summary>
	/// Entries per loading batch; at two per slot, a full batch fills 13 slots. Batches end at
	/// multiples of 26, so after a full batch the pairing toggle has flipped an even number of
	/// times and is back at 1.
	/// </summary>
	const int FRIENDSET = 26;

	void Update ()
	{
        // Polled every frame because the keyboard reports that it is finished only through its
        // done flag.
        CheckKeyboard();
	}
	
	public void ClickAskFriend()
	{
		
	}
	
	//CheckAll 상태에 따른 버튼 비활성화 체크 함수
	public void Check_CheckAll_BTEnable()
	{
		if (currentFListType == FListType.AllFriends)
		{
			// cc counts sides that are visible and checked; dd counts sides that are visible. A
			// side counts only when its Img_Back object is active. Example: 3 slots showing 5
			// friends, all checked, give cc 5 and dd 5, so CheckAll stays on. With 2 checked,
			// CheckAll turns off but sending stays enabled. With none checked, only the disabled
			// send button shows.
			bool isChecked = false;

            int cc = 0;
            int dd = 0;
			
			// An empty list counts as fully checked: cc and dd both stay 0, so CheckAll and the
			// send button are turned on.
			if(mContent_AllFriends.transform.childCount == 0)
			{
				isChecked = true;
			}
			for (int i = 0 ; i < mContent_AllFriends.transform.childCount ; i++)
			{
				GameObject templObj = mContent_AllFriends.transform.GetChild(i).gameObject;
				if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf && templObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
				{
					isChecked = true;
                    cc++;
				}
                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf && templObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
                {
					isChecked = true;
                    cc++;
				}

                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf)
                {
                    dd++;
                }
                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf)
                {
                    dd++;
                }
			}
			
			if (isChecked == true)
			{
                if (cc == dd)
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
		else if (currentFListType == FListType.EllaFenFriends)
		{
			// Same rules as the all-friends branch, applied to the second list's slots.
			bool isChecked = false;

            int cc = 0;
            int dd = 0;
			
			if(mContent_EllaFenFriends.transform.childCount == 0)
			{
				isChecked = true;
			}
			for (int i = 0 ; i < mContent_EllaFenFriends.transform.childCount ; i++)
			{
				GameObject templObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
				if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf && templObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
				{
					isChecked = true;
                    cc++;
				}
                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf && templObj.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
                {
					isChecked = true;
                    cc++;
				}

                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf)
                {
                    dd++;
                }
                if (templObj.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf)
                {
                    dd++;
                }
			}
			
			if (isChecked == true)
			{
                if (cc == dd)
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

		// Logged as a GamePlay-scene CheckAll click on every call, including the calls made from
		// the two tab handlers.
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,
		                                                     DorteRiaAnalytics.EventPopUp_AskLives,
		                                                     DorteRiaAnalytics.EventButton_CheckAll);

	}

    
	public void ShowPopup () 
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();

		PP_ChapterMover.AddTouch(gameObject.name);

		// Check state and search text are reset before Click_AllFirendsTap runs, so the tab logic
		// starts with everything checked and no filter. SetFriendList then asks for data, and the
		// panel only slides in once GetFriendsResponse is called.
		CheckAll.SetActive(true);
        isAllCheck = true;
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);
        inputText = string.Empty;
        Input_FriendName.Text = "Search Friends";

		// This loading display is hidden by HideLoading_Force at the end of each loader batch.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);	
		Click_AllFirendsTap();
		SetFriendList();

		if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(	DorteRiaAnalytics.EventScene_WorldMap,
			                                                   	DorteRiaAnalytics.EventPopUp_AskLives);
		}
		else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(	DorteRiaAnalytics.EventScene_GamePlay,
			                                                   	DorteRiaAnalytics.EventPopUp_AskLives);
		}
	}
	
	public void ClosePopup () 
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();

		// No close tween runs: the panel is moved off to x 900 and CloseTweenComplete is called at
		// once.
		Main.transform.localPosition = new Vector3(900,0,0);
		CloseTweenComplete();

		if (PP_SceneManager.CurrentSceneName.Equals("WorldMap"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(	DorteRiaAnalytics.EventScene_WorldMap,
			                                                   	DorteRiaAnalytics.EventPopUp_AskLives);
		}
		else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(	DorteRiaAnalytics.EventScene_GamePlay,
			                                                   	DorteRiaAnalytics.EventPopUp_AskLives);
		}
	}
	
	void CloseTweenComplete ()
	{
		// Tears down both lists so the next ShowPopup starts empty. Stopping the pollers by name
		// works because both are started with the string form of StartCoroutine. Clearing the find
		// flags keeps a later tab switch from running a search rebuild on empty lists.
		Switch.SetActive(false);
		
		PP_ChapterMover.RemoveTouch(gameObject.name);

        
        
		for (int i = 0 ; i < mContent_AllFriends.transform.childCount ; i++)
		{
			Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
		}
		Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
		for (int i = 0 ; i < mContent_EllaFenFriends.transform.childCount ; i++)
		{
			Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
		}
		Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();

		StopCoroutine("CheckListPoint");
		StopCoroutine("CheckListPoint_EllaFenFriends");

		isFind_A = false;
		isFind_B = false;
	}
	

	//친구 가져오기
	public void SetFriendList()
	{
		// Passes this object's name and the string "GetFriendsResponse", which matches the
		// callback method below; keep the two in step if either is renamed.
		GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetFriends(PP_GamePlayDatas.MyFBID, gameObject.name, "GetFriendsResponse");
	}

	public void Click_AllFirendsTap()
	{
		// Check_CheckAll_BTEnable runs before any rebuild, so it judges the slots as they stand.
		// If a search had filtered this list, the search text is cleared and the full saved list
		// is reloaded from its first entry.
		currentFListType = FListType.AllFriends;
		Scroll_Tumb_AllFriends.SetActive(true);
		Scroll_Tumb_EllaFenFriends.SetActive(false);
		
		Panel_Scroll_AllFriends.gameObject.SetActive(true);
		Panel_Scroll_EllaFenFriends.gameObject.SetActive(false);
		Select_allFriends.SetActive(true);
		Select_ellaFenFriends.SetActive(false);
		
		Check_CheckAll_BTEnable();	

		if (isFind_A)
		{
			isFind_A = false;
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;

            //키워드를 모두 삭제
            inputText = string.Empty;
            Input_FriendName.Text = "Search Friends";

            for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
            {
                Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
            }
            Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
            StartCoroutine(GetFriendsResponse_Coroutine(saveFData_AllFriends, true));
		}
	}
    /// <summary>
    /// The last full JSON for this list, so later batches and searches re-parse it without fetching
    /// again. In the type field, 1 means the next entry starts a new slot and 2 means it fills the
    /// B side of the last one.
    /// </summary>
    string saveFData_AllFriends = string.Empty;
    int GetFriendsResponse_Coroutine_Type_AllFriends = 1;

	public void Click_EllaFenFirendsTap()
	{
        //키워드를 모두 삭제
        inputText = string.Empty;
		
		// inputText was cleared just above, before the load, so the second list is always built
		// without a filter.
		currentFListType = FListType.EllaFenFriends;
		Scroll_Tumb_AllFriends.SetActive(false);
		Scroll_Tumb_EllaFenFriends.SetActive(true);
		
		Panel_Scroll_AllFriends.gameObject.SetActive(false);
		Panel_Scroll_EllaFenFriends.gameObject.SetActive(true);
		Select_allFriends.SetActive(false);
		Select_ellaFenFriends.SetActive(true);
		
		Check_CheckAll_BTEnable();
		
		// With a past search, the slots are destroyed. Because Destroy is deferred, childCount is
		// still above zero in GetFriendsResponse_EllaFenFriends, but isFind_B is still true there,
		// so the reload goes ahead. Without a search, the existing slots are kept and no reload
		// happens.
		if (isFind_B)
		{
            //키워드를 모두 삭제
            inputText = string.Empty;
            Input_FriendName.Text = "Search Friends";

			for (int i = 0 ; i < mContent_EllaFenFriends.transform.childCount ; i++)
			{
				Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
		}
        GetFriendsResponse_EllaFenFriends();
	}

	public void ClickCheckAll ()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		// Flips isAllCheck and forces both sides of every slot in both lists to match, whichever
		// tab is visible. Friends not loaded yet pick up the state through isAllCheck when their
		// slots are created.
		if (isAllCheck)
		{
			isAllCheck = false;
			CheckAll.SetActive(false);
			btn_play.SetActive(false);
			btn_play_dis.SetActive(true);
			
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject clObj = mContent_AllFriends.transform.GetChild(i).gameObject;
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject clObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
		}
		else
		{
			isAllCheck = true;
			CheckAll.SetActive(true);
			btn_play.SetActive(true);
			btn_play_dis.SetActive(false);
			
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject clObj = mContent_AllFriends.transform.GetChild(i).gameObject;
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				GameObject clObj = mContent_EllaFenFriends.transform.GetChild(i).gameObject;
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
                clObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
		}
	}

    /** 친구 다시 보내기 요청시 콜백 리스너 */
	public void FacebookSendComplete()
	{
		ClosePopup();
	}

    /** 50명 이상 요청시 추가 전송 */
    public void FacebookSendComplete_OneMore()
    {
        // Each call sends the next group. Example: 120 ids. ClickSendButton sends 50 with
        // isClosePopup true, leaving 70. The first call here sends 50, leaving 20. The next call
        // sends the last 20 with isClosePopup false. An empty list does nothing.
        if (sendIdsList.Count > 0)
        {
            string[] idsArray_50 = null;
            bool isClosePopup = false;
            if (sendIdsList.Count > 50)
            {
                isClosePopup = true;
                idsArray_50 = new string[50];
            }
            else
            {
                isClosePopup = false;
                idsArray_50 = new string[sendIdsList.Count];
            }
            
            int idX = 0;
            // Always reads index 0: removing that entry shifts the rest down, and j-- cancels the
            // increment. Ids therefore leave the list in order until 50 are taken or the list is
            // empty.
            for(int j = 0 ; j < sendIdsList.Count ; j++)
            {
                idsArray_50 [idX] = sendIdsList[j];
                sendIdsList.Remove(sendIdsList[j]);
                j--;
                idX++;
                if (idX == 50)
                {
                    break;
                }
            }
            GameObject.Find("FacebookManager").GetComponent<FacebookManager>().RequestHeartAppRequest_Popup_AskLives(idsArray_50, isClosePopup);
        }
    }

	public void ClickSendButton ()
	{
		PP_SoundManager.PlaySound_ButtonClick();

		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);	

        // Drops any ids left over from an earlier send that did not finish.
        sendIdsList.Clear();
		if (currentFListType == FListType.AllFriends)
		{
            // Slots hold entries in data order, A side then B side, so counting each visible side
            // gives its index into srcJsonData. Example: the B side of the second slot maps to
            // data[3].
            int indexCountRead = 0;
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				PP_FriendNameCheck_Item_B ti = mContent_AllFriends.transform.GetChild(i).gameObject.GetComponent<PP_FriendNameCheck_Item_B>();
				if (ti.Img_Back_A.activeSelf)
				{
					if (ti.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[indexCountRead].id);
					}
                    indexCountRead++;
				}
                if (ti.Img_Back_B.activeSelf)
                {
					if (ti.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[indexCountRead].id);
					}
                    indexCountRead++;
				}
			}

            // Entries past the last loaded slot were never shown; they are added only while
            // isAllCheck is true. Example: 60 friends with 26 loaded and isAllCheck true sends the
            // checked loaded ones plus the 34 unloaded.
            for (int i = indexCountRead; i < srcJsonData_AllFriends.data.Length; i++)
            {
                if (isAllCheck == true)
                {
                    sendIdsList.Add(srcJsonData_AllFriends.data[i].id);
                }
            }
		}
		else if (currentFListType == FListType.EllaFenFriends)
		{
            int indexCountRead = 0;
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				PP_FriendNameCheck_Item_B ti = mContent_EllaFenFriends.transform.GetChild(i).gameObject.GetComponent<PP_FriendNameCheck_Item_B>();
				if (ti.Img_Back_A.activeSelf)
				{
					if (ti.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[indexCountRead].id);
					}
                    indexCountRead++;
				}
                if (ti.Img_Back_B.activeSelf)
                {
					if (ti.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[indexCountRead].id);
					}
                    indexCountRead++;
				}
			}

            for (int i = indexCountRead; i < srcJsonData_EllaFenFriends.data.Length; i++)
            {
                if (isAllCheck == true)
                {
                    sendIdsList.Add(srcJsonData_EllaFenFriends.data[i].id);
                }
            }
		}

        Debug.Log(sendIdsList.Count);

        if (sendIdsList.Count > 0)
        {
            string[] idsArray_50 = null;
            bool isClosePopup = false;
            // isClosePopup is true only when more than 50 ids are waiting; it goes to
            // FacebookManager together with the first group.
            if (sendIdsList.Count > 50)
            {
                isClosePopup = true;
                idsArray_50 = new string[50];
            }
            else
            {
                isClosePopup = false;
                idsArray_50 = new string[sendIdsList.Count];
            }

            int idX = 0;
            for(int j = 0 ; j < sendIdsList.Count ; j++)
            {
                idsArray_50 [idX] = sendIdsList[j];
                sendIdsList.Remove(sendIdsList[j]);
                j--;
                idX++;
                if (idX == 50)
                {
                    break;
                }
            }
            GameObject.Find("FacebookManager").GetComponent<FacebookManager>().RequestHeartAppRequest_Popup_AskLives(idsArray_50, isClosePopup);
        }
        else
        {
            // Nothing was selected, so the loading display shown above is hidden and no request is
            // made.
            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
        }
		
		// Logged under the GamePlay scene whichever scene is current.
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay,
		                                                     DorteRiaAnalytics.EventPopUp_AskLives,
		                                                     DorteRiaAnalytics.EventButton_Send);
	}

	
	public void GetFriendsResponse_EllaFenFriends ()
	{
		if (mContent_EllaFenFriends.transform.childCount > 0 && isFind_B == false)	// 친구 정보 들고 있으면 다시 로드 하지 않음
		{
			return;
		}
		
		if (isFind_B)
		{
			isFind_B = false;
		}
		
		// Turns game-data friend records (uid, fb_name) into FB_Friends so the coroutine can parse
		// and filter them the same way as the Facebook list.
		FB_Friends srcInfo = new FB_Friends();
		srcInfo.data = new FB_Friends_Data[PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs.Length];
		
		int count = 0;
		foreach (PP_FRIENDS tempFriend in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs)
		{
			FB_Friends_Data fsd_temp = new FB_Friends_Data();
			fsd_temp.id = tempFriend.uid;
			fsd_temp.name = tempFriend.fb_name;
			srcInfo.data[count] = fsd_temp;
			
			count++;
		}
		
		string tempJsonLabel = JsonFx.Json.JsonWriter.Serialize(srcInfo);
		
        GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
        StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(tempJsonLabel, true));
	}

    string saveFData_EllaFenFriends = string.Empty;
    int GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
	/// <summary>
	/// Loads one batch of up to 26 entries into the second list. When _isFirst is true, it stores
	/// the JSON and resets the counts. When false, it re-parses the stored JSON and continues from
	/// ViewFriendCount. Each list is parsed twice, giving separate objects for the walked list and
	/// for srcJsonData.
	/// </summary>
	IEnumerator GetFriendsResponse_EllaFenFriends_Coroutine (string data, bool _isFirst)
	{
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
        FB_Friends jsonData = null;
        if (_isFirst)
        {
            saveFData_EllaFenFriends = data;
            jsonData = JsonReader.Deserialize<FB_Friends>(data);
            srcJsonData_EllaFenFriends = JsonReader.Deserialize<FB_Friends>(data);
            MaxFriendCount_EllaFenFriends = jsonData.data.Length;					//친구수를 알 수 있음
            ViewFriendCount_EllaFenFriends = 0;
        }
        else
        {
            data = saveFData_EllaFenFriends;
            jsonData = JsonReader.Deserialize<FB_Friends>(data);
        }

        // The filter is a case-insensitive substring match on names. The first pass counts matches
        // to size the arrays, and the second copies them. Later batches re-parse the full JSON and
        // filter again, so ViewFriendCount keeps indexing the same filtered order. Example: "an"
        // matches "Dan" and "ANNA".
        if (!inputText.Equals(string.Empty))
        {
            GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
            FB_Friends data_a = new FB_Friends();
            FB_Friends data_b = new FB_Friends();

            int indexCountRead_a = 0;
            for (int i = 0; i < jsonData.data.Length; i++)
            {
                if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
                {
                    indexCountRead_a++;
                }
            }
            data_a.data = new FB_Friends_Data[indexCountRead_a];
            data_b.data = new FB_Friends_Data[indexCountRead_a];

            indexCountRead_a = 0;
            for (int i = 0; i < jsonData.data.Length; i++)
            {
                if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
                {
                    data_a.data[indexCountRead_a] = new FB_Friends_Data();
                    data_a.data[indexCountRead_a].id = jsonData.data[i].id;
                    data_a.data[indexCountRead_a].name = jsonData.data[i].name;

                    data_b.data[indexCountRead_a] = new FB_Friends_Data();
                    data_b.data[indexCountRead_a].id = jsonData.data[i].id;
                    data_b.data[indexCountRead_a].name = jsonData.data[i].name;
                    indexCountRead_a++;
                }
            }
            jsonData = data_a;
            srcJsonData_EllaFenFriends = data_b;
            MaxFriendCount_EllaFenFriends = jsonData.data.Length;					//친구수를 알 수 있음
        }

		//한번에 로딩하면 게임이 잠시 멈추는 현상이 발생한다.
		int count = 0;
		int startI = ViewFriendCount_EllaFenFriends;
		
		// Entries alternate by the type field. Type 1 creates a slot, adds it to the layout and
		// fills its A side. Type 2 fills the B side of that same slot. Each side's check state
		// follows isAllCheck.
		for (int i = startI ; i < jsonData.data.Length ; i++)
		{
			if (GetFriendsResponse_Coroutine_Type_EllaFenFriends == 1)
			{
				GameObject cloneObj = GameObject.Instantiate(Prefab_Friend_slot) as GameObject;
				GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends = cloneObj;
				tk2dUILayout tLayout = cloneObj.GetComponent<tk2dUILayout>();
				
				Panel_Scroll_EllaFenFriends.ContentLayoutContainer.AddLayout (tLayout, tk2dUILayoutItem.FixedSizeLayoutItem ());
				
				cloneObj.transform.localPosition = new Vector3(cloneObj.transform.localPosition.x, cloneObj.transform.localPosition.y, -1);
				
				cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A(jsonData.data[i].name, jsonData.data[i].id, this);
				cloneObj.transform.localScale = new Vector3(1, 1, 1);
				if (isAllCheck == true)
				{
					cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				}
				else
				{
					cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				}
			}
			else
			{
                GameObject cloneObj = GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends;
                cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B(jsonData.data[i].name, jsonData.data[i].id, this);
                cloneObj.transform.localScale = new Vector3(1, 1, 1);
                if (isAllCheck == true)
                {
                    cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
                }
                else
                {
                    cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
                }
			}
			
			if (GetFriendsResponse_Coroutine_Type_EllaFenFriends == 1)
			{
				GetFriendsResponse_Coroutine_Type_EllaFenFriends = 2;
			}
			else if (GetFriendsResponse_Coroutine_Type_EllaFenFriends == 2)
			{
				GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			}
			
			// At a multiple of 26 the batch ends without yielding; otherwise it waits one frame
			// per entry. Example: continuing from 26, entries 27 to 52 fill 13 more slots and the
			// batch stops at 52.
			ViewFriendCount_EllaFenFriends++;
			if (ViewFriendCount_EllaFenFriends%FRIENDSET == 0)
			{
				break;
			}
			yield return null;
		}
		
		// The poller is restarted only while entries remain. A fresh poller reads the new, longer
		// content length when it starts.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();	
		
		StopCoroutine("CheckListPoint_EllaFenFriends");	//중복 방지
		if (ViewFriendCount_EllaFenFriends < MaxFriendCount_EllaFenFriends)
		{
			yield return StartCoroutine("CheckListPoint_EllaFenFriends");
		}
	}
	
	public IEnumerator CheckListPoint_EllaFenFriends ()
	{
		// Computed once when the poller starts, from the content length at that moment; a new
		// poller is started after each batch to pick up the new end.
		float lastPos = Panel_Scroll_EllaFenFriends.ContentLength - Panel_Scroll_EllaFenFriends.VisibleAreaLength;
		
		bool isLoaded = false;
		
		while (true)
		{
			if (mContent_EllaFenFriends.transform.localPosition.y >= lastPos)
			{
				// isLoaded lets each poller start at most one batch. That batch stops this poller
				// by name and starts a new one. The loop never exits by itself.
				if (isLoaded == false)
				{
					isLoaded = true;
					if (MaxFriendCount_EllaFenFriends > ViewFriendCount_EllaFenFriends)	// 다 불러왓으면 리턴
					{
						StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(null, false));
					}
				}
			}
			// Checks the scroll position every 0.1 seconds instead of every frame.
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void GetFriendsResponse(string data)
	{
        // Called with the Facebook JSON. It slides Main in from x -900 to 0 with EaseOutBack over
        // StaticSet.PopUpOpenTime and starts the first batch while the tween plays.
        GetFriendsResponse_Coroutine_Type_AllFriends = 1;
        
		Main.transform.localPosition = new Vector3(-900,0,0);
		Switch.SetActive(true);
		HOTween.To ( Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop( "localPosition", new Vector3(0,0,0))
		            .Ease(EaseType.EaseOutBack));
		StartCoroutine(GetFriendsResponse_Coroutine(data, true));
	}
	
	/// <summary>
	/// Same batch loader as the second list's, working on the all-friends fields and the poller
	/// named CheckListPoint.
	/// </summary>
	IEnumerator GetFriendsResponse_Coroutine (string data, bool _isFirst)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);	
        FB_Friends jsonData = null;
        if (_isFirst)
        {
            saveFData_AllFriends = data;
            jsonData = JsonReader.Deserialize<FB_Friends>(data);
            srcJsonData_AllFriends = JsonReader.Deserialize<FB_Friends>(data);
            MaxFriendCount_AllFriends = jsonData.data.Length;					//친구수를 알 수 있음
            ViewFriendCount_AllFriends = 0;
        }
        else
        {
            data = saveFData_AllFriends;
            jsonData = JsonReader.Deserialize<FB_Friends>(data);
        }

        // Same case-insensitive filter as the second list. srcJsonData_AllFriends gets its own
        // filtered copy so ClickSendButton indices match the slots.
        if (!inputText.Equals(string.Empty))
        {
            GetFriendsResponse_Coroutine_Type_AllFriends = 1;
            FB_Friends data_a = new FB_Friends();
            FB_Friends data_b = new FB_Friends();

            int indexCountRead_a = 0;
            for (int i = 0; i < jsonData.data.Length; i++)
            {
                if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
                {
                    indexCountRead_a++;
                }
            }
            data_a.data = new FB_Friends_Data[indexCountRead_a];
            data_b.data = new FB_Friends_Data[indexCountRead_a];

            indexCountRead_a = 0;
            for (int i = 0; i < jsonData.data.Length; i++)
            {
                if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
                {
                    data_a.data[indexCountRead_a] = new FB_Friends_Data();
                    data_a.data[indexCountRead_a].id = jsonData.data[i].id;
                    data_a.data[indexCountRead_a].name = jsonData.data[i].name;

                    data_b.data[indexCountRead_a] = new FB_Friends_Data();
                    data_b.data[indexCountRead_a].id = jsonData.data[i].id;
                    data_b.data[indexCountRead_a].name = jsonData.data[i].name;

                    indexCountRead_a++;
                }
            }
            jsonData = data_a;
            srcJsonData_AllFriends = data_b;
            MaxFriendCount_AllFriends = jsonData.data.Length;					//친구수를 알 수 있음
        }

		//한번에 로딩하면 게임이 잠시 멈추는 현상이 발생한다.
		int count = 0;
		int startI = ViewFriendCount_AllFriends;
		
		for (int i = startI ; i < jsonData.data.Length ; i++)
		{
			if (GetFriendsResponse_Coroutine_Type_AllFriends == 1)
			{
				GameObject cloneObj = GameObject.Instantiate(Prefab_Friend_slot) as GameObject;
				GetFriendsResponse_Coroutine_ClonGO_AllFriends = cloneObj;
				tk2dUILayout tLayout = cloneObj.GetComponent<tk2dUILayout>();
				
				Panel_Scroll_AllFriends.ContentLayoutContainer.AddLayout (tLayout, tk2dUILayoutItem.FixedSizeLayoutItem ());
				
				// Set after the slot has been added to the layout; keeps its x and y and forces
				// local z to -1.
				cloneObj.transform.localPosition = new Vector3(cloneObj.transform.localPosition.x, cloneObj.transform.localPosition.y, -1);
				cloneObj.transform.localScale = new Vector3(1, 1, 1);
				
				cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A(jsonData.data[i].name, jsonData.data[i].id, this);
				if (isAllCheck == true)
				{
					cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				}
				else
				{
					cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				}
			}
			else
			{
                GameObject cloneObj = GetFriendsResponse_Coroutine_ClonGO_AllFriends;
                cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B(jsonData.data[i].name, jsonData.data[i].id, this);
                cloneObj.transform.localScale = new Vector3(1, 1, 1);
                if (isAllCheck == true)
                {
                    cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
                }
                else
                {
                    cloneObj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
                }
			}
			
			if (GetFriendsResponse_Coroutine_Type_AllFriends == 1)
			{
				GetFriendsResponse_Coroutine_Type_AllFriends = 2;
			}
			else if (GetFriendsResponse_Coroutine_Type_AllFriends == 2)
			{
				GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			}
			
			ViewFriendCount_AllFriends++;
			if (ViewFriendCount_AllFriends%FRIENDSET == 0)
			{
				break;
			}
			yield return null;
		}
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();	
		
		StopCoroutine("CheckListPoint");	//중복 방지
		if (ViewFriendCount_AllFriends < MaxFriendCount_AllFriends)
		{
			yield return StartCoroutine("CheckListPoint");
		}
	}

    /** 다음 불러오기용 리스트 슬라이딩 검색기 */
	public IEnumerator CheckListPoint ()
	{
		// Same end-of-scroll check as CheckListPoint_EllaFenFriends, applied to the all-friends
		// scroll area and content.
		float lastPos = Panel_Scroll_AllFriends.ContentLength - Panel_Scroll_AllFriends.VisibleAreaLength;
		
		bool isLoaded = false;
		
		while (true)
		{
			if (mContent_AllFriends.transform.localPosition.y >= lastPos)
			{
				if (isLoaded == false)
				{
					isLoaded = true;
					if (MaxFriendCount_AllFriends > ViewFriendCount_AllFriends)	// 다 불러왓으면 리턴
					{
						StartCoroutine(GetFriendsResponse_Coroutine(null, false));
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
