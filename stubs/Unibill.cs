// Stand-in for the Unibill billing plug-in. The inventory is read from the game's Resources (unibillInventory);
// a purchase asked for is logged and answered unpaid. Only a test's own call to CompletePurchase completes one.
using System;
using System.Linq;
using UnityEngine;

public class PurchasableItem
{
	public string Id;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public static class Unibiller
{
	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get; private set; }
	public static event Action<PurchaseEvent> onPurchaseComplete;
	private static bool offline, asked;

	// For tests only: while offline the store does not answer; an Initialise asked for then completes when the
	// connection is back.
	public static bool Offline
	{
		get { return offline; }
		set
		{
			offline = value;
			if (!offline && asked)
			{
				Initialise();
			}
		}
	}

	public static void Initialise()
	{
		asked = offline;
		if (offline)
		{
			Initialised = false;
			Debug.Log("[billing] store not reachable");
			return;
		}
		AllPurchasableItems = Resources.Load<TextAsset>("unibillInventory").text.Split('\n')
			.Select(line => line.Trim()).Where(line => line.Length > 0).Select(id => new PurchasableItem { Id = id }).ToArray();
		Initialised = true;
		Debug.Log("[billing] ready: " + string.Join(", ", AllPurchasableItems.Select(item => item.Id)));
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("[billing] purchase of " + item.Id + " asked: unpaid, nothing bought");
	}

	// For tests only: the store's answer after a paid purchase.
	public static void CompletePurchase(PurchasableItem item)
	{
		Debug.Log("[billing] purchase of " + item.Id + " completed");
		onPurchaseComplete?.Invoke(new PurchaseEvent(item));
	}
}
