using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app purchases through the store's billing, by the product ids in PlatformData.IAPs. The
/// game grants what was bought in its own OnPurchaseSuccess.
/// </summary>
public class IAPManager {
	public event Action<eIAP> OnPurchaseSuccess;
	public event Action<eIAP, string> OnPurchaseFailed;
	public event Action<eIAP> OnPurchaseCancelled;
	public event Action<string> OnRestorePurchasesFailed;
	public event Action OnRestorePurchasesSuccess;
	public event Action<Dictionary<eIAP, IAPProduct>> OnProductsArrived;

	Dictionary<eIAP, IAPProduct> products;

	public IAPManager() {
		Dictionary<string, string> prices = Billing.QueryProducts(PlatformData.IAPs);
		Dictionary<eIAP, IAPProduct> found = new Dictionary<eIAP, IAPProduct>();
		for (int i = 0; i < PlatformData.IAPs.Length; i++) {
			string price;
			if (prices != null && prices.TryGetValue(PlatformData.IAPs[i], out price))
				found[(eIAP)i] = new IAPProduct(PlatformData.IAPs[i], price);
		}
		// The shop shows every product's price at once, so the products count as arrived only
		// when the store knows all of them.
		if (found.Count < PlatformData.IAPs.Length) {
			Debug.Log("IAP: the store answered " + found.Count + " of " + PlatformData.IAPs.Length + " products");
			return;
		}
		products = found;
		if (OnProductsArrived != null) OnProductsArrived(products);
	}

	/// <summary>
	/// Null until the store has answered the products.
	/// </summary>
	public Dictionary<eIAP, IAPProduct> GetIAPProducts() {
		return products;
	}

	public void PurchaseProduct(eIAP iap) {
		Billing.Purchase(PlatformData.IAPs[(int)iap], (id, paid, error) => {
			if (paid) {
				if (OnPurchaseSuccess != null) OnPurchaseSuccess(iap);
			} else {
				Debug.Log("IAP: purchase of " + id + " failed: " + error);
				if (OnPurchaseFailed != null) OnPurchaseFailed(iap, error);
			}
		});
	}

	/// <summary>
	/// Only the ultimate pack is kept by the store; the star packs are used up when bought.
	/// </summary>
	public void RestorePurchase() {
		Billing.Restore(ids => {
			if (ids == null) {
				if (OnRestorePurchasesFailed != null) OnRestorePurchasesFailed("restore failed");
				return;
			}
			if (ids.Contains(PlatformData.IAPs[(int)eIAP.ultimate]) && OnPurchaseSuccess != null)
				OnPurchaseSuccess(eIAP.ultimate);
			if (OnRestorePurchasesSuccess != null) OnRestorePurchasesSuccess();
		});
	}
}
