using UnityEngine;
using System;

/// <summary>
/// Payments: in jade out of the save, or in money through the billing service.
/// </summary>
public class PayCenter {
	public static readonly PayCenter Instance = new PayCenter();
	public static bool isPayWithSDK = false;
	public static bool is_closeDataEye = false;
	/// <summary>
	/// True only while the payment page is shown.
	/// </summary>
	public bool bShowedWebView = false;

	/// <summary>
	/// Spends the product's price in jade and calls onPaid, or calls onLack when the jade is short.
	/// </summary>
	public static void PayWithJade(Product product, Action onPaid, Action onLack){
		int price = ProductConfig.getProductItem(product).price;
		if(Game.GameJade >= price){
			Game.GameJade -= price;
			onPaid();
		}else{
			onLack();
		}
	}

	/// <summary>
	/// Hands the product to the billing service and calls callback with the result and the
	/// product's itemID. secondConfirm is kept for the callers: no second confirmation is asked.
	/// </summary>
	public static void pay(Product product, Action<PayResult, string> callback, bool secondConfirm = true){
		ProductItem item = ProductConfig.getProductItem(product);
		Instance.bShowedWebView = !isPayWithSDK;
		bool paid = Billing.Pay(item.itemID, item.price, item.name);
		Instance.bShowedWebView = false;
		callback(paid ? PayResult.OK : PayResult.FAILED, item.itemID);
	}
}
