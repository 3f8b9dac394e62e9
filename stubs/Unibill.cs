// Stand-in for the Unibill billing plug-in. It reads the inventory resource, and the store answers
// unpaid: every purchase fails unless a test's own call sets paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
}

public class PurchasableItem
{
	public string Id;
	public string name;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem;
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	/// <summary>
	/// The inventory's items, in file order.
	/// </summary>
	public static PurchasableItem[] AllPurchasableItems;
	/// <summary>
	/// Only a test's own call sets this; the example never does.
	/// </summary>
	public static bool paid;
	private static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		AllPurchasableItems = JsonDocument.Parse(inventory.text).RootElement.GetProperty("items").EnumerateArray()
			.Select(i => new PurchasableItem { Id = i.GetProperty("id").GetString(), name = i.GetProperty("name").GetString() }).ToArray();
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		if (!paid)
		{
			if (onPurchaseFailed != null)
				onPurchaseFailed(item);
			return;
		}
		purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item });
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return purchaseCounts.TryGetValue(item.Id, out int count) ? count : 0;
	}

	internal static void Clear()
	{
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
		AllPurchasableItems = null;
		paid = false;
		purchaseCounts.Clear();
	}
}
