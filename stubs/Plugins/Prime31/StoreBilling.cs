// Stand-in for Prime31's store billing plugins, Google Play (IABAndroid) and StoreKit: billing is never supported here, so nothing is ever paid.
using System;

namespace Prime31
{
	public static class IABAndroid
	{
		public static void init(string publicKey) { PluginCalls.Record("IABAndroid.init"); }
		public static void purchaseProduct(string productId) { PluginCalls.Record("IABAndroid.purchaseProduct " + productId); }
	}

	// The events fire only when a caller (a test) invokes them.
	public static class IABAndroidManager
	{
		public static Action<bool> billingSupportedEvent;
		public static Action<string> purchaseSucceededEvent;
		public static Action<string> purchaseCancelledEvent;
		public static Action<string> purchaseFailedEvent;
		public static Action<string> purchaseRefundedEvent;
	}

	public static class StoreKitBinding
	{
		/// <summary>
		/// Fixed false here; StoreKit answers true where the device may make payments.
		/// </summary>
		public static bool canMakePayments() { return false; }
		public static void purchaseProduct(string productIdentifier, int quantity) { PluginCalls.Record("StoreKit.purchaseProduct " + productIdentifier + " x" + quantity); }
	}

	// The events fire only when a caller (a test) invokes them.
	public static class StoreKitManager
	{
		public static Action<StoreKitTransaction> purchaseSuccessfulEvent;
		public static Action<string> purchaseCancelledEvent;
		public static Action<string> purchaseFailedEvent;
	}

	public class StoreKitTransaction
	{
		public string productIdentifier;
	}
}
