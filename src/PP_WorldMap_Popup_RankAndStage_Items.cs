/*
 * Sets up the item buttons on the rank-and-stage popup and opens the buy-item popup for a chosen
 * item. SetItems walks the player's item list, shows each item unlocked before the given stage,
 * and packs the shown buttons left to right through SetItemPos while hiding the others. Each
 * BuyItem method first returns the rank popup to the world map, then opens the buy popup with its
 * own source names and item type.
 */
using UnityEngine;

public class PP_WorldMap_Popup_RankAndStage_Items : MonoBehaviour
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

	public EasyFontTextMesh Label_Add;

	public Popup_RankAndStage mPopup_RankAndStage;

	public WorldMap_Popup_BuyItem mWorldMap_Popup_BuyItem;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Slots 1 to 4 sit in one row at y -180, with x values of -148, -49.5, 49.5 and 148. Any other
	/// slot number leaves the button where it was.
	/// </summary>
	private void SetItemPos(GameObject go, int itemPos)
	{
		if (itemPos == 1)
		{
			go.transform.localPosition = new Vector3(-148f, -180f, -2f);
		}
		else if (itemPos == 2)
		{
			go.transform.localPosition = new Vector3(-49.5f, -180f, -2f);
		}
		else if (itemPos == 3)
		{
			go.transform.localPosition = new Vector3(49.5f, -180f, -2f);
		}
		else if (itemPos == 4)
		{
			go.transform.localPosition = new Vector3(148f, -180f, -2f);
		}
	}

	public void SetItems(int CurrentStageNum)
	{
		// num counts the buttons shown so far and becomes the next slot, so layout order follows
		// list order, not item id. A fifth or later shown item gets no position.
		int num = 0;
		foreach (PP_ITEM iTEM in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			// An item is unlocked only when its unlock level is strictly below the stage; for
			// example, unlock_level "5" appears from stage 6. int.Parse throws on a non-numeric
			// value.
			if (int.Parse(iTEM.unlock_level) < CurrentStageNum)
			{
				if (iTEM.iid.Equals("1"))
				{
					num++;
					this.BT_Item_1_Ladle.SetActive(true);
					SetItemPos(this.BT_Item_1_Ladle, num);
				}
				else if (iTEM.iid.Equals("2"))
				{
					num++;
					this.BT_Item_2_Champagne.SetActive(true);
					SetItemPos(this.BT_Item_2_Champagne, num);
				}
				else
				{
					// iid 3 has no button and takes no slot. Ids 4 and 5 map to the third and
					// fourth buttons, and buttons for ids missing from the list keep their current
					// state.
					if (iTEM.iid.Equals("3"))
					{
						continue;
					}
					if (iTEM.iid.Equals("4"))
					{
						num++;
						this.BT_Item_3_ColorPot.SetActive(true);
						SetItemPos(this.BT_Item_3_ColorPot, num);
					}
					else if (iTEM.iid.Equals("5"))
					{
						num++;
						this.BT_Item_4_Whisk.SetActive(true);
						SetItemPos(this.BT_Item_4_Whisk, num);
					}
				}
				continue;
			}
			if (iTEM.iid.Equals("1"))
			{
				this.BT_Item_1_Ladle.SetActive(false);
				continue;
			}
			if (iTEM.iid.Equals("2"))
			{
				this.BT_Item_2_Champagne.SetActive(false);
				continue;
			}
			if (iTEM.iid.Equals("3"))
			{
				continue;
			}
			if (iTEM.iid.Equals("4"))
			{
				this.BT_Item_3_ColorPot.SetActive(false);
			}
			else if (iTEM.iid.Equals("5"))
			{
				this.BT_Item_4_Whisk.SetActive(false);
			}
		}
	}

	public void BuyItem_Laddle()
	{
		this.mPopup_RankAndStage.ReturnWorldMap();
		this.mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Laddle", WorldMap_Popup_BuyItem.ItemType.Item_1_Ladle);
	}

	public void BuyItem_Champagne()
	{
		this.mPopup_RankAndStage.ReturnWorldMap();
		this.mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Champagne", WorldMap_Popup_BuyItem.ItemType.Item_2_Champagne);
	}

	public void BuyItem_ColorPot()
	{
		this.mPopup_RankAndStage.ReturnWorldMap();
		this.mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_ColorPot", WorldMap_Popup_BuyItem.ItemType.Item_4_ColorPot);
	}

	public void BuyItem_Whisk()
	{
		this.mPopup_RankAndStage.ReturnWorldMap();
		this.mWorldMap_Popup_BuyItem.ShowBuyItem("Popup_RankAndStage", "BuyItem_Whisk", WorldMap_Popup_BuyItem.ItemType.Item_5_Whisk);
	}
}
