/*
 * Shows a month grid of daily bonus entries, marks days that are opened, and collects the reward
 * for newly granted days. ShowPopup and ShowPopup_Force both check the event data, fill the grid
 * through SetBonusGrids, and slide the panel in. In the normal mode, each day that is opened and
 * granted posts messages, adds hearts for life rewards, and starts a coroutine that closes the
 * popup after three seconds. Closing destroys every spawned grid child and then runs the stored
 * callback once.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

public class Popup_DailyBonus : MonoBehaviour {
	/// <summary>
	/// Runs once when the popup closes, then is cleared. Only ShowPopup sets it.
	/// </summary>
	public PP_CallBackDelegate mPP_CallBackDelegate;
	public delegate void PP_CallBackDelegate();
	
	/// <summary>
	/// Root object switched on to show the popup and off to hide it.
	/// </summary>
	public GameObject Switch;
	/// <summary>
	/// Panel that slides in from x = -900 to 0 when the popup opens.
	/// </summary>
	public GameObject Main;
	
	/// <summary>
	/// One cell per day. Day "1" maps to index 0, so every history day must lie between 1 and
	/// BonusGrid.Length.
	/// </summary>
	public Transform[] BonusGrid;
	public GameObject Btn_Close;
	public PP_BT_Message_Count mPP_BT_Message_Count;
	public HeartManager mHeartManager;
	public DailyBonus_Anim mDailyBonus_Anim;
	public EasyFontTextMesh Label_date;
	
	public GameObject Prf_Blocker,
					Prf_Check,
					Prf_Coin,
					Prf_Hammer,
					Prf_Heart,
					Prf_Jewel,
					Prf_Label,
					Prf_Swap,
					Prf_Wand,
					Prf_Package,
					Prf_Ani_Collect;
	
	/// <summary>
	/// True when opened through ShowPopup_Force. Granted days then only show a check and no reward
	/// is collected.
	/// </summary>
	bool isForceShow;
	/// <summary>
	/// Entry whose first reward GetItem_Coroutine animates. If several granted days match, the last
	/// one wins.
	/// </summary>
	PP_HISTORY currentHistory;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// With no event or history data, the callback runs at once and nothing is shown.
	/// </summary>
	public void ShowPopup (PP_CallBackDelegate _mPP_CallBackDelegate){
		//check data
		if(PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS == null || PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs == null){
			if(_mPP_CallBackDelegate != null)
				_mPP_CallBackDelegate();
			return;
		}
		
		isForceShow = false;
		// The close button stays hidden, so in this mode only GetItem_Coroutine closes the popup.
		Btn_Close.SetActive(false);
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(name);
		
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		
		SetBonusGrids();
		
		// Starts off-screen to the left so the bounce tween slides it to the centre.
		Main.transform.localPosition = new Vector3(-900,0,0);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform,StaticSet.PopUpOpenTime,new TweenParms()
							.Prop("localPosition", new Vector3(0,0,0))
							.Ease(EaseType.EaseOutBounce));
	}
	/// <summary>
	/// Every call spawns new children in the cells, so CloseTweenComplete must clear them before
	/// the popup is filled again.
	/// </summary>
	void SetBonusGrids(){
		Label_date.Text = PP_GamePlayDatas.GAMEINFOs.month;
		
		foreach(PP_HISTORY mPP_HISTORY in PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs){
			// For example, day "3" picks BonusGrid[2]. A day that is not a number makes
			// Convert.ToInt32 throw.
			Transform currentGrid = BonusGrid[Convert.ToInt32(mPP_HISTORY.day)-1];
			
			GameObject CopyItem = (GameObject)Instantiate(Prf_Label);
			CopyItem.transform.parent = currentGrid;
			CopyItem.transform.localPosition = Prf_Label.transform.localPosition;
			CopyItem.transform.localScale = Prf_Label.transform.localScale;
			CopyItem.GetComponent<tk2dTextMesh>().text = mPP_HISTORY.day;
			
			// open = 1, get = 0
			if(mPP_HISTORY.opened.Equals("1") && mPP_HISTORY.get.Equals("0")){
				GameObject Blocker = (GameObject)Instantiate(Prf_Blocker);
				Blocker.transform.parent = currentGrid;
				Blocker.transform.localPosition = Prf_Blocker.transform.localPosition;
				Blocker.transform.localScale = Prf_Blocker.transform.localScale;
				
				GameObject CopyCheck = (GameObject)Instantiate(Prf_Check);
				CopyCheck.transform.parent = currentGrid;
				CopyCheck.transform.localPosition = Prf_Check.transform.localPosition;
				CopyCheck.transform.localScale = Prf_Check.transform.localScale;
			}
			// open = 1, get = 1
			else if(mPP_HISTORY.opened.Equals("1") && mPP_HISTORY.get.Equals("1")){
				GameObject Blocker = (GameObject)Instantiate(Prf_Blocker);
				Blocker.transform.parent = currentGrid;
				Blocker.transform.localPosition = Prf_Blocker.transform.localPosition;
				Blocker.transform.localScale = Prf_Blocker.transform.localScale;
				
				// Posts the messages, moves the collect animation over the cell and starts the
				// timed auto-close.
				if(!isForceShow){
					AddMessageCenter(mPP_HISTORY.day);
					currentHistory = mPP_HISTORY;
					
					mDailyBonus_Anim.transform.position = currentGrid.position;
					// After it snaps to the cell's world position, the animation is shifted 11
					// units back on local z.
					mDailyBonus_Anim.transform.localPosition = new Vector3(mDailyBonus_Anim.transform.localPosition.x,
																			mDailyBonus_Anim.transform.localPosition.y,
																			mDailyBonus_Anim.transform.localPosition.z - 11);
	
					StartCoroutine("GetItem_Coroutine",currentGrid);
				}else{
					GameObject CopyCheck = (GameObject)Instantiate(Prf_Check);
					CopyCheck.transform.parent = currentGrid;
					CopyCheck.transform.localPosition = Prf_Check.transform.localPosition;
					CopyCheck.transform.localScale = Prf_Check.transform.localScale;
				}
			}
			
			// show Reward
			if(mPP_HISTORY.PP_REWARDs.Length > 1){
				GameObject CopyBonus = (GameObject)Instantiate(Prf_Package);
				CopyBonus.transform.parent = currentGrid;
				CopyBonus.transform.localPosition = Prf_Package.transform.localPosition;
				CopyBonus.transform.localScale = Prf_Package.transform.localScale;
			}else{
				foreach(PP_REWARD mPP_REWARD in mPP_HISTORY.PP_REWARDs){
					if(mPP_REWARD.reward_type.Equals("coin")){
						GameObject CopyBonus = (GameObject)Instantiate(Prf_Coin);
						CopyBonus.transform.parent = currentGrid;
						CopyBonus.transform.localPosition = Prf_Coin.transform.localPosition;
						CopyBonus.transform.localScale = Prf_Coin.transform.localScale;
					}else if(mPP_REWARD.reward_type.Equals("item")){
						//magic_hammer	5
						//magic_wand	6
						//magic_swap	7
						
						if(mPP_REWARD.reward_index.Equals("5")){
							GameObject CopyBonus = (GameObject)Instantiate(Prf_Hammer);
							CopyBonus.transform.parent = currentGrid;
							CopyBonus.transform.localPosition = Prf_Hammer.transform.localPosition;
							CopyBonus.transform.localScale = Prf_Hammer.transform.localScale;
						}else if(mPP_REWARD.reward_index.Equals("6")){
							GameObject CopyBonus = (GameObject)Instantiate(Prf_Wand);
							CopyBonus.transform.parent = currentGrid;
							CopyBonus.transform.localPosition = Prf_Wand.transform.localPosition;
							CopyBonus.transform.localScale = Prf_Wand.transform.localScale;
						}else if(mPP_REWARD.reward_index.Equals("7")){
							GameObject CopyBonus = (GameObject)Instantiate(Prf_Swap);
							CopyBonus.transform.parent = currentGrid;
							CopyBonus.transform.localPosition = Prf_Swap.transform.localPosition;
							CopyBonus.transform.localScale = Prf_Swap.transform.localScale;
						}
					}else if(mPP_REWARD.reward_type.Equals("jewel")){
						GameObject CopyBonus = (GameObject)Instantiate(Prf_Jewel);
						CopyBonus.transform.parent = currentGrid;
						CopyBonus.transform.localPosition = Prf_Jewel.transform.localPosition;
						CopyBonus.transform.localScale = Prf_Jewel.transform.localScale;
					}else if(mPP_REWARD.reward_type.Equals("life")){
						GameObject CopyBonus = (GameObject)Instantiate(Prf_Heart);
						CopyBonus.transform.parent = currentGrid;
						CopyBonus.transform.localPosition = Prf_Heart.transform.localPosition;
						CopyBonus.transform.localScale = Prf_Heart.transform.localScale;
					}
				}
			}
		}
	}
	/// <summary>
	/// Waits 1 s, plays the collect effect and the first reward's animation, then waits 2 s and
	/// closes. Three seconds in total.
	/// </summary>
	IEnumerator GetItem_Coroutine(Transform currentGrid){
		yield return new WaitForSeconds(1);
		GameObject CopyAni_Collect = (GameObject)Instantiate(Prf_Ani_Collect);
		CopyAni_Collect.transform.parent = currentGrid;
		CopyAni_Collect.transform.localPosition = Prf_Ani_Collect.transform.localPosition;
		CopyAni_Collect.transform.localScale = Prf_Ani_Collect.transform.localScale;
		
		// Only PP_REWARDs[0] is animated, even when the day has several rewards.
		mDailyBonus_Anim.ShowAnim(currentHistory.PP_REWARDs[0]);
	
		yield return new WaitForSeconds(2);
		ClosePopup();
	}
	/// <summary>
	/// Finds the first history entry for the day and posts one message per reward. Life rewards
	/// also add hearts here.
	/// </summary>
	void AddMessageCenter(string day){
		string comment = string.Empty;
		string getType = string.Empty;
		
		foreach(PP_HISTORY mPP_HISTORY in PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs){
			if(mPP_HISTORY.day.Equals(day)){
				foreach (PP_REWARD mPP_REWARD in mPP_HISTORY.PP_REWARDs){
					if(mPP_REWARD.reward_type.Equals("coin")){
						getType = "coin";
						comment = "You have received\n" + mPP_REWARD.reward_amount + " coins from\ndaily bonus." ;
					}else if(mPP_REWARD.reward_type.Equals("item")){
						if(mPP_REWARD.reward_index.Equals("5")){
							getType = "hammer";
							comment = "You have received\na magic hammer from\ndaily bonus.";
						}else if(mPP_REWARD.reward_index.Equals("6")){
							getType = "wand";
							comment = "You have received\na magic wand from\ndaily bonus.";
						}else if(mPP_REWARD.reward_index.Equals("7")){
							getType = "swap";
							comment = "You have received\na magic finger from\ndaily bonus.";
						}
					}else if(mPP_REWARD.reward_type.Equals("jewel")){
						getType = "jewel";
						comment = "You have received\n" + mPP_REWARD.reward_amount + " jewels from\ndaily bonus.";
					}else if(mPP_REWARD.reward_type.Equals("life")){
						getType = "life";
						comment = "You have received\n" + mPP_REWARD.reward_amount + " lives from\ndaily bonus.";
						
						// For example, reward_amount "3" calls AddHeart three times. A value that
						// is not a number throws.
						for(int add = 0; add < Convert.ToInt32(mPP_REWARD.reward_amount); add ++)
							mHeartManager.AddHeart();
					}
					
					// An item whose index is not 5 to 7 reuses the previous reward's text, or
					// empty strings if it is the first reward.
					AddMessage(getType,comment);
				}
				// Only the first entry that matches the day is used.
				break;
			}
		}
	}	
	/// <summary>
	/// Appends one message by copying the array into a new one that is one slot longer. Any
	/// exception is swallowed, so the popup carries on.
	/// </summary>
	void AddMessage (string getType,string commentStr){
		try {
			if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs == null){
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = new PP_MESSAGE[1];
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0] = new PP_MESSAGE();
				// The type suffix is the new slot's index. With no array, it is "DailyBonus_0".
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0].type = "DailyBonus_0";
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0].fb_name = commentStr; //comment
				// The message text goes in fb_name and the reward kind in fb_fname.
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[0].fb_fname = getType; //getType
			}else if(PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null){
				PP_MESSAGE[] tempMessage = new PP_MESSAGE[PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Length + 1];
				
				for(int i = 0 ; i < PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Length; i ++)
					tempMessage[i] = PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs[i];
				
				tempMessage[tempMessage.Length - 1] = new PP_MESSAGE();
				// For example, 3 existing messages give a length of 4, so the new type is
				// "DailyBonus_3".
				tempMessage[tempMessage.Length - 1].type = "DailyBonus_" + (tempMessage.Length - 1).ToString();
				
				tempMessage[tempMessage.Length - 1].fb_name = commentStr; //comment
				tempMessage[tempMessage.Length - 1].fb_fname = getType; //getType
				
				PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs = tempMessage;
			}
			
			// Refreshes the message count shown on the button after the array changes.
			mPP_BT_Message_Count.SetTextLabel();
		} catch (System.Exception) {
		}	
	}
	/// <summary>
	/// Opens the grid for viewing with a close button. Granted days only get check marks, and no
	/// callback is stored.
	/// </summary>
	public void ShowPopup_Force (){
		if(PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS == null)
			return;
		
		if(PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs == null)
			return;
		
		isForceShow = true;
		Btn_Close.SetActive(true);
		
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(name);
		
		SetBonusGrids();
		
		Main.transform.localPosition = new Vector3(-900,0,0);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform,StaticSet.PopUpOpenTime,new TweenParms()
							.Prop("localPosition", new Vector3(0,0,0))
							.Ease(EaseType.EaseOutBounce));
	}
	/// <summary>
	/// Moves the panel off-screen to the right at once and runs the cleanup directly, without a
	/// closing tween.
	/// </summary>
	public void ClosePopup(){
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		Main.transform.localPosition = new Vector3(900,0,0);
		CloseTweenComplete();	
	}
	void CloseTweenComplete(){
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(name);
		
		foreach(PP_HISTORY mPP_HISTORY in PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs){
			Transform currentGrid = BonusGrid[Convert.ToInt32(mPP_HISTORY.day)-1];
			
			for(int i = 0 ; i < currentGrid.childCount ; i ++){
				// Destroy only takes effect at the end of the frame, so childCount stays the same
				// while this loop runs.
				Destroy(currentGrid.GetChild(i).gameObject);
			}
		}
		
		if(mPP_CallBackDelegate != null){
			// The callback is cleared before it is called, so a callback that reopens the popup
			// can store a new one.
			PP_CallBackDelegate callback = mPP_CallBackDelegate;
			mPP_CallBackDelegate = null;
			callback();
		}
	}
}
