/*
 * Confirmation dialog for a purchase. ShowBuyItem stores a target GameObject name and method name,
 * shows the background, and writes the item and price labels for the chosen ItemType. ClickBuy
 * closes the dialog and then sends that method name to the named object, while ClickClose only
 * closes. In the GamePlay scene the dialog adds a touch block under its own name when shown and
 * removes it when closed. When opened through ShowBuyItemForFaild, closing without buying reopens
 * PopUp_GameFailed_02.
 */
using UnityEngine;

public class WorldMap_Popup_BuyItem : MonoBehaviour
{
	/// <summary>
	/// These values are only compared in ShowBuyItem to pick label texts. They are not sent with
	/// the purchase, which is decided by the stored method name.
	/// </summary>
	public enum ItemType
	{
		Coin_1,
		Coin_2,
		Coin_3,
		
		Gem_1,
		Gem_2,
		Gem_3,
		Gem_4,
		Gem_5,
		Gem_6,
		
		Life_1,
		Life_2,
		Life_3,
		Life_4,
		Life_5,
		
		Item_1_Ladle,
		Item_2_Champagne,
		Item_3_AddMove,
		Item_4_ColorPot,
		Item_5_Whisk
	}
	
	public EasyFontTextMesh Label_Item;
	public EasyFontTextMesh Label_Cost;
	
	public GameObject Img_Background;
	
	public EasyFontTextMesh SomethingText;
	
	
	/// <summary>
	/// Hold the target from the most recent ShowBuyItem call, and ClickBuy uses whatever was stored
	/// last.
	/// </summary>
	string sendGOName;
	string sendMethodName;
	
	/// <summary>
	/// Set only by ShowBuyItemForFaild and cleared by any close or buy. It decides whether
	/// ClickClose reopens the failed popup.
	/// </summary>
	bool isFromFaild;
	
	public GamePlay_PopUp_GameFailed PopUp_GameFailed_02;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// The scene check mirrors the one in ShowBuyItem, so each AddTouch made there is paired with a
	/// RemoveTouch here.
	/// </summary>
	public void ClickClose()
	{
		if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			BlockTouchManager.RemoveTouch("WorldMap_Popup_BuyItem");
		}
		
		Img_Background.SetActive(false);
		
		if(isFromFaild)
		{
			// Cleared before ShowPopUp so that a later plain close does not reopen the failed
			// popup a second time.
			isFromFaild = false;
			PopUp_GameFailed_02.ShowPopUp();
		}
			
	}
	
	/// <summary>
	/// Clears isFromFaild before closing, so a purchase never reopens the failed popup. For
	/// example, the ladle button stores "Popup_RankAndStage" and "BuyItem_Laddle", and that method
	/// requests item id 1. SendMessage logs an error by default if the found object has no such
	/// method.
	/// </summary>
	public void ClickBuy()
	{
		isFromFaild = false;
		ClickClose();
		
		GameObject.Find(sendGOName).SendMessage(sendMethodName);
	}
	
	public void ShowBuyItemForFaild(string _gameObjectName, string _methodName, ItemType _itemType)
	{
		isFromFaild = true;
		ShowBuyItem(_gameObjectName, _methodName, _itemType);
		
	}
	
	/// <summary>
	/// Every one of the 19 ItemType values has its own branch, so each call overwrites both labels
	/// with the texts fixed for that type.
	/// </summary>
	public void ShowBuyItem(string _gameObjectName, string _methodName, ItemType _itemType)
	{
		if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			BlockTouchManager.AddTouch("WorldMap_Popup_BuyItem");
		}
		
		sendGOName = _gameObjectName;
		sendMethodName = _methodName;
		
		Img_Background.SetActive(true);
		
		if(_itemType == ItemType.Coin_1)
		{
			Label_Item.Text = "Coin 3000";
			Label_Cost.Text = "Gem 9";
		}else if(_itemType == ItemType.Coin_2)
		{
			Label_Item.Text = "Coin 15000";
			Label_Cost.Text = "Gem 29";
		}else if(_itemType == ItemType.Coin_3)
		{
			Label_Item.Text = "Coin 30000";
			Label_Cost.Text = "Gem 49";
		}else if(_itemType == ItemType.Gem_1)
		{
			Label_Item.Text = "Gem 20";
			Label_Cost.Text = "1.9 USD";
		}else if(_itemType == ItemType.Gem_2)
		{
			Label_Item.Text = "Gem 52";
			Label_Cost.Text = "4.9 USD";
		}else if(_itemType == ItemType.Gem_3)
		{
			Label_Item.Text = "Gem 110";
			Label_Cost.Text = "9.9 USD";
		}else if(_itemType == ItemType.Gem_4)
		{
			Label_Item.Text = "Gem 235";
			Label_Cost.Text = "19.9 USD";
		}else if(_itemType == ItemType.Gem_5)
		{
			Label_Item.Text = "Gem 625";
			Label_Cost.Text = "49.9 USD";
		}else if(_itemType == ItemType.Gem_6)
		{
			Label_Item.Text = "Gem 1450";
			Label_Cost.Text = "99.9 USD";
		}else if(_itemType == ItemType.Life_1)
		{
			Label_Item.Text = "Life 1";
			Label_Cost.Text = "Gem 2";
		}else if(_itemType == ItemType.Life_2)
		{
			Label_Item.Text = "Life 3";
			Label_Cost.Text = "Gem 5";
		}else if(_itemType == ItemType.Life_3)
		{
			Label_Item.Text = "Full Life";
			Label_Cost.Text = "Gem 8";
		}else if(_itemType == ItemType.Life_4)
		{
			Label_Item.Text = "Max Life +3";
			Label_Cost.Text = "Gem 59";
		}else if(_itemType == ItemType.Life_5)
		{
			Label_Item.Text = "1 Day Unlimited Lives";
			Label_Cost.Text = "Gem 99";
		}else if(_itemType == ItemType.Item_1_Ladle)
		{
			Label_Item.Text = "Ladle x3";
			Label_Cost.Text = "Coin 3000";
		}else if(_itemType == ItemType.Item_2_Champagne)
		{
			Label_Item.Text = "Champagne x3";
			Label_Cost.Text = "Gem 19";
		}else if(_itemType == ItemType.Item_3_AddMove)
		{
			Label_Item.Text = "+5 Moves";
			Label_Cost.Text = "Gem 9";
		}else if(_itemType == ItemType.Item_4_ColorPot)
		{
			Label_Item.Text = "ColorPot x3";
			Label_Cost.Text = "Gem 29";
		}else if(_itemType == ItemType.Item_5_Whisk)
		{
			Label_Item.Text = "Whisk x1";
			Label_Cost.Text = "Gem 19";
		}
		
		SomethingText.RefreshMeshEditor();
	}
}
