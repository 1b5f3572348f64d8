using UnityEngine;
using System;

/// <summary>
/// Sets billing going when the game starts and passes each completed purchase on; the first store item is
/// premium.
/// </summary>
public class IAP : MonoBehaviour
{
	public static IAP instance;
	public Action<PurchaseEvent> onCompletePurchasing;

	void Awake()
	{
		instance = this;
		InitializeUnibill();
	}

	public void InitializeUnibill()
	{
		// Removing the handler before adding it keeps a repeated call from subscribing twice.
		Unibiller.onPurchaseComplete -= OnPurchased;
		Unibiller.onPurchaseComplete += OnPurchased;
		Unibiller.Initialise();
	}

	void OnDestroy()
	{
		Unibiller.onPurchaseComplete -= OnPurchased;
	}

	private void OnPurchased(PurchaseEvent e)
	{
		if (e.PurchasedItem == Unibiller.AllPurchasableItems[0])
		{
			ChangeToPremium();
		}
		if (onCompletePurchasing != null)
		{
			onCompletePurchasing(e);
		}
	}

	public void BuyPremium()
	{
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[0], string.Empty);
	}

	public void ChangeToPremium()
	{
		GameProgess.Instance.premium = Settings.PREMIUM_CODE;
		GameProgess.Instance.SaveGameProgress();
		UIManager.instance.ShowPremiumEffect();
		GameManager.instance.GetComponent<CreateScrollList>().UnlockForPremium();
		CUtils.CloseBannerAd();
	}
}
