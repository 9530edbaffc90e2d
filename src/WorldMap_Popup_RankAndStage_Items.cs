/*
 * Lays out the item buttons on the stage popup. SetItems walks the player's ITEMINFO list and
 * shows each known item that unlocks before the current stage. Shown buttons fill four fixed slots
 * left to right in list order, each with either a remaining count or a plus image, and items not
 * yet unlocked are hidden. The BuyItem_ methods close the stage popup and open the buy dialog
 * aimed at the Popup_RankAndStage object. A confirmed purchase then calls that class's BuyItem_
 * method of the same name.
 */
using UnityEngine;

public class WorldMap_Popup_RankAndStage_Items : MonoBehaviour 
{	
	public GameObject BT_Item_1_Ladle;
	public GameObject BT_Item_2_Champagne;
	public GameObject BT_Item_3_ColorPot;
	public GameObject BT_Item_4_Whisk;

	public GameObject Img_Plus_1;
	public GameObject Img_Plus_2;
	public GameObject Img_Plus_3;
	public GameObject Img_Plus_4;
	
	public EasyFontTextMesh Label_ItemCount_1;
	public EasyFontTextMesh Label_ItemCount_2;
	public EasyFontTextMesh Label_ItemCount_3;
	public EasyFontTextMesh Label_ItemCount_4;
	
	public Popup_RankAndStage mPopup_RankAndStage;
	
	public WorldMap_Popup_BuyItem mWorldMap_Popup_BuyItem;
	
	
	void Start()
	{
	}
	
	void Update()
	{	
	}
	
	/// <summary>
	/// Slots 1 to 4 are at x -148, -49.5, 49.5 and 148, all at y -180 and z -2. Any other value
	/// leaves the position unchanged.
	/// </summary>
	private void SetItemPos(GameObject go, int itemPos)
	{
		if(itemPos == 1)
			go.transform.localPosition = new Vector3(-148f , -180f , -2f);
		else if(itemPos == 2)
			go.transform.localPosition = new Vector3(-49.5f , -180f , -2f);
		else if(itemPos == 3)
			go.transform.localPosition = new Vector3(49.5f , -180f , -2f);
		else if(itemPos == 4)
			go.transform.localPosition = new Vector3(148f , -180f , -2f);
	}
	
	/// <summary>
	/// The unlock test is strict, so unlock_level 5 hides the item on stage 5 and shows it from
	/// stage 6. itemPos counts only shown items, so with champagne locked the ladle takes slot 1
	/// and the colour pot slot 2. iid 3 takes no slot in either branch. Buttons whose iid is absent
	/// from the list keep their previous active state.
	/// </summary>
	public void SetItems(int CurrentStageNum)
	{
		int itemPos = 0;
			
		foreach(ITEM mITEM in GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if(int.Parse(mITEM.unlock_level) < CurrentStageNum)
			{
				if(mITEM.iid.Equals("1"))
				{
					itemPos ++;
					BT_Item_1_Ladle.SetActive(true);
					
					SetItemPos(BT_Item_1_Ladle, itemPos);
					
					// A count above zero shows the number. Zero or below shows the plus image
					// instead. int.Parse throws on a non-integer, which ends SetItems with the
					// earlier buttons already updated.
					if(int.Parse(mITEM.left_count) > 0)
					{
						Img_Plus_1.SetActive(false);
						Label_ItemCount_1.gameObject.SetActive(true);
						
						Label_ItemCount_1.Text = mITEM.left_count;
					}else
					{
						Img_Plus_1.SetActive(true);
						Label_ItemCount_1.gameObject.SetActive(false);
					}
				}
				else if(mITEM.iid.Equals("2"))
				{
					itemPos ++;
					BT_Item_2_Champagne.SetActive(true);
					SetItemPos(BT_Item_2_Champagne, itemPos);
					if(int.Parse(mITEM.left_count) > 0)
					{
						Img_Plus_2.SetActive(false);
						Label_ItemCount_2.gameObject.SetActive(true);
						
						Label_ItemCount_2.Text = mITEM.left_count;
					}else
					{
						Img_Plus_2.SetActive(true);
						Label_ItemCount_2.gameObject.SetActive(false);
					}
				}
				else if(mITEM.iid.Equals("3"))
				{
				}
				else if(mITEM.iid.Equals("4"))
				{
					// iid 4 drives the third button set and iid 5 the fourth, so the field numbers
					// lag the iids by one after 2.
					itemPos ++;
					BT_Item_3_ColorPot.SetActive(true);
					SetItemPos(BT_Item_3_ColorPot, itemPos);
					if(int.Parse(mITEM.left_count) > 0)
					{
						Img_Plus_3.SetActive(false);
						Label_ItemCount_3.gameObject.SetActive(true);
						
						Label_ItemCount_3.Text = mITEM.left_count;
					}else
					{
						Img_Plus_3.SetActive(true);
						Label_ItemCount_3.gameObject.SetActive(false);
					}
				}
				else if(mITEM.iid.Equals("5"))
				{
					itemPos ++;
					BT_Item_4_Whisk.SetActive(true);
					SetItemPos(BT_Item_4_Whisk, itemPos);
					if(int.Parse(mITEM.left_count) > 0)
					{
						Img_Plus_4.SetActive(false);
						Label_ItemCount_4.gameObject.SetActive(true);
						
						Label_ItemCount_4.Text = mITEM.left_count;
					}else
					{
						Img_Plus_4.SetActive(true);
						Label_ItemCount_4.gameObject.SetActive(false);
					}
				}
			}else
			{
				if(mITEM.iid.Equals("1"))
				{
					BT_Item_1_Ladle.SetActive(false);
				}
				else if(mITEM.iid.Equals("2"))
				{
					BT_Item_2_Champagne.SetActive(false);
				}
				else if(mITEM.iid.Equals("3"))
				{
				}
				else if(mITEM.iid.Equals("4"))
				{
					BT_Item_3_ColorPot.SetActive(false);
				}
				else if(mITEM.iid.Equals("5"))
				{
					BT_Item_4_Whisk.SetActive(false);
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// The stage popup is closed and its friend slots destroyed before the buy dialog opens, so the
	/// two popups are never visible together.
	/// </summary>
	public void BuyItem_Laddle()
	{
		mPopup_RankAndStage.ReturnWorldMap();
		mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Laddle", WorldMap_Popup_BuyItem.ItemType.Item_1_Ladle);
	}
	
	public void BuyItem_Champagne()
	{
		mPopup_RankAndStage.ReturnWorldMap();
		mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Champagne", WorldMap_Popup_BuyItem.ItemType.Item_2_Champagne);
	}
	
	public void BuyItem_ColorPot()
	{
		mPopup_RankAndStage.ReturnWorldMap();
		// The item types used are Item_4_ColorPot and Item_5_Whisk, which match iids 4 and 5
		// rather than the button field numbers 3 and 4.
		mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_ColorPot", WorldMap_Popup_BuyItem.ItemType.Item_4_ColorPot);
	}
	
	public void BuyItem_Whisk()
	{
		mPopup_RankAndStage.ReturnWorldMap();
		mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Whisk", WorldMap_Popup_BuyItem.ItemType.Item_5_Whisk);
	}
}
