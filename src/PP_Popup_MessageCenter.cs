/*
 * Runs a scrollable message-center popup. It turns the shared array
 * PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs into UI slots and handles what the player does
 * with them. Opening the popup destroys old slots, slides Main in and calls SetListItem, which
 * builds one grouped slot per message type that has messages, plus rating, daily-bonus and
 * optional send slots. Each Click_ method shows the loading overlay and hands recipient ids to
 * FacebookManager or Protocol_Accept_Gift. A matching FacebookSendComplete_ method then strips the
 * handled type from the shared array, rebuilds the list, refreshes the counter and closes the
 * popup when no slots remain. Send-to-all works in batches of 50, with srcJsonData and fbCount
 * carrying state between calls.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The public GameObject and component fields are expected to be assigned in the scene; no method
/// here checks them for null before use.
/// </summary>
public  class PP_Popup_MessageCenter : MonoBehaviour {
    /// <summary>
    /// Callback type with no arguments, run at the end of CloseTweenComplete.
    /// </summary>
    public delegate void PP_CallBackDelegate();
    /// <summary>
    /// Only ShowPopup(callback) sets this. ShowPopup() leaves it unchanged, so a callback stored
    /// earlier still fires on the next close.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate;

    /// <summary>
    /// Panel that ShowPopup places at x = -900 and tweens to the origin, and that ClosePopup moves
    /// to x = 900.
    /// </summary>
    public GameObject							Main;
    /// <summary>
    /// Set active when the popup opens and inactive in CloseTweenComplete.
    /// </summary>
    public GameObject							Switch;

    /// <summary>
    /// Prefab for the single rating slot. SetRatingSize finds its instance by the text
    /// MessageSlot_rating in the object name, so that text must stay in the instance's name.
    /// </summary>
    public GameObject							MessageSlot_rating;
    /// <summary>
    /// Prefab for daily-bonus slots; SetDailyBonus makes one instance per matching message.
    /// </summary>
    public GameObject                           MessageSlot_Bonus;
	/// <summary>
	/// Shared prefab with a MessageSlot component. It is used for every grouped message slot and
	/// for the extra send slot.
	/// </summary>
	public GameObject							Prefab_Item_slot;
    /// <summary>
    /// Scroll area whose ContentLayoutContainer.layoutItems count decides, after each rebuild,
    /// whether the popup closes itself.
    /// </summary>
    public tk2dUIScrollableArea                 Panel_Scroll;
    /// <summary>
    /// Parent transform of all slot instances; clearing the list means destroying its children.
    /// </summary>
    public GameObject                           mContent;
    /// <summary>
    /// Coin display, reset after the server returns a new coin total.
    /// </summary>
    public PP_UI_Coin                           mPP_UI_Coin;
    /// <summary>
    /// Message counter, refreshed after every rebuild that changes the shared array.
    /// </summary>
    public PP_BT_Message_Count                  mPP_BT_Message_Count;

    /// <summary>
    /// Full friend list from the latest GetFriendsResponse, kept so FacebookSendComplete_OneMore
    /// can continue after the previous batch.
    /// </summary>
    FB_Friends srcJsonData;
    /// <summary>
    /// Number of friends already put into batches, which is also the index of the first friend of
    /// the next batch.
    /// </summary>
    int fbCount;
    /// <summary>
    /// True when SetRating created a rating slot in the current build; SetRatingSize reads it at
    /// the end of the same build.
    /// </summary>
    bool isRating = false;
    
    List<string> sendIdsList = new List<string>();

    /// <summary>
    /// Button entry point: plays the click sound, opens through ShowPopup() and logs a
    /// message-center button click on the world-map scene.
    /// </summary>
    public void ShowPopup_Force()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        ShowPopup();
        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, null, DorteRiaAnalytics.EventButton_MessageCenter);
    }

    /// <summary>
    /// Opens the popup and stores _mPP_CallBackDelegate for CloseTweenComplete to invoke.
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate) {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_MessageCenter);

        PP_SoundManager.PlaySound_PopUpOpenClose();

        // Registers this object by name with PP_ChapterMover. CloseTweenComplete removes the same
        // name, so opens and closes should stay paired.
        PP_ChapterMover.AddTouch(gameObject.name);

        // Unity's Destroy takes effect at the end of the frame. Because of that, childCount and
        // child indices stay stable during this loop and every old slot is reached.
        for( int i=0; i< mContent.transform.childCount; i++)
        {
            Destroy(mContent.transform.GetChild(i).gameObject);
        }
        // The layout container keeps its own item list. It must be emptied too, or destroyed slots
        // would still count in layoutItems.
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

        mPP_CallBackDelegate = _mPP_CallBackDelegate;

        // Starts the panel 900 units to the left so the tween below slides it in from that side.
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);

        // Tween lasts StaticSet.PopUpOpenTime and uses EaseOutBack, which overshoots the origin
        // slightly before settling.
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
        
        // The list is built at once, while the panel is still moving.
        SetListItem();
    }

    /// <summary>
    /// Same open sequence as the overload above, except that mPP_CallBackDelegate is not touched.
    /// </summary>
    public void ShowPopup()
    {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_MessageCenter);

        PP_SoundManager.PlaySound_PopUpOpenClose();

        PP_ChapterMover.AddTouch(gameObject.name);

        for (int i = 0; i < mContent.transform.childCount; i++)
        {
            Destroy(mContent.transform.GetChild(i).gameObject);
        }
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);

        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));

        SetListItem();
    }

    
    
    /// <summary>
    /// Closes without animation: the panel is placed at x = 900 and CloseTweenComplete runs
    /// immediately in the same call.
    /// </summary>
    public void ClosePopup()
    {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_MessageCenter);

        PP_SoundManager.PlaySound_ButtonClick();

        PP_SoundManager.PlaySound_PopUpOpenClose();

        Main.transform.localPosition = new Vector3(900, 0, 0);

        CloseTweenComplete();
    }

    /// <summary>
    /// Hides the popup, releases the touch registration made on open, destroys all slots and then
    /// runs the stored callback, if any.
    /// </summary>
    private void CloseTweenComplete()
    {
        Switch.SetActive(false);

        PP_ChapterMover.RemoveTouch(gameObject.name);

        for (int i = 0; i < mContent.transform.childCount; i++)
        {
            Destroy(mContent.transform.GetChild(i).gameObject);
        }
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

        // The callback is not cleared after running, so it fires again on later closes until a new
        // one replaces it.
        if (mPP_CallBackDelegate != null)
            mPP_CallBackDelegate();
    }

    //리스트 구성
    /// <summary>
    /// 리스트 구성
    /// </summary>
    public void SetListItem()
    {

        //Daily Bonus 구현을 위해 추가 됨
        SetRating();
		
		// Each SetXxx call appends its slot to the layout, so the call order here is the on-screen
		// order of the groups. SetRating runs first and SetRatingSize last because SetRatingSize
		// moves every slot built in between.
		SetSendHeartMessage ();
		SetSendCoinMessage ();
		SetReqHeartMessage ();
		SetReqKeyMessage ();
        SetReqBooster();

        SetAcceptHeartMessage();
        SetAcceptBoosterMessage();

        // Daily-bonus slots follow all grouped message slots.
        SetDailyBonus();

        // The extra send slot is built only while this static flag is set; FacebookSendComplete
        // clears it.
        if (StaticSet.IsMessageCenterNormalMessge)
        {
            SetNormalSendMessage();
        }

		// Must come after every slot exists, since it shifts all slots built above.
		SetRatingSize ();
		
	}

    /// <summary>
    /// Daily Bonus 신청안내 
    /// </summary>
    void SetDailyBonus()
    {
        // A null array means no messages. The removal handlers store null instead of an empty
        // array, so this check covers the empty case.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                // Matches any type that contains DailyBonus anywhere, not only an exact match. It
                // also creates one slot per matching message rather than one grouped slot.
                if (mPP_MESSAGE.type.IndexOf("DailyBonus") > -1)
                {
                    GameObject addItem = (GameObject)Instantiate(MessageSlot_Bonus);
                    // Setting transform.parent keeps the world transform, which is why local
                    // position and scale are reset after reparenting.
                    addItem.transform.parent = mContent.transform;
                    addItem.transform.localPosition = new Vector3(0, 0, 0);
                    tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                    Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                    // Runs after AddLayout and reuses the current x and y, so only the depth
                    // changes to -1 and the layout's placement is kept.
                    addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                    addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    // Passes the message type and the two sender-name fields to the slot.
                    addItem.GetComponent<MessageSlot_Bonus>().SetValues(mPP_MESSAGE.type, mPP_MESSAGE.fb_fname, mPP_MESSAGE.fb_name);
                }
            }
        }
    }

	// 추가로 한칸이 추가되었을 경우 리스트의 높이를 변경해 준다.
	void SetRatingSize(){

		// isRating is set by SetRating earlier in the same SetListItem pass.
		if (isRating == true) {
			
			for( int i=0; i < mContent.transform.childCount; i++){
				Transform mTrans = mContent.transform.GetChild(i);
				// The rating slot is matched by name and left where it is; every other child
				// moves.
				if(mTrans.gameObject.name.IndexOf("MessageSlot_rating") > -1){
					continue;
				}
				
				// Example: a slot at y = -100 moves to y = -378, which opens a 278-unit band above
				// the moved slots.
				mTrans.localPosition = new Vector3(mTrans.localPosition.x,mTrans.localPosition.y - 278,mTrans.localPosition.z);
			}
			
			// Scroll length grows by the same 278 units so the moved slots stay within the
			// scrollable range.
			Panel_Scroll.ContentLength += 278.0f;
		}
	}

	//  리뷰버튼 추가 출력
	void SetRating(){
        //Daily Bonus 구현에 따라 아래처럼 변경됨
        isRating = false;

        // isRating was reset just before this check, so a build without a Rate message shifts
        // nothing.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                // Exact comparison, unlike the substring test in SetDailyBonus.
                if (mPP_MESSAGE.type.Equals("Rate"))
                {
                    isRating = true;

                    GameObject addItem = (GameObject)Instantiate(MessageSlot_rating);
                    addItem.transform.parent = mContent.transform;
                    addItem.transform.localPosition = new Vector3(0, 0, 0);

                    tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                    Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                    addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                    addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    // Only the first Rate message gets a slot; any later ones are ignored.
                    break;
                }
            }
        }
	}
	
	/// <summary>
	/// Removes every Rate message from the shared array and rebuilds the list through
	/// Refresh_DailyBonusList.
	/// </summary>
	public void Refresh_Rating(){
		Refresh_DailyBonusList("Rate");
	}

	// 암하트 요청_키 요청
    /// <summary>
    /// 키요청 요청 리스트 출력
    /// </summary>
	void SetReqKeyMessage(){
		
		// All key_request messages are gathered into one list so they share a single slot.
		if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
		{
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();
			
			
			foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
			{
				if(mMESSAGE.type.Equals("key_request")) {
                    mList.Add(mMESSAGE);
                }
			}
			

            // No slot is created when nothing matched, so an empty group never takes up space.
            if (mList.Count > 0)
            {
                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                // SetInit runs before the type-specific setter on each MessageSlot; the other
                // grouped builders keep the same order.
                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_ReqKeyType(mList);
            }
		}
	}

    // 부스터 요청 리스트 출력
    //booster_request
    void SetReqBooster()
    {

        // Same grouping as SetReqKeyMessage, for booster_request messages passed to
        // SetItem_ReqBoostType.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();


            foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (mMESSAGE.type.Equals("booster_request"))
                {
                    mList.Add(mMESSAGE);
                }
            }


            if (mList.Count > 0)
            {
                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_ReqBoostType(mList);
            }
        }
    }




    // 하트 요청
    /// <summary>
    /// 하트요청 요청 리스트 출력
    /// </summary>
    void SetReqHeartMessage()
    {

        // Groups request messages into one slot filled by SetItem_ReqHeartType.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();


            foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (mMESSAGE.type.Equals("request"))
                {
                    mList.Add(mMESSAGE);
                }
            }


            if (mList.Count > 0)
            {
                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_ReqHeartType(mList);
            }
        }
    }
	
	// 코인선물_수락가능여부
    /// <summary>
    /// 코인요청 수락 리스트 출력
    /// </summary>
	void SetSendCoinMessage(){
		
		// Groups coin messages into one slot filled by SetItem_SendCoinType.
		if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
		{
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();
			
			
			foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
			{
				if(mMESSAGE.type.Equals("coin")) {
                    mList.Add(mMESSAGE);
                }
			}
			
            if (mList.Count > 0)
            {
                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_SendCoinType(mList);
            }
		}
	}

    /// <summary>
    /// 하트 보냇슴 수락가능여부
    /// </summary>
	void SetSendHeartMessage(){
		
		// Groups normal messages into one slot filled by SetItem_SendHeartType.
		if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
		{
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();
			
			
			foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
			{
				if(mMESSAGE.type.Equals("normal")) {
                    mList.Add(mMESSAGE);
                }
			}
			


            if (mList.Count > 0)
            {
                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_SendHeartType(mList);
            }
		}
	}

    /// <summary>
    /// 하트 수락가능 리스트 출력
    /// </summary>
	void SetAcceptHeartMessage(){
		
		// Groups response messages into one slot filled by SetItem_RecvHeartType.
		if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
		{
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();
			
			
			foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
			{
				if(mMESSAGE.type.Equals("response")) {
                    mList.Add(mMESSAGE);
                }
			}
			
			
            if (mList.Count > 0)
            {

                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_RecvHeartType(mList);
            }
		}
	}

    /// <summary>
    /// 부스터 수락 가능 리스트 출력
    /// </summary>
    void SetAcceptBoosterMessage()
    {

        // Groups booster_respond messages into one slot filled by SetItem_RecvBoosterType.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> mList = new List<PP_MESSAGE>();


            foreach (PP_MESSAGE mMESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (mMESSAGE.type.Equals("booster_respond"))
                {
                    mList.Add(mMESSAGE);
                }
            }


            if (mList.Count > 0)
            {

                GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
                addItem.transform.parent = mContent.transform;
                addItem.transform.localPosition = new Vector3(0, 0, 0);
                tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

                addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
                addItem.transform.localScale = new Vector3(1f, 1f, 1f);

                addItem.GetComponent<MessageSlot>().SetInit();
                addItem.GetComponent<MessageSlot>().SetItem_RecvBoosterType(mList);
            }
        }
    }

    /// <summary>
    /// Builds one slot that is not tied to any message. SetListItem calls it only while
    /// StaticSet.IsMessageCenterNormalMessge is set.
    /// </summary>
    void SetNormalSendMessage()
    {
        GameObject addItem = (GameObject)Instantiate(Prefab_Item_slot);
        addItem.transform.parent = mContent.transform;
        addItem.transform.localPosition = new Vector3(0, 0, 0);
        tk2dUILayout mLayout = addItem.GetComponent<tk2dUILayout>();
        Panel_Scroll.ContentLayoutContainer.AddLayout(mLayout, tk2dUILayoutItem.FixedSizeLayoutItem());

        addItem.transform.localPosition = new Vector3(addItem.transform.localPosition.x, addItem.transform.localPosition.y, -1);
        addItem.transform.localScale = new Vector3(1f, 1f, 1f);

        addItem.GetComponent<MessageSlot>().SetInit();
        addItem.GetComponent<MessageSlot>().SetItem_SendThemSomeExtraLives();
    }







    /// <summary>
    /// 리스트 초기화
    /// </summary>
    public void ClearAllList()
    {
        // Same teardown as on open and close, without moving the panel or firing the callback.
        // Handlers call it before SetListItem so slots are not duplicated.
        for (int i = 0; i < mContent.transform.childCount; i++)
        {
            Destroy(mContent.transform.GetChild(i).gameObject);
        }
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();


    }

    //모두에게 친구보내기	
    /// <summary>
    /// 모두에게 친구보내기	
    /// </summary>
    public void Click_SendAll()
    {
        // ShowLoading(false) covers the wait. Both branches of GetFriendsResponse end in either a
        // Facebook dialog or HideLoading_Force.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        // Names this object and GetFriendsResponse as the receiver of the friend-list data.
        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetFriends(PP_GamePlayDatas.MyFBID, gameObject.name, "GetFriendsResponse");
    }

    /// <summary>
    /// 전체 보내기용
    /// </summary>
    /// <param name="data"></param>
    public void GetFriendsResponse(string data)
    {
        // The response is deserialized twice: the local copy feeds the first batch, and
        // srcJsonData keeps the full list for later batches.
        FB_Friends mPP_FB_Friends = JsonReader.Deserialize<FB_Friends>(data);
        
        srcJsonData = JsonReader.Deserialize<FB_Friends>(data);

        List<string> sendIdsList = new List<string>();
        // fbCount restarts at zero for each new send-to-all.
        fbCount = 0;
        foreach (FB_Friends_Data XX in mPP_FB_Friends.data)
        {
            fbCount++;
            sendIdsList.Add(XX.id);
            // Stops after 50 ids, leaving fbCount equal to the size of the first batch.
            if (fbCount >= 50)
            {
                break;
            }
        }

        int i = 0;
        bool isOneMore = false;
        // Example: 120 friends give a first batch of 50 with isOneMore true.
        // FacebookSendComplete_OneMore then sends friends 50 to 99, and then 100 to 119 with
        // isOneMore false. With exactly 50 friends, isOneMore stays false.
        if (srcJsonData.data.Length > fbCount)
        {
            // 50명보다 많이 보내야한다..		
            isOneMore = true;
        }


        if (sendIdsList.Count > 0)
        {
            // Copies the list into the array that ShowAppRequest_SendAll takes.
            string[] mstring = new string[sendIdsList.Count];
            i = 0;
            foreach (string idString in sendIdsList)
            {
                mstring[i] = idString;
                i++;
            }
            // isOneMore travels with the batch; FacebookSendComplete_OneMore continues from
            // fbCount.
            GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendAll(mstring, isOneMore);
            
        }
        else
        {
            // No friends means nothing is sent and the overlay is removed.
            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
        }


    }

    /// <summary>
    /// Finishes a send-to-all by clearing the static flag, so the rebuilt list omits the extra send
    /// slot.
    /// </summary>
    public void FacebookSendComplete()
    {
		StaticSet.IsMessageCenterNormalMessge = false;

        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        // layoutItems holds only the slots rebuilt just above, so an empty rebuild closes the
        // popup.
        if(Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// Sends the next batch of up to 50 ids from srcJsonData, starting at index fbCount.
    /// </summary>
    public void FacebookSendComplete_OneMore()
    {
        Debug.Log("FacebookSendComplete_OneMore() / fbCount / " + fbCount);


        List<string> sendIdsList = new List<string>();
        int count = fbCount;
        int InCount = 0;
        // fbCount advances with i, so after the loop it points at the first friend not yet sent.
        for (int i = count; i < srcJsonData.data.Length; i++)
        {
            fbCount++;
            InCount++;
            sendIdsList.Add(srcJsonData.data[i].id);

            // InCount limits this batch to 50 ids, however many were sent before.
            if (InCount >= 50)
            {
                break;
            }

        }


        int j = 0;
        
        bool isOneMore = false;
        // Same remaining-friends test as in GetFriendsResponse, now against the advanced fbCount.
        if (srcJsonData.data.Length > fbCount)
        {
            // 50명보다 많이 보내야한다..		
            isOneMore = true;
        }

        if (sendIdsList.Count > 0)
        {
            string[] mstring = new string[sendIdsList.Count];
            j = 0;
            foreach (string idString in sendIdsList)
            {
                mstring[j] = idString;
                j++;
            }
            GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendAll(mstring, isOneMore);

        }
        else
        {
            // Reached when fbCount already equals the list length and no ids are left.
            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
        }
    }


    //하트 선물 수락 시 친구보내기
    /// <summary>
    /// 하트 선물 수락 시 친구보내기
    /// </summary>
    /// <param name="fList"></param>
    public void Click_RecvLife_AcceptSend(List<PP_MESSAGE> fList)
    {
        // Collects each message's senduid, in list order, as recipients of
        // ShowAppRequest_SendSpecipic.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string[] mstring = new string[fList.Count];
        int j = 0;
        foreach (PP_MESSAGE mPP_MESSAGE in fList)
        {
            mstring[j] = mPP_MESSAGE.senduid;
            j++;
        }

        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendSpecipic(mstring);
    }


    /// <summary>
    /// Completion of the accept-and-send flow: each normal message grants one heart and is removed
    /// from the shared array.
    /// </summary>
    public void FacebookSendComplete_RecvLife_AcceptSend()
    {
        
        
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            // Example: two normal and three coin messages give two AddHeart calls and leave only
            // the three coin messages.
            int mAdd = 0;
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("normal"))
                {
                    fList.Add(mPP_MESSAGE);
                }
                else
                {
                    mAdd++;
                }
            }

            for(int i=0; i < mAdd; i++)
            {
                GameObject.Find("HeartManager").GetComponent<HeartManager>().AddHeart();
            }
            // The heart display refreshes once, after all hearts are added.
            GameObject.Find("HeartManager").GetComponent<HeartManager>().ViewHeartCount();

            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0) {

                // Copies the kept messages into a new array. An empty result is stored as null
                // instead, so the builders' null checks skip it.
                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        // The shared array is rewritten before the rebuild so the handled slot does not reappear.
        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }

    //주어진 부스터에 대한 응답 보내기
    /// <summary>
    /// 주어진 부스터에 대한 응답 보내기
    /// </summary>
    /// <param name="fList"></param>
    public void FacebookSendComplete_RecvBoost(List<PP_MESSAGE> fList)
    {
        // Shows the overlay and passes each sender id in fList to ShowAppRequest_SendBoostForRecv.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string[] mstring = new string[fList.Count];
        int j = 0;
        foreach (PP_MESSAGE mPP_MESSAGE in fList)
        {
            mstring[j] = mPP_MESSAGE.senduid;
            j++;
        }


        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendBoostForRecv(mstring);
    }


    /// <summary>
    /// Drops every booster_respond message, rebuilds and closes on empty. No item or heart is
    /// granted here.
    /// </summary>
    public void FacebookSendComplete_RecvBoost_Send()
    {

        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("booster_respond"))
                {
                    fList.Add(mPP_MESSAGE);
                }
            }



            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }




    /// <summary>
    /// 하트 선물 수락하기
    /// </summary>
    public void FacebookSendComplete_RecvLife()
    {
        // Each response message counts as one heart. For example, three response messages mean
        // three AddHeart calls before they are dropped.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            int mAdd = 0;
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("response"))
                {
                    fList.Add(mPP_MESSAGE);
                }
                else
                {
                    mAdd ++;
                }
            }
            
            for(int i=0; i < mAdd; i++)
            {
                // HeartManager is looked up by object name on each iteration of the loop.
                GameObject.Find("HeartManager").GetComponent<HeartManager>().AddHeart();
            }
            GameObject.Find("HeartManager").GetComponent<HeartManager>().ViewHeartCount();


            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
                
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }

    //친구가 요청한 키 주기
    /// <summary>
    /// 친구가 요청한 키 주기
    /// </summary>
    /// <param name="fList"></param>
    public void Click_ReqKey_Send(List<PP_MESSAGE> fList)
    {
        // Passes every sender id in fList to ShowAppRequest_SendKeyForRequest after showing the
        // overlay.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string[] mstring = new string[fList.Count];
        int j = 0;
        foreach (PP_MESSAGE mPP_MESSAGE in fList)
        {
            mstring[j] = mPP_MESSAGE.senduid;
            j++;
        }


        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendKeyForRequest(mstring);
    }

    public void FacebookSendComplete_ReqKey_Send()
    {

        // Removes all key_request messages, since the single grouped slot covered all of them.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("key_request"))
                {
                    fList.Add(mPP_MESSAGE);
                }
            }



            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }


    //친구가 요청한 부스터 주기
    /// <summary>
    /// 친구가 요청한 부스터 주기
    /// </summary>
    /// <param name="fList"></param>
    public void Click_ReqBoost_Send(List<PP_MESSAGE> fList)
    {
        // Passes every sender id in fList to ShowAppRequest_SendBoostForRequest after showing the
        // overlay.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string[] mstring = new string[fList.Count];
        int j = 0;
        foreach (PP_MESSAGE mPP_MESSAGE in fList)
        {
            mstring[j] = mPP_MESSAGE.senduid;
            j++;
        }


        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendBoostForRequest(mstring);
    }

    public void FacebookSendComplete_ReqBoost_Send()
    {

        // Removes all booster_request messages, then rebuilds, refreshes the counter and closes on
        // empty.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("booster_request"))
                {
                    fList.Add(mPP_MESSAGE);
                }
            }



            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }

    //친구 요청에 대한 하트 선물
    /// <summary>
    /// 친구 요청에 대한 하트 선물
    /// </summary>
    /// <param name="fList"></param>
    public void Click_ReqLife_Send(List<PP_MESSAGE> fList)
    {
        // Passes every sender id in fList to ShowAppRequest_SendHeartForRequest after showing the
        // overlay.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string[] mstring = new string[fList.Count];
        int j = 0;
        foreach (PP_MESSAGE mPP_MESSAGE in fList)
        {
            mstring[j] = mPP_MESSAGE.senduid;
            j++;
        }


        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendHeartForRequest(mstring);
    }

    public void FacebookSendComplete_ReqLife_Send()
    {

        // Removes all request messages, then rebuilds, refreshes the counter and closes on empty.
        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("request"))
                {
                    fList.Add(mPP_MESSAGE);
                }
            }



            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }


        ClearAllList();
        SetListItem();

        mPP_BT_Message_Count.SetTextLabel();

        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();

        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }


    //내가 받은 코인 수락버튼
    /// <summary>
    /// 내가 받은 코인 수락버튼
    /// </summary>
    /// <param name="fList"></param>
    public void Click_SendCoin_Accept(List<PP_MESSAGE> fList)
    {
        // Goes to the game server through Protocol_Accept_Gift rather than FacebookManager. The
        // overlay stays up until FacebookSendComplete_SendCoin_Accept hides it.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);

        string sendFBID = string.Empty;

        // Joins sender ids with commas and no trailing comma: a, b and c become a,b,c, and an
        // empty list gives an empty string.
        for (int i = 0; i < fList.Count; i++)
        {
            sendFBID += fList[i].senduid;
            if (i < fList.Count - 1)
            {
                sendFBID += ",";
            }
        }

        Protocol_Accept_Gift.Request("coin", sendFBID);


    }

    /// <summary>
    /// Handles the server's answer: drops coin messages, rebuilds, then takes the coin total from
    /// the response.
    /// </summary>
    public void FacebookSendComplete_SendCoin_Accept(SOLITAIRE_Accept_Gift xmlSOLITAIRE_Accept_Gift)
    {


        if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
        {
            List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
            foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
            {
                if (!mPP_MESSAGE.type.Equals("coin"))
                {
                    fList.Add(mPP_MESSAGE);
                }
            }



            //fList가 0이면 null을 넣에주자..
            if (fList.Count > 0)
            {

                PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
                for (int i = 0; i < fList.Count; i++)
                {
                    mPP_MESSAGEs[i] = fList[i];
                }

                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;

            }
            else
            {
                PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
            }
        }



        ClearAllList();
        SetListItem();

        // The server's coin value replaces the local total rather than being added to it, and the
        // coin UI is reset to show it.
        PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Accept_Gift.coin;
        mPP_UI_Coin.ResetCount();

        mPP_BT_Message_Count.SetTextLabel();


        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();


        if (Panel_Scroll.ContentLayoutContainer.layoutItems.Count == 0)
        {
            ClosePopup();
        }
    }


	/// <summary>
	/// Removes every message whose type equals typeName and rebuilds the list. Unlike the Facebook
	/// handlers, it neither hides the overlay nor closes an empty popup.
	/// </summary>
	public void Refresh_DailyBonusList (string typeName)
	{
		if (PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null)
		{
			List<PP_MESSAGE> fList = new List<PP_MESSAGE>();
			foreach (PP_MESSAGE mPP_MESSAGE in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
			{
				// Exact comparison, whereas SetDailyBonus matches by substring, so a daily-bonus
				// message is removed only when typeName equals its full type string.
				if (!mPP_MESSAGE.type.Equals(typeName))
				{
					fList.Add(mPP_MESSAGE);
				}
			}
			
			
			
			//fList가 0이면 null을 넣에주자..
			if (fList.Count > 0)
			{
				
				PP_MESSAGE[] mPP_MESSAGEs = new PP_MESSAGE[fList.Count];
				for (int i = 0; i < fList.Count; i++)
				{
					mPP_MESSAGEs[i] = fList[i];
				}
				
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = mPP_MESSAGEs;
				
			}
			else
			{
				// Storing null when nothing is left makes every builder skip, so the rebuild below
				// produces no message slots.
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = null;
			}
		}
		
		
		
		ClearAllList();
		SetListItem();

		mPP_BT_Message_Count.SetTextLabel();
	}
}
