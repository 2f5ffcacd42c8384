// Stand-in for Ultimate Mobile's billing (UM_InAppPurchaseManager): connects, but every purchase ends unpaid and nothing is owned.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_BaseResult
{
	public bool isSuccess;
}

public class UM_BillingConnectionResult : UM_BaseResult
{
	public string message;
}

public class UM_PurchaseResult : UM_BaseResult
{
	public UM_InAppProduct product;
}

public class UM_InAppProduct
{
	public string id;
	public string LocalizedPrice = "";	// no store to ask for it

	public override string ToString() { return id; }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	// The game's billing setting: Resources/BillingProducts.txt, one product id a line, the no-ads one first.
	public static readonly List<UM_InAppProduct> InAppProducts = ReadProducts();

	public static UM_InAppPurchaseManager Client { get { return Instance; } }

	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	// Never raised: the game restores by asking IsProductPurchased.
	public event Action<UM_BaseResult> OnRestoreFinished { add { } remove { } }

	readonly HashSet<string> owned = new HashSet<string>();

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		Later(() =>
		{
			IsConnected = true;
			if (OnServiceConnected != null)
				OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true, message = "connected, nothing is paid here" });
		});
	}

	public void Purchase(UM_InAppProduct product)
	{
		Debug.Log("Billing: " + product + " not paid");
		Later(() =>
		{
			if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult { isSuccess = false, product = product });
		});
	}

	public bool IsProductPurchased(UM_InAppProduct product)
	{
		return owned.Contains(product.id);
	}

	// For tests only: nothing in the game or the host owns a product.
	public void MarkOwnedForTests(string productId)
	{
		owned.Add(productId);
	}

	static List<UM_InAppProduct> ReadProducts()
	{
		List<UM_InAppProduct> products = new List<UM_InAppProduct>();
		TextAsset list = Resources.Load("BillingProducts") as TextAsset;
		if (list == null)
			Debug.LogError("Billing: Resources/BillingProducts missing");
		else
			foreach (string line in list.text.Split('\n'))
				if (line.Trim().Length > 0) products.Add(new UM_InAppProduct { id = line.Trim() });
		return products;
	}
}
