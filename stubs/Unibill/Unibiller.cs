// Stand-in for Unibill (Unibiller, PurchasableItem, UnibillState; Unibill.PurchaseEvent and
// PurchaseFailedEvent): a store that answers unpaid. Initialise fills the inventory and reports the
// biller ready on the next frame; a purchase fails on the next frame, unless a test has set the store
// to pay (SetTestPaid), when it completes with a Google Play style receipt: JSON with "json" (the
// purchase data) and "signature".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using StandIn;
using Unibill;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
}

public class PurchasableItem
{
	internal PurchasableItem(string id) { Id = id; }

	public string Id { get; private set; }
}

public static class Unibiller
{
	/// <summary>The inventory in store order: the four jewel packs of the shop, the four of the
	/// Halloween shop (its ids are this stand-in's own), then the summer bundle.</summary>
	static readonly string[] inventory =
	{
		"jewel50", "jewel110", "jewel235", "Jewel1450",
		"halloween_jewel50", "halloween_jewel110", "halloween_jewel235", "halloween_jewel1450",
		"summer_event_pack",
	};

	static readonly List<Action> pending = new List<Action>();
	static bool hooked;
	static bool testPaid;
	static int orders;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	static Unibiller()
	{
		Engine.OnReset(() =>
		{
			pending.Clear();
			hooked = false;
			testPaid = false;
			orders = 0;
			AllPurchasableItems = new PurchasableItem[0];
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseFailed = null;
			onPurchaseCompleteEvent = null;
			onPurchaseDeferred = null;
		});
	}

	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	/// <summary>For tests: purchases are paid from now on (true) or fail as unpaid (false).</summary>
	public static void SetTestPaid(bool paid)
	{
		testPaid = paid;
	}

	public static void Initialise()
	{
		AllPurchasableItems = inventory.Select(id => new PurchasableItem(id)).ToArray();
		Later(() => { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); });
	}

	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		Debug.Log("Unibiller: purchase of " + purchasable.Id + (testPaid ? " (paid by the test)" : " (unpaid)"));
		if (!testPaid)
		{
			Later(() => { if (onPurchaseFailed != null) onPurchaseFailed(new PurchaseFailedEvent(purchasable, "unpaid")); });
			return;
		}
		string receipt = Receipt(purchasable, developerPayload);
		Later(() => { if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(purchasable, receipt)); });
	}

	/// <summary>The purchase data as JSON and a digest of it in place of the store's signature.</summary>
	static string Receipt(PurchasableItem item, string developerPayload)
	{
		orders++;
		string json = JsonConvert.SerializeObject(new Dictionary<string, object>
		{
			{ "orderId", "standin." + orders.ToString("0000") },
			{ "packageName", "standin.store" },
			{ "productId", item.Id },
			{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
			{ "purchaseState", 0 },
			{ "developerPayload", developerPayload ?? "" },
			{ "purchaseToken", "token." + orders.ToString("0000") },
		});
		string signature;
		using (SHA256 sha = SHA256.Create()) signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(json)));
		return JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", json }, { "signature", signature } });
	}

	/// <summary>The store answers on the next frame, as a store's own screen would.</summary>
	static void Later(Action answer)
	{
		pending.Add(answer);
		if (hooked) return;
		hooked = true;
		Engine.EarlyUpdate += Answer;
	}

	static void Answer()
	{
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action a in answers)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

namespace Unibill
{
	public class PurchaseEvent
	{
		internal PurchaseEvent(PurchasableItem item, string receipt)
		{
			PurchasedItem = item;
			Receipt = receipt;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		internal PurchaseFailedEvent(PurchasableItem item, string message)
		{
			PurchasedItem = item;
			Message = message;
		}

		internal PurchasableItem PurchasedItem { get; private set; }
		internal string Message { get; private set; }
	}
}
