/*
 * Controls the in-game item bar and the +5 moves purchase. Start shows or hides the +5 moves
 * button only in games with limited moves, then lays out the bottom item buttons from
 * GAMEINFOs.ITEMINFO. The Response_* methods take server replies: they copy coin, credit or item
 * info into GamePlayDatas and redraw, or, after a +5 purchase, add five moves and lift the
 * "GameOver" touch block. Per-item counts are kept in public fields, which item buttons such as
 * the whisk read before use.
 */
using UnityEngine;

public class GamePlay_ItemManager : MonoBehaviour
{
	public enum DefPlusMoveType : int
	{
		Non,
		NotUse,
		Used
	} ;
	
	public UI_Ruby mUI_Ruby ;
	
	public GameObject BT_5Moves ;
	
	public PP_GameMoveManager mGameMoveManager ;
	public WorldMap_Popup_BuyItem mWorldMap_Popup_BuyItem ;
	
	/// <summary>
	/// Non when item 3 is locked for this stage, NotUse when it is unlocked and its button is
	/// shown; this class never sets Used.
	/// </summary>
	[HideInInspector]
	public DefPlusMoveType PlusMoveType ;
	
	public GamePlay_PopUp_GameFailed PopUp_GameFailed_02 ;
	
	public GameObject Item_Ladle ;
	public GameObject Item_Ladle_Plus ;
	public EasyFontTextMesh Item_Ladle_Count ;
	
	public GameObject Item_Champagne ;
	public GameObject Item_Champagne_Plus ;
	public EasyFontTextMesh Item_Champagne_Count ;
	
	public GameObject Item_ColorPot ;
	public GameObject Item_ColorPot_Plus ;
	public EasyFontTextMesh Item_ColorPot_Count ;
	
	public GameObject Item_Whisk ;
	public GameObject Item_Whisk_Plus ;
	public EasyFontTextMesh Item_Whisk_Count ;
		
	// Bottom Item Count
	public int ItemCount_Ladle ;
	public int ItemCount_Champagne ;
	public int ItemCount_ColorPot ;
	public int ItemCount_Whisk ;
			
	// Use this for initialization
	public void Start ()
	{
		if (!mGameMoveManager.isUnlimited)
		{
			SetPlus5MoveItemType () ;
		}
		
		SetBottomItemUI () ;
	}
	
	// +5 Move Item Setting ; Server Item Info ; Id = 3
	private void SetPlus5MoveItemType ()
	{
		// Only the first entry with iid "3" counts; if there is none, PlusMoveType and the button
		// keep their current state.
		ITEM[] serverItemInfo = GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs ;
		
		foreach (ITEM iteminfo in serverItemInfo)
		{
			if (iteminfo.iid.Equals ("3"))
			{
				// Uses <=, whereas SetBottomItemUI uses <. With an unlock_level of 5, the +5
				// button appears from stage 5, but a bottom item with the same level appears only
				// from stage 6.
				if (int.Parse (iteminfo.unlock_level) <= GamePlayDatas.GameStageNum)
				{
					PlusMoveType = DefPlusMoveType.NotUse ;
					BT_5Moves.SetActive (true) ;
				}
				else
				{
					PlusMoveType = DefPlusMoveType.Non ;
					BT_5Moves.SetActive (false) ;
				}
				
				break ;
			}
		}
	}
	
	// +5 Move Pay
	public void BuyPlus5MoveItemForFaild ()
	{
		// Closes the failed popup before the buy popup opens over the board.
		PopUp_GameFailed_02.ClosePopUp () ;
		// Passes this object's name and the name of BuyItem_AddMove5 along with the item type.
		mWorldMap_Popup_BuyItem.ShowBuyItemForFaild (gameObject.name, "BuyItem_AddMove5",
		                                         WorldMap_Popup_BuyItem.ItemType.Item_3_AddMove) ;
	}
	
	public void BuyItem_AddMove5 ()
	{
		// Credit exchange for item id "3".
		Protocol_Exchange_Credit.Request ("item", "3", "GamePlay_ItemManager") ;
	}
	
	public void BuyPlus5MoveItem ()
	{
		mWorldMap_Popup_BuyItem.ShowBuyItem (gameObject.name, "BuyItem_AddMove5",
		                                     WorldMap_Popup_BuyItem.ItemType.Item_3_AddMove) ;
	}
	
	// server return
	public void Response_Protocol_Exchange_Credit (OBTAREX_Exchange_Credit xmlOBTAREX_Exchange_Credit)
	{
		GamePlayDatas.GAMEINFOs.coin = xmlOBTAREX_Exchange_Credit.coin ;
		GamePlayDatas.GAMEINFOs.credit = xmlOBTAREX_Exchange_Credit.credit ;
		
		mUI_Ruby.ResetCount () ;
		// Updates the balances first, then grants the moves and removes the "GameOver" touch block
		// so play can go on.
		mGameMoveManager.Add5Moves () ;
		BlockTouchManager.RemoveTouch ("GameOver") ;
	}
	
	public void Response_Protocol_Exchange_Credit_BottomItem (OBTAREX_Exchange_Credit xmlOBTAREX_Exchange_Credit)
	{
		GamePlayDatas.GAMEINFOs.coin = xmlOBTAREX_Exchange_Credit.coin ;
		GamePlayDatas.GAMEINFOs.credit = xmlOBTAREX_Exchange_Credit.credit ;
		
		mUI_Ruby.ResetCount () ;
		
		// Replaces the whole item list with the server's copy before redrawing, so the counts
		// match the server.
		GamePlayDatas.GAMEINFOs.ITEMINFO = xmlOBTAREX_Exchange_Credit.ITEMINFO ;
		SetBottomItemUI () ;
	}
	
	public void Response_Protocol_Use_Item (OBTAREX_Use_Item xmlOBTAREX_Use_Item)
	{
		GamePlayDatas.GAMEINFOs.ITEMINFO = xmlOBTAREX_Use_Item.ITEMINFO;
		
		SetBottomItemUI () ;
	}
	
	public void SetBottomItemUI ()
	{
		// itemPos counts unlocked bottom items in server list order, so slots fill left to right
		// without gaps, and item 3 takes no slot. Example: if only the ladle and whisk are
		// unlocked, the ladle gets slot 1 and the whisk slot 2.
		int itemPos = 0 ;	// 아이템의 배경은 현재 3칸 또는 4칸으로 제작된 상태 (어떤 이유에서 left count가 0일때는 별도의 배경을 둠)
				
		foreach (ITEM iteminfo in GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if (int.Parse (iteminfo.unlock_level) < GamePlayDatas.GameStageNum)
			{
				if (iteminfo.iid.Equals ("1"))		// BT_Item_Ladle
				{
					itemPos ++ ;
					
					Item_Ladle.SetActive (true) ;
					SetItemPos (Item_Ladle, itemPos) ;
					
					// The label shows the raw left_count string, while the field keeps its parsed
					// value; a count of zero or less shows the plus button instead.
					if (int.Parse (iteminfo.left_count) > 0)		// Data is left
					{
						Item_Ladle_Plus.SetActive (false) ;
						Item_Ladle_Count.gameObject.SetActive (true) ;
						Item_Ladle_Count.Text = iteminfo.left_count ;
						ItemCount_Ladle = int.Parse (iteminfo.left_count) ;
					}
					else	// Data is not left
					{
						Item_Ladle_Plus.SetActive (true) ;
						Item_Ladle_Count.gameObject.SetActive (false) ;
						ItemCount_Ladle = 0 ;
					}
				}
				else if (iteminfo.iid.Equals ("2"))	// BT_Item_Champagne
				{
					itemPos ++ ;
					
					Item_Champagne.SetActive (true) ;
					SetItemPos (Item_Champagne, itemPos) ;
					
					if (int.Parse (iteminfo.left_count) > 0)		// Data is left
					{
						Item_Champagne_Plus.SetActive (false) ;
						Item_Champagne_Count.gameObject.SetActive (true) ;
						Item_Champagne_Count.Text = iteminfo.left_count ;
						ItemCount_Champagne = int.Parse (iteminfo.left_count) ;
					}
					else	// Data is not left
					{
						Item_Champagne_Plus.SetActive (true) ;
						Item_Champagne_Count.gameObject.SetActive (false) ;
						ItemCount_Champagne = 0 ;
					}	
				}
				else if (iteminfo.iid.Equals ("3"))	// BT_Item_+5Moves (무료이기 때문에 뺐다)
				{
				}
				else if (iteminfo.iid.Equals ("4"))	// BT_Item_ColorPot
				{
					itemPos ++ ;
					
					Item_ColorPot.SetActive (true) ;
					SetItemPos (Item_ColorPot, itemPos) ;
					
					if (int.Parse (iteminfo.left_count) > 0)		// Data is left
					{
						Item_ColorPot_Plus.SetActive (false) ;
						Item_ColorPot_Count.gameObject.SetActive (true) ;
						Item_ColorPot_Count.Text = iteminfo.left_count ;
						ItemCount_ColorPot = int.Parse (iteminfo.left_count) ;
					}
					else	// Data is not left
					{
						Item_ColorPot_Plus.SetActive (true) ;
						Item_ColorPot_Count.gameObject.SetActive (false) ;
						ItemCount_ColorPot = 0 ;	
					}
				}
				else if (iteminfo.iid.Equals ("5"))	// BT_Item_Whisk
				{
					itemPos ++ ;
					
					Item_Whisk.SetActive (true) ;
					SetItemPos (Item_Whisk, itemPos) ;
					
					if (int.Parse (iteminfo.left_count) > 0)		// Data is left
					{
						Item_Whisk_Plus.SetActive (false) ;
						Item_Whisk_Count.gameObject.SetActive (true) ;
						Item_Whisk_Count.Text = iteminfo.left_count ;
						ItemCount_Whisk = int.Parse (iteminfo.left_count) ;
					}
					else	// Data is not left
					{
						Item_Whisk_Plus.SetActive (true) ;
						Item_Whisk_Count.gameObject.SetActive (false) ;
						ItemCount_Whisk = 0 ;	
					}
				}
			}
			else	// 해금 레벨에 미치지 못하는 경우
			{	
				// Locked items are only hidden; their ItemCount_ fields keep whatever value they
				// had before.
				if (iteminfo.iid.Equals ("1"))		// BT_Item_Ladle
				{
					Item_Ladle.SetActive (false) ;
				}
				else if (iteminfo.iid.Equals ("2"))	// BT_Item_Champagne
				{
					Item_Champagne.SetActive (false) ;
				}
				else if (iteminfo.iid.Equals ("3"))	// BT_Item_+5Moves
				{
					// 이 아이템은 별도로 있음.
				}
				else if (iteminfo.iid.Equals ("4"))	// BT_Item_ColorPot
				{
					Item_ColorPot.SetActive (false) ;
				}
				else if (iteminfo.iid.Equals ("5"))	// BT_Item_Whisk
				{
					Item_Whisk.SetActive (false) ;
				}
			}
		}
	}
	
	/// <summary>
	/// Slots 1-4 sit at fixed x positions about 119.5 apart at y 72; any other itemPos leaves the
	/// object where it is.
	/// </summary>
	void SetItemPos (GameObject go, int itemPos)
	{
		if (itemPos == 1)
		{
			go.transform.localPosition = new Vector3 (-252.5154f, 72.0f, 0.0f) ;
		}
		else if (itemPos == 2)
		{
			go.transform.localPosition = new Vector3 (-133.0106f, 72.0f, 0.0f) ;
		}
		else if (itemPos == 3)
		{
			go.transform.localPosition = new Vector3 (-13.50589f, 72.0f, 0.0f) ;
		}
		else if (itemPos == 4)
		{	
			go.transform.localPosition = new Vector3 (105.0112f, 72.0f, 0.0f) ;
		}
	}
}
