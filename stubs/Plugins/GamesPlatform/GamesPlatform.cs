// Stand-in for the W3i GamesPlatform SDK: no session here, so every call answers at once with no data and a violation.
// The game reaches it both as the namespace (using GamesPlatform; GamesPlatform.CurrencyDCv1) and as GamesPlatform.instance.x:
// a type and a namespace can't share the name GamesPlatform in one assembly, so "instance" is a static class of the namespace.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GamesPlatform
{
#pragma warning disable CS8981
	public static class instance
	{
		public static bool hasSession;
		public static List<string> lastViolations = new List<string>();

		static void Refuse(string call)
		{
			PluginCalls.Record("GamesPlatform." + call + ": no session");
			lastViolations = new List<string> { "No session" };
		}

		public static void createSession(int publisherId, int appId, Action<bool> done) { Refuse("createSession"); done(false); }
		public static void endSession(Action done) { Refuse("endSession"); done(); }
		public static void getCurrencies(Action<List<CurrencyDCv1>> done) { Refuse("getCurrencies"); done(null); }
		public static void getCurrencyAdjustments(Action<List<CurrencyAdjustmentDCv1>> done) { Refuse("getCurrencyAdjustments"); done(null); }
		public static void redeemCurrencyAdjustments(DateTime upTo, Action done) { Refuse("redeemCurrencyAdjustments"); done(); }
		public static void getStoreTree(RootCategoryType type, Action<List<CategoryDCv1>> done) { Refuse("getStoreTree"); done(null); }
		public static void getCategoryTree(long categoryId, Action<CategoryDCv1> done) { Refuse("getCategoryTree"); done(null); }
		public static void getItemDetails(long itemId, bool ignoreActiveTimes, Action<ItemDCv1> done) { Refuse("getItemDetails"); done(null); }
		public static void validateItemForPurchase(ItemPurchaseDCv1 item, Action done) { Refuse("validateItemForPurchase"); done(); }
		public static void trackItemPurchase(ItemPurchaseDCv1 item, Action done) { Refuse("trackItemPurchase"); done(); }
		public static void trackStoreView(RootCategoryType type, string customStoreId, Action done) { Refuse("trackStoreView"); done(); }
		public static void trackCategoryDetailView(long categoryId, Action done) { Refuse("trackCategoryDetailView"); done(); }
		public static void trackCategoryClick(long categoryId, Action done) { Refuse("trackCategoryClick"); done(); }
		public static void trackItemView(long[] itemIds, Action done) { Refuse("trackItemView"); done(); }
		public static void trackItemClick(long itemId, Action done) { Refuse("trackItemClick"); done(); }
		public static void trackInAppPurchaseItemAndroidPurchaseError(long itemId, string productId, string packageName, string orderId, DateTime when, long quantity, int errorCode, Action done) { Refuse("trackInAppPurchaseItemAndroidPurchaseError"); done(); }
		public static void getITunesProductIds(Action<ArrayList> done) { Refuse("getITunesProductIds"); done(null); }
		public static void getHmacAppUser(Action<CreateAppUserHMACResultDCv1> done) { Refuse("getHmacAppUser"); done(null); }
		public static void getHmacAppUserLogin(long appUserId, string hmacKey, Action<LoginResultsDCv1> done) { Refuse("getHmacAppUserLogin"); done(null); }
		public static void getFacebookAppUser(string accessToken, Action<CreateAppUserFacebookResultDCv1> done) { Refuse("getFacebookAppUser"); done(null); }
		public static void getFacebookAppUserLogin(string accessToken, Action<LoginResultsDCv1> done) { Refuse("getFacebookAppUserLogin"); done(null); }
		public static void getAppUserLogout(Action done) { Refuse("getAppUserLogout"); done(); }
		public static void putAppUserData(string data, Action done) { Refuse("putAppUserData"); done(); }
		public static void getAppUserData(Action<string> done) { Refuse("getAppUserData"); done(null); }
		public static void putFaceBookAuthenticationMode(string accessToken, Action<string> done) { Refuse("putFaceBookAuthenticationMode"); done(null); }
		public static void trackAppUserLevel(long userId, string level, Action done) { Refuse("trackAppUserLevel"); done(); }
		public static void putAppUserBalance(AppUserBalanceUpdateRequestDCv1 request, Action done) { Refuse("putAppUserBalance"); done(); }
		public static void getAppUserBalance(Action<GetAppUserBalanceResultDCv1> done) { Refuse("getAppUserBalance"); done(null); }
		public static void getAppUserBalanceChanges(long lastNumberOfChanges, Action<List<BalanceChangeDCv1>> done) { Refuse("getAppUserBalanceChanges"); done(null); }
	}

	public enum RootCategoryType { Currency }

	public class AppUserDCv1 { public long appUserId; }
	public class CreateAppUserFacebookResultDCv1 { public AppUserDCv1 appUser; }
	public class CreateAppUserHMACResultDCv1 { public AppUserDCv1 appUser; public string HMACPrivateKey; }
	public class LoginResultsDCv1 { public long userId; }
	public class CurrencyDCv1 { public long id; public string displayName; }
	public class CurrencyAdjustmentDCv1 { }
	public class CategoryDCv1 { }
	public class ItemDCv1 { }
	public class AppUserBalanceDCv1 { public long currencyId; public decimal currentBalance; }

	public class GetAppUserBalanceResultDCv1
	{
		public List<AppUserBalanceDCv1> appUserBalance;

		public Hashtable toHashtable()
		{
			Hashtable h = new Hashtable();
			if (appUserBalance != null) foreach (AppUserBalanceDCv1 b in appUserBalance) h[b.currencyId] = b.currentBalance;
			return h;
		}
	}

	public class BalanceChangeDCv1 { public decimal amount; public long appUserId; public long currencyId; public string description; }

	public class AppUserBalanceUpdateRequestDCv1
	{
		public decimal reportedBalance;
		public DateTime updatedTimeUTC;
		public long userId;
		public List<BalanceChangeDCv1> balanceChangeList = new List<BalanceChangeDCv1>();
	}

	public class ItemPurchaseCurrencyDCv1 { public long id; public decimal value; }
	public class ItemPurchaseDCv1 { public long itemId; public long quantity; }
	public class CustomItemValidationDCv1 : ItemPurchaseDCv1 { public List<ItemPurchaseCurrencyDCv1> currencies = new List<ItemPurchaseCurrencyDCv1>(); }
	public class CustomItemPurchaseDCv1 : ItemPurchaseDCv1 { public List<ItemPurchaseCurrencyDCv1> currencies = new List<ItemPurchaseCurrencyDCv1>(); }
	public class InAppPurchaseItemValidationDCv1 : ItemPurchaseDCv1 { }
	public class InAppPurchaseItemPurchaseAndroidDCv1 : ItemPurchaseDCv1 { }
}
