/*
 * Drives the magic wand booster. Click_Item arms the wand, cancels it, or opens the buy popup when
 * none are left. TouchPudding picks a target tile and sends a use request.
 * PP_Protocol_Use_Item_Response then spends the item and clears every tile that shares the
 * target's colour. While the wand is armed, isActive is set and the mask and dark screens are
 * shown. AllowItemTouch acts as a lock from a valid touch until the wand animation ends, and both
 * Click_Item and TouchPudding refuse to run while it is set. The requests pass gameObject.name and
 * the callback names as strings, so renaming TicketResponseComplete or
 * PP_Protocol_Use_Item_Response needs matching changes in those strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PP_BT_Itm_wand : MonoBehaviour {

	public PP_Pudding_Mover mPP_Pudding_Mover;
	public PP_BT_Itm_wand mPP_BT_Itm_wand;
	public PP_BT_Itm_swap mPP_BT_Itm_swap;
	public PP_BT_Itm_hammer mPP_BT_Itm_hammer;
	public PP_GameClearManager mPP_GameClearManager;
	
	public GameObject CountBg;
	public EasyFontTextMesh Label_ItemCount02;
	public GameObject Disable02;
	public GameObject ItemUse02;
	public GameObject PlusBg;
	public GameObject BT_Itm_wand;
	
	public Popup_BuyBooster mPopup_BuyBooster;
	public GameObject Wand_Blackscreens;
	public GameObject Mask;
	
	/// <summary>
	/// True while the wand is armed and waiting for a target; Click_Item reads it to choose between
	/// arming and cancelling.
	/// </summary>
	public bool isActive = false;
	
	public PP_Pudding_Destroyer mPP_Pudding_Destroyer;
	public GameObject Item_Wand;
	public BoxCollider ItemCollider;
	public GameObject Item_ani_x;
	public Slide_NoMoreMoves mSlide_NoMoreMoves;
	public Slide_BombExplode mSlide_BombExplode;
	public GameObject mLock;
	public bool isOneTouch;
	public PP_MagicPuddingManager mPP_MagicPuddingManager;
	public PP_PuddingDragManager mPP_PuddingDragManager;
	
	/// <summary>
	/// A true value blocks both Click_Item and TouchPudding. TouchPudding sets it when a use
	/// request starts; the wand coroutine, the X coroutine and NetworkFail clear it.
	/// </summary>
	public bool AllowItemTouch = false;
	private bool isEnable = false;
	
    /// <summary>
    /// Grid cell chosen in TouchPudding. Both animations and DestroyPudding read it later,
    /// DestroyPudding to find the target colour.
    /// </summary>
    private int targetPosX;
	private int targetPosY;
	
	/// <summary>
	/// Set by the ForNoMoreMoves wrapper so that cancelling the wand reopens that slide's popup;
	/// DestroyPudding clears it after a real use.
	/// </summary>
	bool isNoMoreMoves = false;
	bool isBombExplode = false;
	
#region ManagedFunc
	public void Managed_Start()
	{
		// If the mask is showing, Click_Item is called. With isActive set and no guard tripped, it
		// takes the cancel branch and hides the mask.
		if(Mask.activeSelf)
			Click_Item();
		CheckItemView();
	}
#endregion
	
	/// <summary>
	/// Undoes the locks TouchPudding set (the touch flag and the mover's AllowUseItem), since
	/// Click_Item's guards would otherwise return early. With the wand still armed, Click_Item then
	/// cancels it.
	/// </summary>
	public void NetworkFail()
	{
		AllowItemTouch = false;
		mPP_Pudding_Mover.AllowUseItem = true;
		Click_Item();
	}
	
	void PlayAnim_X()
	{
		// Stopping first restarts the X animation rather than letting two copies of the coroutine
		// overlap on quick taps.
		StopCoroutine("PlayAnim_X_Coroutine");
		StartCoroutine("PlayAnim_X_Coroutine");
	}

	IEnumerator PlayAnim_X_Coroutine()
	{
		AllowItemTouch = false;
		// Hiding the marker, resetting it to Idle and waiting a frame lets ani_x play from its
		// start at the new position.
		Item_ani_x.SetActive(false);
		Item_ani_x.GetComponent<Animator>().Play("Idle");
		yield return null;
		
		PP_SoundManager.PlaySound_ItemNotUse();
		
		Vector3 tempPos = PP_Utils.GetPos(targetPosX, targetPosY);
		tempPos.z = -5;
		Item_ani_x.transform.localPosition = tempPos;
		Item_ani_x.SetActive(true);
		
		Item_ani_x.GetComponent<Animator>().Play("ani_x");
		yield return new WaitForSeconds(0.3f);
	
		Item_ani_x.SetActive(false);
		Item_ani_x.GetComponent<Animator>().Play("Idle");
	}
	
	public void CheckItemView()
	{
     	PP_ITEM[] ItemList = PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs;
     
     	foreach(PP_ITEM mPP_ITEM in ItemList)
     	{
     		if(mPP_ITEM.iid.Equals("6"))
     		{
     			// Only the entry whose iid equals "6" is used. It counts as unlocked when
     			// unlock_level is at or below game_level, so "10" against "12" unlocks it.
     			// Convert.ToInt32 throws on non-numeric strings.
     			if(Convert.ToInt32(mPP_ITEM.unlock_level) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
     			{
     				BT_Itm_wand.SetActive(true);
			  		isEnable = true;
			  		
			  		ItemCollider.enabled = true;
			  		mLock.SetActive(false);
			  		
			  		// A positive count shows the number. A count of zero or less shows the plus
			  		// badge instead, and Click_Item then leads to the buy popup.
			  		if(Convert.ToInt32(mPP_ITEM.leftCount) > 0)
			  		{
			  			CountBg.SetActive(true);
			  			Label_ItemCount02.Text = mPP_ITEM.leftCount;
			  			PlusBg.SetActive(false);
			  		}
			  		else
			  		{
			  			CountBg.SetActive(false);
			  			PlusBg.SetActive(true);
			  		}
     			}
		  		else
		  		{
		  			// Locked: the button stays visible with its lock, but the collider is off so
		  			// it cannot be tapped.
		  			ItemCollider.enabled = false;
		  			BT_Itm_wand.SetActive(true);
		  			mLock.SetActive(true);
		  			
		  			CountBg.SetActive(false);
		  			PlusBg.SetActive(false);
		  			
		  			isEnable = false;
		  		}
     		}
     	}
     	
     	// Both slides refresh their own item views on every call, even when no entry matched.
     	mSlide_NoMoreMoves.SetItemView();
     	mSlide_BombExplode.SetItemView();
	}
	
	/// <summary>
	/// The flag, kept only when the wand is armed, makes the bomb popup reappear when the wand is
	/// cancelled, and skips the IsItemUseForActiveItem lock when a piece is destroyed.
	/// </summary>
	public bool Click_Item_ForBombExplode()
	{
		isBombExplode = true;
		return isBombExplode = Click_Item();
	}
	
	public bool Click_Item_ForNoMoreMoves()
	{
		isNoMoreMoves = true;
		return isNoMoreMoves = Click_Item();
	}
	
	
	public bool Click_Item()
	{
		bool isUse = false;
		
		// Returns false, without the click sound, in any of these cases: another booster is armed,
		// the mover forbids items, a drag is in progress, a wand use is pending, or an active item
		// use is still being resolved.
		if( mPP_BT_Itm_hammer.isActive ||
			mPP_BT_Itm_swap.isActive ||
			!mPP_Pudding_Mover.AllowUseItem ||
			mPP_PuddingDragManager.dragPuddingList.Count > 0 ||
			AllowItemTouch ||
			mPP_Pudding_Mover.IsItemUseForActiveItem )
			return isUse;
		
		// Also refused, silently, while the clear manager's parade is running.
		if(mPP_GameClearManager.IsParadePudding)
			return isUse;
			
		PP_SoundManager.PlaySound_ButtonClick();
		
		AllowItemTouch = false;
		
		// Not armed: arms the wand if at least one is left, otherwise opens the buy popup. Only
		// arming makes the result true, and that result is what the wrappers keep as their flag.
		if(isActive == false)
		{
		 	PP_ITEM[] ItemList = PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs;
	     
	     	foreach(PP_ITEM mPP_ITEM in ItemList)
	     	{
	     		if(mPP_ITEM.iid.Equals("6"))
	     		{
			  		if(Convert.ToInt32(mPP_ITEM.leftCount) > 0 )
			  		{
			  			isUse = true;
			 			UseItem();
			  		}
		  			else
		  			{
		  				BuyItem();
		  			}
	     		}
	     	}
		}
		else
		{
			// Armed: a second click cancels. It hides the overlays, gives item use back to the
			// mover and reopens any popup that led here.
			isActive = false;
			
			Mask.SetActive(false);
			Wand_Blackscreens.SetActive(false);
			ItemUse02.SetActive(false);
			
			mPP_Pudding_Mover.AllowUseItem = true;
			
			
			if(isNoMoreMoves)
			{
				isNoMoreMoves = false;
				mSlide_NoMoreMoves.ShowPopup();
			}
			
			if(isBombExplode)
			{
				isBombExplode = false;
				mSlide_BombExplode.ShowPopup();
			}
			
		}
		
		// The tutorial step advances on any click that gets past the guards, whether it armed,
		// cancelled or opened the buy popup.
		if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial015_1)
			GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
		
		return isUse;
	}
	
	public void TouchPudding(int posX, int posY)
	{
		if(AllowItemTouch)
			return;
		
		// Only these five types can be targeted. Any other tile plays the X marker at that spot
		// and leaves the wand armed.
		if( PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL || 
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON || 
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB )
		{
			// Touches and the mover's item use stay locked until the server answers.
			AllowItemTouch = true;
			targetPosX = posX;
			targetPosY = posY;
			
			mPP_Pudding_Mover.AllowUseItem = false;
			
			// A Facebook session first fetches a ticket, which TicketResponseComplete forwards in
			// the use request. A guest sends the use request directly with a fixed ticket string.
			if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
			{
				PP_Protocol_Ticket.Request(gameObject.name, "TicketResponseComplete");
			}
			else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
			{
				PP_Protocol_Use_Item.Request("6", "ticket", gameObject.name, "PP_Protocol_Use_Item_Response");
			}
			
			if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial015_2)
				GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
		}
		else
		{
			targetPosX = posX;
			targetPosY = posY;
			PlayAnim_X();
		}
	}
	public void TicketResponseComplete(ELLAFEN_Ticket xmlELLAFEN_Ticket)
	{
		PP_Protocol_Use_Item.Request("6", xmlELLAFEN_Ticket.ticket, gameObject.name, "PP_Protocol_Use_Item_Response");
	}
	
	void BuyItem()
	{
		mPopup_BuyBooster.ShowPopup_MagicWand();
	}
	
	public void PP_Protocol_Use_Item_Response(ELLAFEN_UseItem xmlELLAFEN_UseItem)
	{
		// A null reply, or one without ITEMINFO, keeps the old item list. The wand is still
		// disarmed and the tiles are still destroyed.
		if( xmlELLAFEN_UseItem != null && xmlELLAFEN_UseItem.ITEMINFO != null )
		{
			PP_GamePlayDatas.GAMEINFOs.ITEMINFO =  xmlELLAFEN_UseItem.ITEMINFO;
		}
		
		CheckItemView();
		
		isActive = false;
		
		Mask.SetActive(false);
		Wand_Blackscreens.SetActive(false);
		ItemUse02.SetActive(false);
		
		DestroyPudding();
		
		mPP_Pudding_Mover.AllowUseItem = true;
		
		// Each use adds one in-game item and one move to the end-of-game log.
		PP_GamePlayDatas.mGameEndLogData.ingameitem2++;
		PP_GamePlayDatas.mGameEndLogData.total_move_s = PP_GamePlayDatas.mGameEndLogData.total_move_s+1;
	}

	void DestroyPudding()
	{
		PP_SoundManager.PlaySound_UseMaggicWand();
		// The coroutine plays the wand over the target and clears AllowItemTouch after one second.
		// Touches stay blocked for the animation even though the tiles are handled at once below.
		StartCoroutine("DestroyPudding_Coroutine");
		
		mPP_MagicPuddingManager.SetStartPoint();
		
		List<PP_Data_Pudding> mTargetPuddingInfo = new List<PP_Data_Pudding>();
		// Collects every tile with the target's colour except SPIDER-type tiles and marks each for
		// normal destruction. For example, a RED target collects every RED tile, the target
		// included. The magic manager is called after each addition with the list so far.
		for(int x=0; x<PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
		{
			for(int y=0; y<PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
			{
				if(PP_GamePlayDatas.PuddingTile[x,y].PuddingColor == PP_GamePlayDatas.PuddingTile[targetPosX,targetPosY].PuddingColor &&
					PP_GamePlayDatas.PuddingTile[x,y].PuddingType != PP_DefType.PUDDING_TYPE.SPIDER)
				
				{
					mTargetPuddingInfo.Add(PP_GamePlayDatas.PuddingTile[x,y]);
					PP_GamePlayDatas.PuddingTile[x,y].DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;
					mPP_MagicPuddingManager.CheckMagicPudding(mTargetPuddingInfo);
				}
			}
		}
		
		// Clearing the flags here means a later cancel will not reopen either popup.
		isNoMoreMoves = false;
		if(isBombExplode)
		{
			isBombExplode = false;
		}
		else
		{
			mPP_Pudding_Mover.IsItemUseForActiveItem = true;
		}
		
		// The destroyer receives the whole collected list in one call.
		mPP_Pudding_Destroyer.Destroy_Pudding_ForWand( mTargetPuddingInfo );
		
		mPP_PuddingDragManager.StartHintIfNoAction();
	}
	
	IEnumerator DestroyPudding_Coroutine()
	{
		Vector3 vec;
		vec = PP_Utils.GetPos(targetPosX,targetPosY);
	     // The wand sprite is offset from the tile position by (−264, −304) and keeps the tile's
	     // z.
	     Item_Wand.transform.localPosition = new Vector3(vec.x-264, vec.y-304, vec.z);

		Item_Wand.SetActive(true);
		Item_Wand.GetComponent<Animator>().enabled = true;
		Item_Wand.GetComponent<Animator>().Play("Item_magicStick");
		yield return new WaitForSeconds(1);
		Item_Wand.GetComponent<Animator>().Play("Idle");
		Item_Wand.GetComponent<Animator>().enabled = false;
		Item_Wand.SetActive(false);
		
		AllowItemTouch = false;
	}
	
	/// <summary>
	/// Only arms the wand; nothing is spent until the server answers a touch.
	/// </summary>
	void UseItem()
	{
		isActive = true;
		Mask.SetActive(true);
		Wand_Blackscreens.SetActive(true);
		ItemUse02.SetActive(true);
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click( DorteRiaAnalytics.EventScene_GamePlay, null, DorteRiaAnalytics.EventButton_UseWand );
	}
	
	public void ResetIdentity()
	{
	}
	
	public void BroadcastMessage_ChangeOrientation()
	{
		// Portrait puts the button at its parent's origin and both landscape orientations at (84,
		// 85, 0). Any other orientation leaves it where it is.
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
		    gameObject.transform.localPosition = new Vector3(0, 0, 0);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
		    gameObject.transform.localPosition = new Vector3(84, 85, 0);
		}
	}
}
