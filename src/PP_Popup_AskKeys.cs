/*
 * Shows a popup with two friend lists, lets the player check friends and sends their ids to
 * FacebookManager.AppRequest_Popup_AskKeys in groups of at most 50. ShowPopup asks FacebookManager
 * for friends, and the JSON comes back through GetFriendsResponse; the second list is built from
 * PP_GamePlayDatas when its tab opens. Each list keeps its raw JSON, a filtered copy lined up with
 * the slots, and a count of entries shown. The list coroutines place 26 entries per batch, a
 * scroll watcher loads the next batch, and a keyboard search rebuilds the current tab filtered by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class PP_Popup_AskKeys : MonoBehaviour
{
	/// <summary>
	/// Selects which tab's containers, counters and JSON the shared methods act on. The current
	/// value is held in currentFListType.
	/// </summary>
	private enum FListType
	{
		AllFriends,
		EllaFenFriends
	}

	public GameObject Switch;

	public GameObject Main;

	public GameObject Prefab_Friend_slot;

	public tk2dUIScrollableArea Panel_Scroll_AllFriends;

	public tk2dUIScrollableArea Panel_Scroll_EllaFenFriends;

	public GameObject CheckAll;

	public GameObject mContent_AllFriends;

	public GameObject mContent_EllaFenFriends;

	public GameObject btn_play;

	public GameObject btn_play_dis;

	public GameObject Scroll_Tumb_AllFriends;

	public GameObject Scroll_Tumb_EllaFenFriends;

	public GameObject Select_allFriends;

	public GameObject Select_ellaFenFriends;

	/// <summary>
	/// Check-all state. New entries are created checked when it is set, and ClickSendButton adds
	/// entries not yet placed in slots only when it is set.
	/// </summary>
	private bool isAllCheck = true;

	/// <summary>
	/// Number of entries in the list after any search filter. Paging stops once
	/// ViewFriendCount_AllFriends reaches it.
	/// </summary>
	private int MaxFriendCount_AllFriends;

	/// <summary>
	/// Entries placed in slots so far, which is also the data index the next batch starts from. It
	/// is reset to 0 only when a list is built with _isFirst true.
	/// </summary>
	private int ViewFriendCount_AllFriends;

	/// <summary>
	/// Copy of the list, filtered the same way as the shown one, so the n-th shown entry is
	/// data[n]. ClickSendButton reads ids from it.
	/// </summary>
	private FB_Friends srcJsonData_AllFriends;

	/// <summary>
	/// Ids still waiting to be sent. Each send takes up to 50 from the front, and
	/// FacebookSendComplete_OneMore sends the next group.
	/// </summary>
	private List<string> sendIdsList = new List<string>();

	/// <summary>
	/// Raw friend JSON as last received. It is reread for each later batch and for rebuilding after
	/// a search.
	/// </summary>
	private string saveFData_AllFriends = string.Empty;

	/// <summary>
	/// Last slot created, whose B half the next entry fills.
	/// </summary>
	private GameObject GetFriendsResponse_Coroutine_ClonGO_AllFriends;

	/// <summary>
	/// 1 means the next entry starts a new slot in its A half, and 2 means it fills the B half of
	/// the last slot. Every placed entry flips it.
	/// </summary>
	private int GetFriendsResponse_Coroutine_Type_AllFriends = 1;

	/// <summary>
	/// The fields from here on play the same roles as the AllFriends fields above, for the second
	/// list.
	/// </summary>
	private int MaxFriendCount_EllaFenFriends;

	private int ViewFriendCount_EllaFenFriends;

	private FB_Friends srcJsonData_EllaFenFriends;

	private string saveFData_EllaFenFriends = string.Empty;

	private GameObject GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends;

	private int GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;

	public EasyFontTextMesh Input_FriendName;

	private TouchScreenKeyboard mTouchScreenKeyboard;

	private string inputText = string.Empty;

	/// <summary>
	/// Set when a search has rebuilt that tab's list, so that returning to the tab rebuilds the
	/// unfiltered list.
	/// </summary>
	private bool isFind_A;

	private bool isFind_B;

	private FListType currentFListType;

	/// <summary>
	/// Clears the label and opens the keyboard with no autocorrection, on a single line and
	/// unmasked. Update polls it through CheckKeyboard.
	/// </summary>
	public void Click_SearchText()
	{
		Input_FriendName.Text = string.Empty;
		mTouchScreenKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false, false);
	}

	private void CheckKeyboard()
	{
		// Acts only once the keyboard reports done. It then drops the reference, so the search
		// runs once per keyboard session.
		if (mTouchScreenKeyboard != null && mTouchScreenKeyboard.done)
		{
			inputText = mTouchScreenKeyboard.text;
			// An empty entry shows the prompt text again. SetSearchList turns that text back into
			// an empty filter, which shows the full list.
			if (inputText.Equals(string.Empty))
			{
				inputText = "Search Friends";
			}
			Input_FriendName.Text = inputText;
			mTouchScreenKeyboard = null;
			SetSearchList();
		}
	}

	private void SetSearchList()
	{
		// Treats the prompt text as no filter.
		if (inputText.Equals("Search Friends"))
		{
			inputText = string.Empty;
		}
		if (currentFListType == FListType.AllFriends)
		{
			isFind_A = true;
			// Object.Destroy defers removal to the end of the frame, so childCount stays fixed and
			// GetChild(i) reaches every slot in this loop.
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
			}
			// Clears the layout entries too, so the rebuilt slots are laid out from the top.
			Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			// Rebuilds from the saved JSON with _isFirst true. This resets the shown count to 0
			// and restores the full copy before filtering by inputText.
			StartCoroutine(GetFriendsResponse_Coroutine(saveFData_AllFriends, true));
		}
		else if (currentFListType == FListType.EllaFenFriends)
		{
			isFind_B = true;
			for (int j = 0; j < mContent_EllaFenFriends.transform.childCount; j++)
			{
				UnityEngine.Object.Destroy(mContent_EllaFenFriends.transform.GetChild(j).gameObject);
			}
			Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
			GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(saveFData_EllaFenFriends, true));
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		CheckKeyboard();
	}

	public void ClickAskFriend()
	{
	}

	/// <summary>
	/// Sets the check-all and play buttons for the current tab from its shown entries: num counts
	/// checked active halves and num2 counts all active halves. For example, with 3 slots holding 6
	/// halves: 4 checked enables play with check-all off, 6 checked turns check-all on, and 0
	/// checked disables play.
	/// </summary>
	public void Check_CheckAll_BTEnable()
	{
		if (currentFListType == FListType.AllFriends)
		{
			bool flag = false;
			int num = 0;
			int num2 = 0;
			// An empty list counts as all checked, since num and num2 both stay 0 and flag is
			// true.
			if (mContent_AllFriends.transform.childCount == 0)
			{
				flag = true;
			}
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject gameObject = mContent_AllFriends.transform.GetChild(i).gameObject;
				if (gameObject.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf && gameObject.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
				{
					flag = true;
					num++;
				}
				if (gameObject.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf && gameObject.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
				{
					flag = true;
					num++;
				}
				if (gameObject.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf)
				{
					num2++;
				}
				if (gameObject.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf)
				{
					num2++;
				}
			}
			if (flag)
			{
				if (num == num2)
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
			// Same rules as above, applied to the second list's slots.
			bool flag2 = false;
			int num3 = 0;
			int num4 = 0;
			if (mContent_EllaFenFriends.transform.childCount == 0)
			{
				flag2 = true;
			}
			for (int j = 0; j < mContent_EllaFenFriends.transform.childCount; j++)
			{
				GameObject gameObject2 = mContent_EllaFenFriends.transform.GetChild(j).gameObject;
				if (gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf && gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_A)
				{
					flag2 = true;
					num3++;
				}
				if (gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf && gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().isCheck_B)
				{
					flag2 = true;
					num3++;
				}
				if (gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_A.activeSelf)
				{
					num4++;
				}
				if (gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().Img_Back_B.activeSelf)
				{
					num4++;
				}
			}
			if (flag2)
			{
				if (num3 == num4)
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
	}

	/// <summary>
	/// Returns early when FacebookManager shows its permission popup. Otherwise it resets to
	/// check-all, clears the search, selects the first tab and requests friends. The panel opens
	/// only when the answer reaches GetFriendsResponse.
	/// </summary>
	public void ShowPopup()
	{
		if (GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowPermissionCheckPopup())
		{
			return;
		}
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(base.gameObject.name);
		CheckAll.SetActive(true);
		isAllCheck = true;
		btn_play.SetActive(true);
		btn_play_dis.SetActive(false);
		inputText = string.Empty;
		Input_FriendName.Text = "Search Friends";
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		// Runs before the request so currentFListType is AllFriends. isFind_A was cleared at
		// close, so no rebuild starts here.
		Click_AllFirendsTap();
		SetFriendList();
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_AskKeys);
	}

	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		// Moves Main to x 900 and finishes closing at once. Unlike opening, no tween runs, so
		// CloseTweenComplete is called directly.
		Main.transform.localPosition = new Vector3(900f, 0f, 0f);
		CloseTweenComplete();
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_AskKeys);
	}

	/// <summary>
	/// Hides the popup, destroys both lists' slots and stops both scroll watchers. isFind_B is left
	/// as is, but the emptied second list is rebuilt anyway the next time its tab opens, because
	/// its childCount is then 0.
	/// </summary>
	private void CloseTweenComplete()
	{
		Switch.SetActive(false);
		isFind_A = false;
		PP_ChapterMover.RemoveTouch(base.gameObject.name);
		for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
		}
		Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
		for (int j = 0; j < mContent_EllaFenFriends.transform.childCount; j++)
		{
			UnityEngine.Object.Destroy(mContent_EllaFenFriends.transform.GetChild(j).gameObject);
		}
		Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
		// The watchers were started by name, so they can be stopped by name.
		StopCoroutine("CheckListPoint");
		StopCoroutine("CheckListPoint_EllaFenFriends");
	}

	public void SetFriendList()
	{
		// Hands FacebookManager this object's name and the name of GetFriendsResponse, the method
		// here that takes friend JSON.
		GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetFriends(PP_GamePlayDatas.MyFBID, base.gameObject.name, "GetFriendsResponse");
	}

	/// <summary>
	/// Shows the first tab and updates the buttons from its slots. After a search on this tab, it
	/// clears the search and rebuilds the full list from the saved JSON.
	/// </summary>
	public void Click_AllFirendsTap()
	{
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
			inputText = string.Empty;
			Input_FriendName.Text = "Search Friends";
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(mContent_AllFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_AllFriends.ContentLayoutContainer.layoutItems.Clear();
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			StartCoroutine(GetFriendsResponse_Coroutine(saveFData_AllFriends, true));
		}
	}

	public void Click_EllaFenFirendsTap()
	{
		// Cleared first so the list built below is unfiltered.
		inputText = string.Empty;
		currentFListType = FListType.EllaFenFriends;
		Scroll_Tumb_AllFriends.SetActive(false);
		Scroll_Tumb_EllaFenFriends.SetActive(true);
		Panel_Scroll_AllFriends.gameObject.SetActive(false);
		Panel_Scroll_EllaFenFriends.gameObject.SetActive(true);
		Select_allFriends.SetActive(false);
		Select_ellaFenFriends.SetActive(true);
		Check_CheckAll_BTEnable();
		// After a search on this tab, destroys the filtered slots. They still count as children
		// until the frame ends, which is why GetFriendsResponse_EllaFenFriends tests isFind_B
		// alongside childCount.
		if (isFind_B)
		{
			inputText = string.Empty;
			Input_FriendName.Text = "Search Friends";
			for (int i = 0; i < mContent_EllaFenFriends.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(mContent_EllaFenFriends.transform.GetChild(i).gameObject);
			}
			Panel_Scroll_EllaFenFriends.ContentLayoutContainer.layoutItems.Clear();
		}
		// Builds the list only when it is empty or after a search, so switching tabs keeps the
		// slots and their checks.
		GetFriendsResponse_EllaFenFriends();
	}

	/// <summary>
	/// Toggles isAllCheck and the buttons, then forces both halves of every slot in both lists to
	/// the new state.
	/// </summary>
	public void ClickCheckAll()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		if (isAllCheck)
		{
			isAllCheck = false;
			CheckAll.SetActive(false);
			btn_play.SetActive(false);
			btn_play_dis.SetActive(true);
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				GameObject obj = mContent_AllFriends.transform.GetChild(i).gameObject;
				obj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				obj.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
			for (int j = 0; j < mContent_EllaFenFriends.transform.childCount; j++)
			{
				GameObject obj2 = mContent_EllaFenFriends.transform.GetChild(j).gameObject;
				obj2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(false);
				obj2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(false);
			}
		}
		else
		{
			isAllCheck = true;
			CheckAll.SetActive(true);
			btn_play.SetActive(true);
			btn_play_dis.SetActive(false);
			for (int k = 0; k < mContent_AllFriends.transform.childCount; k++)
			{
				GameObject obj3 = mContent_AllFriends.transform.GetChild(k).gameObject;
				obj3.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				obj3.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
			for (int l = 0; l < mContent_EllaFenFriends.transform.childCount; l++)
			{
				GameObject obj4 = mContent_EllaFenFriends.transform.GetChild(l).gameObject;
				obj4.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(true);
				obj4.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(true);
			}
		}
	}

	public void FacebookSendComplete()
	{
		ClosePopup();
	}

	/// <summary>
	/// Sends the next group after a completed send. For example, 120 collected ids go out as 50
	/// from ClickSendButton with isInvite true, then 50 here (70 remained, so true), then 20
	/// (false). isInvite is true only when more than 50 remain.
	/// </summary>
	public void FacebookSendComplete_OneMore()
	{
		if (sendIdsList.Count > 0)
		{
			string[] array = null;
			bool isInvite = false;
			if (sendIdsList.Count > 50)
			{
				isInvite = true;
				array = new string[50];
			}
			else
			{
				isInvite = false;
				array = new string[sendIdsList.Count];
			}
			int num = 0;
			// i is decremented after each Remove, so every pass reads index 0 and ids leave the
			// list in order until 50 are taken or it is empty.
			for (int i = 0; i < sendIdsList.Count; i++)
			{
				array[num] = sendIdsList[i];
				sendIdsList.Remove(sendIdsList[i]);
				i--;
				num++;
				if (num == 50)
				{
					break;
				}
			}
			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().AppRequest_Popup_AskKeys(array, isInvite);
		}
	}

	/// <summary>
	/// Collects ids for the current tab only and sends the first group of up to 50, leaving the
	/// rest in sendIdsList. With nothing to send, it hides the loading screen at once.
	/// </summary>
	public void ClickSendButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		sendIdsList.Clear();
		if (currentFListType == FListType.AllFriends)
		{
			// num walks the filtered copy in the same order the slots were filled, advancing once
			// per active half, so each checked half maps to its data entry. For example, slots
			// [A,B],[A,B],[A] map to data 0-4.
			int num = 0;
			for (int i = 0; i < mContent_AllFriends.transform.childCount; i++)
			{
				PP_FriendNameCheck_Item_B component = mContent_AllFriends.transform.GetChild(i).gameObject.GetComponent<PP_FriendNameCheck_Item_B>();
				if (component.Img_Back_A.activeSelf)
				{
					if (component.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[num].id);
					}
					num++;
				}
				if (component.Img_Back_B.activeSelf)
				{
					if (component.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_AllFriends.data[num].id);
					}
					num++;
				}
			}
			// Entries not yet loaded into slots have no check box, so they are sent only when
			// check-all is on. For example, 100 friends with 52 shown and all checked give 100
			// ids.
			for (int j = num; j < srcJsonData_AllFriends.data.Length; j++)
			{
				if (!isAllCheck)
				{
					continue;
				}
				sendIdsList.Add(srcJsonData_AllFriends.data[j].id);
			}
		}
		else if (currentFListType == FListType.EllaFenFriends)
		{
			int num2 = 0;
			for (int k = 0; k < mContent_EllaFenFriends.transform.childCount; k++)
			{
				PP_FriendNameCheck_Item_B component2 = mContent_EllaFenFriends.transform.GetChild(k).gameObject.GetComponent<PP_FriendNameCheck_Item_B>();
				if (component2.Img_Back_A.activeSelf)
				{
					if (component2.isCheck_A)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[num2].id);
					}
					num2++;
				}
				if (component2.Img_Back_B.activeSelf)
				{
					if (component2.isCheck_B)
					{
						sendIdsList.Add(srcJsonData_EllaFenFriends.data[num2].id);
					}
					num2++;
				}
			}
			for (int l = num2; l < srcJsonData_EllaFenFriends.data.Length; l++)
			{
				if (!isAllCheck)
				{
					continue;
				}
				sendIdsList.Add(srcJsonData_EllaFenFriends.data[l].id);
			}
		}
		Debug.Log(sendIdsList.Count);
		if (sendIdsList.Count > 0)
		{
			string[] array = null;
			bool isInvite = false;
			// Same grouping as FacebookSendComplete_OneMore, which sends whatever is left after
			// this first group.
			if (sendIdsList.Count > 50)
			{
				isInvite = true;
				array = new string[50];
			}
			else
			{
				isInvite = false;
				array = new string[sendIdsList.Count];
			}
			int num3 = 0;
			for (int m = 0; m < sendIdsList.Count; m++)
			{
				array[num3] = sendIdsList[m];
				sendIdsList.Remove(sendIdsList[m]);
				m--;
				num3++;
				if (num3 == 50)
				{
					break;
				}
			}
			GameObject.Find("FacebookManager").GetComponent<FacebookManager>().AppRequest_Popup_AskKeys(array, isInvite);
		}
		else
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}

	/// <summary>
	/// Builds the second list from PP_GamePlayDatas friend info, copying uid into id and fb_name
	/// into name. It serializes the list to JSON so it goes through the same kind of coroutine as
	/// the first list.
	/// </summary>
	public void GetFriendsResponse_EllaFenFriends()
	{
		// Keeps an existing list unless a search rebuilt it.
		if (mContent_EllaFenFriends.transform.childCount > 0 && !isFind_B)
		{
			return;
		}
		if (isFind_B)
		{
			isFind_B = false;
		}
		FB_Friends fB_Friends = new FB_Friends();
		fB_Friends.data = new FB_Friends_Data[PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs.Length];
		int num = 0;
		PP_FRIENDS[] friends = PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs;
		foreach (PP_FRIENDS friend in friends)
		{
			FB_Friends_Data fB_Friends_Data = new FB_Friends_Data();
			fB_Friends_Data.id = friend.uid;
			fB_Friends_Data.name = friend.fb_name;
			fB_Friends.data[num] = fB_Friends_Data;
			num++;
		}
		string data = JsonFx.Json.JsonWriter.Serialize(fB_Friends);
		GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
		StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(data, true));
	}

	/// <summary>
	/// Places one batch of the second list, working like GetFriendsResponse_Coroutine on the second
	/// list's fields.
	/// </summary>
	private IEnumerator GetFriendsResponse_EllaFenFriends_Coroutine(string data, bool _isFirst)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		FB_Friends jsonData = null;
		// A first call stores the JSON and resets paging. Later calls from the watcher pass null
		// and reread the stored JSON.
		if (_isFirst)
		{
			saveFData_EllaFenFriends = data;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			// Deserialized a second time so the copy read when sending is a separate object from
			// the one shown.
			srcJsonData_EllaFenFriends = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			MaxFriendCount_EllaFenFriends = jsonData.data.Length;
			ViewFriendCount_EllaFenFriends = 0;
		}
		else
		{
			data = saveFData_EllaFenFriends;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
		}
		// Case-insensitive substring match on name. One pass counts matches to size the arrays,
		// and a second fills the shown list and the copy used by ClickSendButton.
		if (!inputText.Equals(string.Empty))
		{
			GetFriendsResponse_Coroutine_Type_EllaFenFriends = 1;
			FB_Friends fB_Friends = new FB_Friends();
			FB_Friends fB_Friends2 = new FB_Friends();
			int num = 0;
			for (int i = 0; i < jsonData.data.Length; i++)
			{
				if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					num++;
				}
			}
			fB_Friends.data = new FB_Friends_Data[num];
			fB_Friends2.data = new FB_Friends_Data[num];
			num = 0;
			for (int j = 0; j < jsonData.data.Length; j++)
			{
				if (jsonData.data[j].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					fB_Friends.data[num] = new FB_Friends_Data();
					fB_Friends.data[num].id = jsonData.data[j].id;
					fB_Friends.data[num].name = jsonData.data[j].name;
					fB_Friends2.data[num] = new FB_Friends_Data();
					fB_Friends2.data[num].id = jsonData.data[j].id;
					fB_Friends2.data[num].name = jsonData.data[j].name;
					num++;
				}
			}
			jsonData = fB_Friends;
			srcJsonData_EllaFenFriends = fB_Friends2;
			MaxFriendCount_EllaFenFriends = jsonData.data.Length;
		}
		// Resumes from the number of entries already shown, so each batch continues where the last
		// one stopped.
		int startI = ViewFriendCount_EllaFenFriends;
		int i2 = startI;
		while (i2 < jsonData.data.Length)
		{
			if (GetFriendsResponse_Coroutine_Type_EllaFenFriends == 1)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(Prefab_Friend_slot);
				GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends = gameObject;
				tk2dUILayout component = gameObject.GetComponent<tk2dUILayout>();
				Panel_Scroll_EllaFenFriends.ContentLayoutContainer.AddLayout(component, tk2dUILayoutItem.FixedSizeLayoutItem());
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -1f);
				gameObject.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A(jsonData.data[i2].name, jsonData.data[i2].id, this);
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				if (isAllCheck)
				{
					gameObject.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(onForce: true);
				}
				else
				{
					gameObject.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(onForce: false);
				}
			}
			else
			{
				GameObject gameObject2 = GetFriendsResponse_Coroutine_ClonGO_EllaFenFriends;
				gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B(jsonData.data[i2].name, jsonData.data[i2].id, this);
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				if (isAllCheck)
				{
					gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(onForce: true);
				}
				else
				{
					gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(onForce: false);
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
			ViewFriendCount_EllaFenFriends++;
			// Stops after every 26th entry, which is 13 full slots, and leaves further loading to
			// the watcher. One frame passes between the other entries.
			if (ViewFriendCount_EllaFenFriends % 26 == 0)
			{
				break;
			}
			yield return null;
			i2++;
		}
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		// Restarts the watcher so it measures the content after this batch. The watcher runs only
		// while entries remain.
		StopCoroutine("CheckListPoint_EllaFenFriends");
		if (ViewFriendCount_EllaFenFriends < MaxFriendCount_EllaFenFriends)
		{
			yield return StartCoroutine("CheckListPoint_EllaFenFriends");
		}
	}

	/// <summary>
	/// Polls every 0.1 seconds. Once the content is scrolled to lastPos, it loads the next batch a
	/// single time, then keeps running until a new batch or CloseTweenComplete stops it by name.
	/// </summary>
	public IEnumerator CheckListPoint_EllaFenFriends()
	{
		float lastPos = Panel_Scroll_EllaFenFriends.ContentLength - Panel_Scroll_EllaFenFriends.VisibleAreaLength;
		bool isLoaded = false;
		while (true)
		{
			if (mContent_EllaFenFriends.transform.localPosition.y >= lastPos && !isLoaded)
			{
				isLoaded = true;
				if (MaxFriendCount_EllaFenFriends > ViewFriendCount_EllaFenFriends)
				{
					StartCoroutine(GetFriendsResponse_EllaFenFriends_Coroutine(null, false));
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Puts Main at x -900, shows the popup and tweens Main to the origin with EaseOutBack over
	/// StaticSet.PopUpOpenTime, then starts the first batch.
	/// </summary>
	public void GetFriendsResponse(string data)
	{
		GetFriendsResponse_Coroutine_Type_AllFriends = 1;
		Main.transform.localPosition = new Vector3(-900f, 0f, 0f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack));
		StartCoroutine(GetFriendsResponse_Coroutine(data, true));
	}

	/// <summary>
	/// Places one batch of the first list. When the type is 1, a new slot is made and the entry
	/// goes in its A half; otherwise the entry fills the B half of the last slot, and the type
	/// flips after each entry.
	/// </summary>
	private IEnumerator GetFriendsResponse_Coroutine(string data, bool _isFirst)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		FB_Friends jsonData = null;
		if (_isFirst)
		{
			saveFData_AllFriends = data;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			srcJsonData_AllFriends = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
			MaxFriendCount_AllFriends = jsonData.data.Length;
			ViewFriendCount_AllFriends = 0;
		}
		else
		{
			data = saveFData_AllFriends;
			jsonData = JsonFx.Json.JsonReader.Deserialize<FB_Friends>(data);
		}
		if (!inputText.Equals(string.Empty))
		{
			GetFriendsResponse_Coroutine_Type_AllFriends = 1;
			FB_Friends fB_Friends = new FB_Friends();
			FB_Friends fB_Friends2 = new FB_Friends();
			int num = 0;
			for (int i = 0; i < jsonData.data.Length; i++)
			{
				if (jsonData.data[i].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					num++;
				}
			}
			fB_Friends.data = new FB_Friends_Data[num];
			fB_Friends2.data = new FB_Friends_Data[num];
			num = 0;
			for (int j = 0; j < jsonData.data.Length; j++)
			{
				if (jsonData.data[j].name.ToLower().IndexOf(inputText.ToLower()) > -1)
				{
					fB_Friends.data[num] = new FB_Friends_Data();
					fB_Friends.data[num].id = jsonData.data[j].id;
					fB_Friends.data[num].name = jsonData.data[j].name;
					fB_Friends2.data[num] = new FB_Friends_Data();
					fB_Friends2.data[num].id = jsonData.data[j].id;
					fB_Friends2.data[num].name = jsonData.data[j].name;
					num++;
				}
			}
			jsonData = fB_Friends;
			srcJsonData_AllFriends = fB_Friends2;
			MaxFriendCount_AllFriends = jsonData.data.Length;
		}
		int startI = ViewFriendCount_AllFriends;
		int i2 = startI;
		// Example with 60 friends: batch one places entries 0-25 and stops with 26 shown, and
		// scrolling loads 26-51. The third batch places 52-59 and ends with 60 shown, so no
		// watcher starts.
		while (i2 < jsonData.data.Length)
		{
			if (GetFriendsResponse_Coroutine_Type_AllFriends == 1)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(Prefab_Friend_slot);
				GetFriendsResponse_Coroutine_ClonGO_AllFriends = gameObject;
				tk2dUILayout component = gameObject.GetComponent<tk2dUILayout>();
				Panel_Scroll_AllFriends.ContentLayoutContainer.AddLayout(component, tk2dUILayoutItem.FixedSizeLayoutItem());
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -1f);
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_A(jsonData.data[i2].name, jsonData.data[i2].id, this);
				// New halves take the current check-all state.
				if (isAllCheck)
				{
					gameObject.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(onForce: true);
				}
				else
				{
					gameObject.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_A(onForce: false);
				}
			}
			else
			{
				GameObject gameObject2 = GetFriendsResponse_Coroutine_ClonGO_AllFriends;
				gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().SetLabel_B(jsonData.data[i2].name, jsonData.data[i2].id, this);
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				if (isAllCheck)
				{
					gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(onForce: true);
				}
				else
				{
					gameObject2.GetComponent<PP_FriendNameCheck_Item_B>().ForceChecked_B(onForce: false);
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
			if (ViewFriendCount_AllFriends % 26 == 0)
			{
				break;
			}
			yield return null;
			i2++;
		}
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		StopCoroutine("CheckListPoint");
		if (ViewFriendCount_AllFriends < MaxFriendCount_AllFriends)
		{
			yield return StartCoroutine("CheckListPoint");
		}
	}

	public IEnumerator CheckListPoint()
	{
		// lastPos is read once, so a watcher left running after a batch would use the old content
		// length. Each batch restarts it for that reason.
		float lastPos = Panel_Scroll_AllFriends.ContentLength - Panel_Scroll_AllFriends.VisibleAreaLength;
		bool isLoaded = false;
		while (true)
		{
			if (mContent_AllFriends.transform.localPosition.y >= lastPos && !isLoaded)
			{
				isLoaded = true;
				if (MaxFriendCount_AllFriends > ViewFriendCount_AllFriends)
				{
					StartCoroutine(GetFriendsResponse_Coroutine(null, false));
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
