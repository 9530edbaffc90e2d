/*
 * Init subscribes to the biller's events, starts it and snapshots its item list, so it must run
 * before PurchaseItem indexes into that list. A purchase shows the loading overlay and waits for a
 * callback: failure or deferral hides the overlay. Success copies receipt data onto whichever shop
 * popups are assigned and calls their buy method for the item. GetInstance finds the scene object
 * once by name and caches it in a static field.
 */
using UnityEngine;
using Unibill;

/// <summary>
/// Hooks Unibill purchase events and routes completed purchases to the jewel shop popup, the
/// Halloween jewel shop or the summer bundle popup.
/// </summary>
public class UnibillInappManager : MonoBehaviour
{
	public PopUp_Ruby mPopUp_Ruby;
	public Popup_Halloween_jewelShop mPopup_Halloween_jewelShop;
	public PopupSepcialSummerSale PopupSepcialSummerSaleScript;
	
	/// <summary>
	/// Stays null until the first GetInstance call fills it.
	/// </summary>
	static UnibillInappManager mUnibillInappManager = null;
	
	PurchasableItem[] items;
	
	/// <summary>
	/// Compared with Equals, which is case-sensitive, so these must match store item ids exactly,
	/// including the capital J in ItemID_1450.
	/// </summary>
	readonly string ItemID_50 = "jewel50", 
				ItemID_110 = "jewel110", 
				ItemID_235 = "jewel235", 
				ItemID_1450 = "Jewel1450",
				ItemID_summerEventPack = "summer_event_pack";
	
	void Start()
	{
		Init();
	}

	public static UnibillInappManager GetInstance()
	{
		if(mUnibillInappManager == null)
		{
			mUnibillInappManager = GameObject.Find("UnibillInappManager").GetComponent<UnibillInappManager>();
		}
		return mUnibillInappManager;
	}

	public void Init()
	{
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		
		Unibiller.Initialise();
		
		// Read once here; PurchaseItem indexes this array, so an index outside it throws.
		items = Unibiller.AllPurchasableItems;
	}
	
	public void PurchaseItem(int index)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		Unibiller.initiatePurchase(items[index], string.Empty);
	}
	
	/// <summary>
	/// Receipt wrapper deserialized on non-Amazon paths: json holds the purchase data and signature
	/// holds its signature.
	/// </summary>
	public class AInAppData
	{
	    public string json;
	    public string signature;
	}

	void onBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
	}
	
	void onTransactionsRestored (bool success)
	{
	}
	
	void onPurchased(PurchaseEvent e)
	{
		Uniject.Impl.UnityLogger _logger = new Uniject.Impl.UnityLogger();
		_logger.Log(string.Format("Purchase OK: {0}, Receipt: {1}\n", e.PurchasedItem.Id, e.Receipt));
		
		// Android receipts are stored in popup fields: Amazon copies the raw receipt into all
		// three, while Google Market splits it into signature and purchase data.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(mPopUp_Ruby != null)
			{
				if(StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
				{
					mPopUp_Ruby.signature = e.Receipt;
					mPopUp_Ruby.purchaseData = e.Receipt;
					mPopUp_Ruby.receipt = e.Receipt;
				}
				else if(StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google_Market)
				{
					AInAppData status  = JsonFx.Json.JsonReader.Deserialize<AInAppData>(e.Receipt);
					mPopUp_Ruby.signature = status.signature;
					mPopUp_Ruby.purchaseData = status.json;
				}
			}
		}
		else
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			if(mPopUp_Ruby != null)
			{
				_logger.Log("1");
				_logger.Log(e.PurchasedItem.Id);
				_logger.Log(ItemID_50);
			}
		}
		
		// Jewel ids map one to one onto BuyItem_1 to BuyItem_4; ids not listed fall through
		// without a call.
		if(mPopUp_Ruby != null)
		{
			if(e.PurchasedItem.Id.Equals(ItemID_50))
			{
				_logger.Log("2");
				_logger.Log(string.Format("2: {0}", e.PurchasedItem.Id));
				_logger.Log(string.Format("2: {0}", e.Receipt));
				
				mPopUp_Ruby.BuyItem_1(e);
			}
			else
			if(e.PurchasedItem.Id.Equals(ItemID_110))
			{
				mPopUp_Ruby.BuyItem_2(e);
			}
			else
			if(e.PurchasedItem.Id.Equals(ItemID_235))
			{
				mPopUp_Ruby.BuyItem_3(e);
			}
			else
			if(e.PurchasedItem.Id.Equals(ItemID_1450))
			{
				mPopUp_Ruby.BuyItem_4(e);
			}
		}
		
		// The Halloween shop's packs are store items 4-7: its BuyItem_1..4 reads the receipt
		// from its fields.
		int halloweenPack = System.Array.IndexOf(items, e.PurchasedItem) - 3;
		// E.g. an item at index 5 gives 2 and calls "BuyItem_2" via SendMessage; an item not in
		// the array gives -1 - 3 = -4 and is skipped.
		if(mPopup_Halloween_jewelShop != null && halloweenPack >= 1 && halloweenPack <= 4)
		{
			mPopup_Halloween_jewelShop.receipt = e.Receipt;
			// Amazon gets only the raw receipt; other platforms also get it split into signature
			// and purchase data.
			if(StaticSet.GamePlatformType != StaticSet.PP_PlatformType.Amazon)
			{
				AInAppData status  = JsonFx.Json.JsonReader.Deserialize<AInAppData>(e.Receipt);
				mPopup_Halloween_jewelShop.signature = status.signature;
				mPopup_Halloween_jewelShop.purchaseData = status.json;
			}
			mPopup_Halloween_jewelShop.SendMessage("BuyItem_" + halloweenPack);
		}
		
		// Checked separately from the branches above, so one event can reach several popups if its
		// id and index both match.
		if(e.PurchasedItem.Id.Equals(ItemID_summerEventPack) && null != PopupSepcialSummerSaleScript)
		{
			PopupSepcialSummerSaleScript.BuyItem(e);
		}
	}
	
	void onCancelled(PurchasableItem item)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
	}
	
	void onDeferred(PurchasableItem item)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
	}
	
	void onFailed(Unibill.PurchaseFailedEvent item)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
	}
}
