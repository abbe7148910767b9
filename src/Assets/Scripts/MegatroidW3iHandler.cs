/*
 * Bridges the game to two mobile services: an Android offerwall through W3iAndroid and a games
 * platform reached through GamesPlatform.instance. One scene instance stores itself in a static
 * field on Awake, and the static members reach its settings and caches through that field. About
 * half a second of device playtime after start, Update initializes the offerwall and asks it to
 * redeem currency. Redeem events then credit hard or soft currency by matching balance names to
 * configured IDs. Outside Android and iOS players the GP_ wrappers return early or report false or
 * null; on device they forward to the platform, and their callbacks fill the cached currencies,
 * balances and Facebook app user.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using GamesPlatform;

public class MegatroidW3iHandler : MonoBehaviour
{
	
	public string iOSAppName;
	public string iOSAppID;
	public string iOSPublisherID;
	public float iOSiPadOfferWallX;
	public float iOSiPadOfferWallY;
	
	/// <summary>
	/// Android arguments passed to W3iAndroid.init when DebugAndroidMaybe is false.
	/// </summary>
	public int AndroidAppID = 0;
	public string AndroidPublisherID;
	public string AndroidAppDisplayName;
	public string AndroidAppPackageName;
	public bool AndroidEnableLogging;
	
	/// <summary>
	/// When true, StartW3iOfferwall initializes with fixed built-in arguments instead of the fields
	/// above and does not flag a currency redemption.
	/// </summary>
	public bool DebugAndroidMaybe = false;
	
	/// <summary>
	/// Matched exactly against each redeemed balance's displayName to decide whether it credits
	/// Spacebucks (hard) or Credits (soft); a balance matching neither is logged and ignored.
	/// </summary>
	public string HardCashID;
	public string SoftCashID;
	
	private string[] debugMessages;
	/// <summary>
	/// Set by Update once the offerwall has been initialized; RedeemW3iCurrency does nothing until
	/// then.
	/// </summary>
	private bool hasStarted = false;
	
	//	Growing Social params
	public int GP_PublisherID;
	public int GP_iOSAppID;
	public int GP_AndroidAppID;
	/// <summary>
	/// Seconds of device playtime Update waits before starting the offerwall, counted down by
	/// Time.deltaTime, so 0.5 at 60 fps takes about 30 frames.
	/// </summary>
	private float GP_start_timer = 0.5f;
	/// <summary>
	/// Filled by GP_GetCurrencies on its first success and then served from cache; a null list from
	/// the platform leaves it null, so the next call asks again.
	/// </summary>
	private List<CurrencyDCv1> GP_Currencies;
	/// <summary>
	/// Written together with GP_AppUserBalanceHT by GP_GetAppUserBalance on a non-null result; the
	/// hashtable is that same result converted with toHashtable.
	/// </summary>
	private GetAppUserBalanceResultDCv1 GP_MostRecentAppUserBalance;
	private Hashtable GP_AppUserBalanceHT;
	/// <summary>
	/// Cached by the Facebook lookups; while it is set and the Facebook session is valid, they
	/// answer from it without calling the platform.
	/// </summary>
	private CreateAppUserFacebookResultDCv1 GP_FacebookAppUser;
	private bool GP_started = false;
	/////////////////////////

	private static MegatroidW3iHandler Local;
	
	/// <summary>
	/// Raised by StartW3iOfferwall and consumed later in the same Update call, so redemption
	/// follows init in the same frame.
	/// </summary>
	private bool doRedeemedCur = false;
	
	/// <summary>
	/// Set only by the first branch of GP_GetFacebookAppUserLogin, from the login result's userId.
	/// </summary>
	public static long latestUserID;
	
	/// <summary>
	/// The GP_Get...P accessors return the cached values as they stand, null until the matching
	/// fetch has succeeded; like the other static members they need Local, which Awake sets.
	/// </summary>
	public static CreateAppUserFacebookResultDCv1 GP_GetFacebookAppUserP()
	{
		return Local.GP_FacebookAppUser;
	}
	
	public static List<CurrencyDCv1> GP_GetCurrenciesP()
	{
		return Local.GP_Currencies;
	}
	
	public static GetAppUserBalanceResultDCv1 GP_GetMostRecentAUBalanceP()
	{
		return Local.GP_MostRecentAppUserBalance;
	}
	
	public static Hashtable GP_GetAppUserBalanceHT()
	{
		return Local.GP_AppUserBalanceHT;
	}
	
	private void debugMessageGUI(string message)
	{
		
	}
	
	/// <summary>
	/// Static, so the guard is shared by every instance and keeps the W3i handlers from being
	/// subscribed twice.
	/// </summary>
	private static bool eventsAdded = false;
	
	void Awake()
	{
		// Last Awake wins: with more than one handler in the scene, static calls go to the most
		// recently awakened one.
		Local = this;
	}

	void Start()
	{
		// Unity calls OnEnable before Start, so this usually finds the flag already set and
		// subscribes only if OnEnable did not.
		if(!eventsAdded)
		{
			W3iAndroidManager.onRedeemEvent += OW_AndroidOnRedeemEvent;
    		W3iAndroidManager.userPerformedActionEvent += OW_AndroidUserPerformedActionEvent;
			
			eventsAdded = true;
		}
	}
	
	void OnApplicationFocus(bool focus)
	{
	}
	
	void OnApplicationQuit()
	{
		CloseW3iIOS();
	}
	
	void Update()
	{
		// In the editor and on other platforms Update does nothing, so the offerwall never starts
		// there.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// Runs once: after the timer reaches zero, GP_started is set on both session paths, so the
		// offerwall is not initialized again.
		if(!GP_started)
		{
			GP_start_timer -= Time.deltaTime;
			if(GP_start_timer <= 0f)
			{
				StartW3iOfferwall();
				hasStarted = true;
				if(!GamesPlatform.instance.hasSession)
				{
					GP_started = true;
				}
				else
				{
					GP_started = true;
				}
			}
		}
		

		
		// hasStarted was set above before this check, so RedeemW3iCurrency passes its own guard on
		// the init frame.
		if(doRedeemedCur)
		{
			RedeemW3iCurrency();
			
			doRedeemedCur = false;
		}
	}
	
	/// <summary>
	/// Initializes the Android offerwall SDK from the inspector fields; it does not set hasStarted
	/// itself, which Update does right after the call.
	/// </summary>
	public static void StartW3iOfferwall ()
	{	
		if(Local.DebugAndroidMaybe)
		{
			W3iAndroid.init(111111111, "PUBLISHER_ID", "App Name", "com.YOUR_COMPANY.YOUR_BUNDLE_IDENTIFIER", true);
		}
		else
		{
			W3iAndroid.init(Local.AndroidAppID, Local.AndroidPublisherID, Local.AndroidAppDisplayName, Local.AndroidAppPackageName, Local.AndroidEnableLogging);
			Local.doRedeemedCur = true;
		}
	}
	
	/// <summary>
	/// Unlike the GP_ wrappers, these offerwall calls have no platform check and no check that init
	/// has run.
	/// </summary>
	public static void ShowW3iOfferWall ()
	{
		W3iAndroid.showOfferWall();
	}
	
	public static void ShowOfferWallFromPointIOS()
	{
	}
	
	public static void ShowFeaturedW3iOffer ()
	{
		W3iAndroid.showFeaturedApp();
	}
	
	/// <summary>
	/// Asks the SDK to redeem only after Update has initialized it; redeemed balances are handled
	/// by OW_AndroidOnRedeemEvent, subscribed to onRedeemEvent.
	/// </summary>
	public static void RedeemW3iCurrency ()
	{
		
		if(Local.hasStarted)
		{
			W3iAndroid.redeemCurrency();
		}
	}
 
	public static void CloseW3iOfferwallIOS ()
	{
	}
	
	public static void ShowW3iInterstitialIOS ()
	{
	}
	
	public static void DisplayW3iBannerIOS ()
	{
	}
	
	public static void RemoveW3iBannerIOS ()
	{	
	}
	
	public static void ConnectW3iWithAppIDIOS()
	{
	}
	
	public static void ActionTakenWithW3iActionId(string actionId)
	{
	}
	
	public static void CloseW3iIOS () 
	{
	}
	
	/// <summary>
	/// Passes the currency name and amount straight to the SDK's upgrade and rate prompts.
	/// </summary>
	public static void UpgradeMyW3iAppAndroid (string currencyName, int currencyAmount) 
	{
		W3iAndroid.upgradeMyApp(currencyName, currencyAmount);
	}
	
	public static void RateMyW3iAppAndroid (string currencyName, int currencyAmount) 
	{
		W3iAndroid.rateMyApp(currencyName, currencyAmount);
	}
	
	void OnEnable()
	{       
		// Subscribes when enabled; on a re-enable after the offerwall has started it also redeems
		// at once, since hasStarted survives disabling.
		if(!eventsAdded)
		{
			W3iAndroidManager.onRedeemEvent += OW_AndroidOnRedeemEvent;
    		W3iAndroidManager.userPerformedActionEvent += OW_AndroidUserPerformedActionEvent;
			
			if(hasStarted)
			{
				RedeemW3iCurrency ();
			}
			
			eventsAdded = true;
		}
	}
	
	void OnDisable()
	{
		// Unsubscribes and clears the shared flag so the next OnEnable, on this or another
		// instance, subscribes again.
		if(eventsAdded)
		{
			W3iAndroidManager.onRedeemEvent -= OW_AndroidOnRedeemEvent;
    		W3iAndroidManager.userPerformedActionEvent -= OW_AndroidUserPerformedActionEvent;
			
			eventsAdded = false;
		}
	}
	
	/// <summary>
	/// Credits each balance whose displayName matches a configured ID to both the sync layer and
	/// the GUI totals, then queues a popup. Example: displayName equal to HardCashID with amount
	/// "25" adds 25 Spacebucks and shows "You earned 25 Spacebucks!".
	/// </summary>
	void OW_AndroidOnRedeemEvent(List<W3iBalance> list)
	{
		Debug.Log("AN ANDROID REDEEM EVENT");
		
		//Loop Through Balance
		foreach(var item in list)
		{
			Debug.Log("AN ANDROID REDEEM EVENT BALANCE ID: " + item.displayName);
			
			if(item.displayName == HardCashID)
			{
				Debug.Log("AN ANDROID REDEEM EVENT BALANCE THAT IS SPACEBUCKS");
				
				// float.Parse throws on text that is not a number, which would end the loop for
				// the remaining balances; the NaN check only skips an amount that parses as NaN.
				float testVal = float.Parse(item.amount);
				if(!float.IsNaN(testVal))
				{
					Debug.Log("AN ANDROID REDEEM EVENT BALANCE THAT IS SPACEBUCKS AND HAS VALUE");
					// The cast truncates toward zero: an amount of "12.7" credits 12, while the
					// popup still shows the raw text 12.7.
					MoneySyncer.AddEarnedSpacebucks((int)testVal);
					GUIAccess.PremiumCash += (int)testVal;
					EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "You earned [#00FF00]" + item.amount + " Spacebucks[#FFFFFF]!");
				}
			}
			else if(item.displayName == SoftCashID)
			{
				Debug.Log("AN ANDROID REDEEM EVENT BALANCE THAT IS CREDITS");
				
				float testVal = float.Parse(item.amount);
				if(!float.IsNaN(testVal))
				{
					Debug.Log("AN ANDROID REDEEM EVENT BALANCE THAT IS CREDITS AND HAS VALUE");
					// Same crediting as the hard-currency branch, applied to the soft-currency
					// totals.
					MoneySyncer.AddEarnedCredits((int)testVal);
					GUIAccess.SpaceDollars += (int)testVal;
					EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "You earned [#FFCC33]" + item.amount + " Credits[#FFFFFF]!");
				}
			}
		}
	}
	
	void OW_AndroidUserPerformedActionEvent(bool didPerformAction)
	{
	}
	
	
	
	
	
	
	//	Growing Social API Functions
	
	//		Session
	
	public static bool GP_StartSession()
	{
		// Each GP_ wrapper opens with this check, so editor and desktop runs do not reach
		// GamesPlatform through them.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		
		// The result is whatever gotSession holds when createSession returns: true only if the
		// callback has already run with true by then.
		bool gotSession = false;
		// The app ID is chosen by platform: GP_iOSAppID on iPhone, GP_AndroidAppID on Android.
		GamesPlatform.instance.createSession(Local.GP_PublisherID, Application.platform == RuntimePlatform.IPhonePlayer ? Local.GP_iOSAppID : Local.GP_AndroidAppID, delegate(bool didGetSession)
		{
			Debug.Log("Session created: " + didGetSession);
			
			gotSession = didGetSession;
		});
		
		return gotSession;
	}
	
	public static void GP_EndSession()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.endSession( delegate()
		{
			Debug.Log("Session ended");
		});
	}
	
	//		Currencies
	
	public static void GP_GetCurrencies(Action<bool> completionhandler)
	{
		// Off device the handler is still invoked, with false.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(false);
			}
			return;
		}
		
		// A cached list answers true at once without a request; nothing here refreshes it once it
		// is set.
		if(Local.GP_Currencies != null)
		{
			if(completionhandler != null)
			{
				completionhandler(true);
			}
		}
		else
		{
			GamesPlatform.instance.getCurrencies( delegate(List<CurrencyDCv1> currencies)
			{
				if(currencies != null)
				{
					Local.GP_Currencies = currencies;
					
					if(completionhandler != null)
					{
						completionhandler(true);
					}
				}
				else
				{
					if(completionhandler != null)
					{
						completionhandler(false);
					}
				}
			});
		}
	}
	
	public static void GP_GetCurrencyAdjustments()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getCurrencyAdjustments( delegate(List<CurrencyAdjustmentDCv1> adjustments)
		{
			if(adjustments != null)
			{
			}
		});
	}
	
	public static void GP_RedeemCurrencyAdjustments()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// Passes the current local time from DateTime.Now, not UTC.
		GamesPlatform.instance.redeemCurrencyAdjustments(DateTime.Now, delegate()
		{
			Debug.Log("Done redeeming currency adjustments");
		});
	}
	
	//		Store 
	
	public static void GP_GetStoreTree()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getStoreTree(RootCategoryType.Currency, delegate(List<CategoryDCv1> categoryList)
		{
			if(categoryList != null)
			{
			}
		});
	}
	
	public static void GP_GetCategoryTree(long CategoryID)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getCategoryTree(CategoryID, delegate(CategoryDCv1 category)
		{
		});
	}
	
	//		Items
	
	public static void GP_GetItemDetails(long ItemId, bool IgnoreActiveTimes)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getItemDetails(ItemId, IgnoreActiveTimes, delegate(ItemDCv1 item)
		{
		});
	}
	
	//		Purchase
	
	public static bool GP_ValidateItemForPurchase(long CurrencyID, decimal CurrencyAmount, long ItemID, long ItemAmount)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		
		// Builds a validation request for one item paid with one currency; the purchase counts as
		// allowed only if lastViolations is empty when the callback runs.
		ItemPurchaseCurrencyDCv1 purchase = new ItemPurchaseCurrencyDCv1();
		purchase.id = CurrencyID;
		purchase.value = CurrencyAmount;
		
		CustomItemValidationDCv1 validator = new CustomItemValidationDCv1();
		validator.itemId = ItemID;
		validator.quantity = ItemAmount;
		validator.currencies.Add(purchase);
		
		// As in GP_StartSession, the returned value is true only if the callback has already run
		// with no violations before validateItemForPurchase returns.
		bool YouCanBuy = false;
		GamesPlatform.instance.validateItemForPurchase(validator, delegate()
		{
			if(GamesPlatform.instance.lastViolations.Count < 1)
			{
				YouCanBuy = true;
			}
		});
		return YouCanBuy;
	}
	
	public static bool GP_ValidateIAPItemForPurchase(long CurrencyID, decimal CurrencyAmount, long ItemID, long ItemAmount)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		
		ItemPurchaseDCv1 purchase = new ItemPurchaseDCv1();

		purchase = new InAppPurchaseItemValidationDCv1();
		purchase.itemId = ItemID;
		purchase.quantity = ItemAmount;
		
		bool YouCanBuy = false;
		// Only item and quantity go into this request, and the result follows the same rule as
		// GP_ValidateItemForPurchase.
		GamesPlatform.instance.validateItemForPurchase(purchase, delegate()
		{
			if(GamesPlatform.instance.lastViolations.Count < 1)
			{
				YouCanBuy = true;
			}
		});
		return YouCanBuy;
	}
	
	public static void GP_TrackItemPurchase(long CurrencyID, decimal CurrencyAmount, long ItemID, long ItemAmount)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// Tracks a custom-item purchase with a single currency entry built from CurrencyID and
		// CurrencyAmount; the callback only logs the violation count.
		ItemPurchaseCurrencyDCv1 purhcase = new ItemPurchaseCurrencyDCv1();
		purhcase.id = CurrencyID;
		purhcase.value = CurrencyAmount;
		
		CustomItemPurchaseDCv1 purchase = new CustomItemPurchaseDCv1();
		purchase.itemId = ItemID;
		purchase.quantity = ItemAmount;
		purchase.currencies.Add(purhcase);
		
		GamesPlatform.instance.trackItemPurchase(purchase,delegate()
		{
			Debug.Log("Item track purchase with violation count: " + GamesPlatform.instance.lastViolations.Count);
		});
	}
	
	public static void GP_TrackIAPItemPurchase(long CurrencyID, decimal CurrencyAmount, long ItemID, long ItemAmount)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		ItemPurchaseDCv1 purchase = new ItemPurchaseDCv1();
		
		// Uses the Android in-app purchase type whichever mobile platform is running.
		purchase = new InAppPurchaseItemPurchaseAndroidDCv1();
		
		purchase.itemId = ItemID;
		purchase.quantity = ItemAmount;
		
		GamesPlatform.instance.trackItemPurchase(purchase,delegate()
		{
			Debug.Log("Item track purchase with violation count: " + GamesPlatform.instance.lastViolations.Count);
		});
	}
	
	//		Store Tracking
	
	public static void GP_TrackStoreView(RootCategoryType StoreType, string CustomStoreID)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// The store, category and item trackers below follow one pattern: guard, forward, then log
		// on completion; none reports back to the caller.
		GamesPlatform.instance.trackStoreView(StoreType, CustomStoreID, delegate()
		{
			Debug.Log("Done tracking store view");
		});
	}
	
	public static void GP_TrackCategoryDetailView(long CategoryID)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackCategoryDetailView(CategoryID, delegate()
		{
			Debug.Log("Done tracking category detail view");
		});
	}
	
	public static void GP_TrackCategoryClick(long CategoryID)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackCategoryClick(CategoryID, delegate()
		{
			Debug.Log("Done tracking category click");
		});
	}
	
	public static void GP_TrackItemView(long[] ItemIDs)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackItemView(ItemIDs, delegate()
		{
			Debug.Log("Done tracking items views");
		});
	}
	
	public static void GP_TrackItemClick(long ItemID)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackItemClick(ItemID, delegate()
		{
			Debug.Log("Done tracking items clicks");
		});
	}
	
	public static void GP_TrackInAppPurchaseError(long ItemID, string iTunesOrAndroidProductID, string iTunesTransactionIdOrAndroidOrderID, string AndroidPackageName, DateTime When, long Quantity, int ErrorCode)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackInAppPurchaseItemAndroidPurchaseError(ItemID, iTunesOrAndroidProductID, AndroidPackageName, iTunesTransactionIdOrAndroidOrderID, When, Quantity, ErrorCode, delegate()
		{
			Debug.Log("Done tracking Android IAP purchase error");
		});
	}
	
	
	
	//		Login iOS
	
	public static void GP_GetItunesProductIDs()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getITunesProductIds(delegate(ArrayList ids)
		{
		});
	}
	
	public static void GP_GetHmacAppUser()
	{	
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// Two chained requests: fetch an HMAC app user, then log in with its appUserId and private
		// key; a null user stops before the login.
		GamesPlatform.instance.getHmacAppUser( delegate(CreateAppUserHMACResultDCv1 user)
		{
			if(user == null)
			{
				return;
			}
			else
			{
				GamesPlatform.instance.getHmacAppUserLogin(user.appUser.appUserId, user.HMACPrivateKey, delegate(LoginResultsDCv1 result)
				{
					Debug.Log("HMAC login violations: " + GamesPlatform.instance.lastViolations.Count);
				});
			}
		});
	}

	//		Login iOS Facebook
	
	public static void GP_GetFacebookAppUser(string AccessToken, Action<bool> completionhandler)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(false);
			}
			return;
		}
		
		// Answers from the cache only when the Facebook session is valid and a user is cached;
		// otherwise it requests the user with AccessToken, whether or not the session is valid.
		if(MegatroidFacebookHandler.FacebookSessionValid() && Local.GP_FacebookAppUser != null)
		{
			if(completionhandler != null)
			{
				completionhandler(true);
			}
		}
		else
		{
			GamesPlatform.instance.getFacebookAppUser(AccessToken, delegate(CreateAppUserFacebookResultDCv1 user)
			{
				Debug.Log("Facebook get user violations: " + GamesPlatform.instance.lastViolations.Count);
				if(user != null)
				{
					Local.GP_FacebookAppUser = user;
					if(completionhandler != null)
					{
						completionhandler(true);
					}
				}
				else
				{
					if(completionhandler != null)
					{
						completionhandler(false);
					}
				}
			});
		}
	}
	
	//Pretty much the same function
	//This one outputs the result, but not as a bool, just as the bloody result... 
	//First one is GP precepts, this one is raw but I needed the basics.
	public static void GP_GetFacebookAppUserR(string AccessToken, Action<AppUserDCv1> completionhandler)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(null);
			}
			return;
		}
		
		// Unlike GP_GetFacebookAppUser, an invalid Facebook session returns null without any
		// request, and a cached user is returned as its appUser.
		if(MegatroidFacebookHandler.FacebookSessionValid() && Local.GP_FacebookAppUser != null)
		{
			if(completionhandler != null)
			{
				completionhandler(Local.GP_FacebookAppUser.appUser);
			}
		}
		else if(MegatroidFacebookHandler.FacebookSessionValid())
		{
			GamesPlatform.instance.getFacebookAppUser(AccessToken, delegate(CreateAppUserFacebookResultDCv1 user)
			{
				Debug.Log("Facebook get user violations: " + GamesPlatform.instance.lastViolations.Count);
				if(user != null)
				{
					Local.GP_FacebookAppUser = user;
					if(completionhandler != null)
					{
						completionhandler(user.appUser);
					}
				}
				else
				{
					if(completionhandler != null)
					{
						completionhandler(null);
					}
				}
			});
		}
		else
		{
			if(completionhandler != null)
			{
				completionhandler(null);
			}	
		}
	}
	
	public static void GP_GetFacebookAppUserLogin(string AccessToken, Action<bool> completionhandler)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(false);
			}
			return;
		}
		
		// Both valid-session branches log in with AccessToken; they differ only in that a login
		// with no cached Facebook user records latestUserID. An invalid session answers false
		// without a request.
		if(MegatroidFacebookHandler.FacebookSessionValid() && Local.GP_FacebookAppUser == null)
		{
			GamesPlatform.instance.getFacebookAppUserLogin(AccessToken, delegate(LoginResultsDCv1 result)
			{
				Debug.Log("Facebook user login violations: " + GamesPlatform.instance.lastViolations.Count);
				
				if(result != null)
				{
					latestUserID = result.userId;
					
					if(completionhandler != null)
					{
						completionhandler(true);
					}
				}
				else
				{
					if(completionhandler != null)
					{
						completionhandler(false);
					}
				}
			});
		}
		else if(MegatroidFacebookHandler.FacebookSessionValid())
		{
			GamesPlatform.instance.getFacebookAppUserLogin(AccessToken, delegate(LoginResultsDCv1 result)
			{
				Debug.Log("Facebook user login violations: " + GamesPlatform.instance.lastViolations.Count);
				
				if(result != null)
				{
					if(completionhandler != null)
					{
						completionhandler(true);
					}
				}
				else
				{
					if(completionhandler != null)
					{
						completionhandler(false);
					}
				}
			});
		}
		else
		{
			if(completionhandler != null)
			{
				completionhandler(false);
			}
		}
	}
	
	//		AppUser
	
	public static void GP_GetAppUserLogout()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.getAppUserLogout(delegate()
		{
			Debug.Log("app user logged out");
		});
	}
	
	public static void GP_PutAppUserData(string data)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.putAppUserData(data, delegate()
		{
			Debug.Log("app user data put");
		});
	}
	
	public static string GP_GetAppUserData()
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Off device a fixed non-empty string is returned.
			return "ksdfhskdjh";
		}
		
		// Starts empty and is replaced only if the callback runs before getAppUserData returns.
		string data_get = string.Empty;
		
		GamesPlatform.instance.getAppUserData(delegate(string data)
		{
			data_get = data;
		});
		
		return data_get;
	}
	
	public static void GP_PutFaceBookAuthenticationMode(string AccessToken)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.putFaceBookAuthenticationMode(AccessToken, delegate(string appUserId)
		{
			Debug.Log("violations: " + GamesPlatform.instance.lastViolations.Count);
			Debug.Log("put facebook auth mode. appUserId: " + appUserId);
		});
	}
	
	public static void GP_TrackAppUserLevel(long UserId, string Level)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		GamesPlatform.instance.trackAppUserLevel(UserId, Level, delegate()
		{
			Debug.Log("Tracking App User Level violations: " + GamesPlatform.instance.lastViolations.Count);
			Debug.Log("tracked app user level");
		});
	}
	
	public static void GP_PutAppUserBalance(decimal ReportedBalance, DateTime UpdatedTimeUTC, long UserID, decimal BalanceChangeAmount, long BalanceChangeAppUserID, long BalanceChangeCurrencyID, string BalanceChangeDescription)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}	
		
		// Sends one update holding the reported balance and exactly one balance-change entry.
		AppUserBalanceUpdateRequestDCv1 updateRequest = new AppUserBalanceUpdateRequestDCv1();
		updateRequest.reportedBalance = ReportedBalance;
		updateRequest.updatedTimeUTC = UpdatedTimeUTC;
		updateRequest.userId = UserID;
		
		BalanceChangeDCv1 balanceChange = new BalanceChangeDCv1();
		balanceChange.amount = BalanceChangeAmount;
		balanceChange.appUserId = BalanceChangeAppUserID;
		balanceChange.currencyId = BalanceChangeCurrencyID;
		balanceChange.description = BalanceChangeDescription;
		updateRequest.balanceChangeList.Add( balanceChange );
		
		GamesPlatform.instance.putAppUserBalance(updateRequest, delegate()
		{
			Debug.Log("Put app user balance violations: " + GamesPlatform.instance.lastViolations.Count);
			Debug.Log("put app user balance");
		} );
	}
	
	public static void GP_GetAppUserBalance(Action<bool> completionhandler)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(false);
			}
			return;
		}	
		
		// On success both caches are replaced; on a null result they keep their previous values
		// and the handler gets false.
		GamesPlatform.instance.getAppUserBalance( delegate(GetAppUserBalanceResultDCv1 result)
		{
			Debug.Log("Get app user balance violations: " + GamesPlatform.instance.lastViolations.Count);
			Debug.Log("result == null: " + (result == null));
			
			if(result != null)
			{
				Local.GP_MostRecentAppUserBalance = result;
				
				Debug.Log("hashtable fixan");
				
				Debug.Log("result hashtable == null: " + (result.toHashtable() == null));
				
				// toHashtable is called twice, once for the log above and once for the stored
				// copy.
				Local.GP_AppUserBalanceHT = result.toHashtable();
				
				if(completionhandler != null)
				{
					completionhandler(true);
				}
			}
			else
			{
				if(completionhandler != null)
				{
					completionhandler(false);
				}
			}
		});
	}
	
	//Pretty much the same function
	//This one outputs the result, but not as a bool, just as the bloody result... 
	//First one is GP precepts, this one is raw but I needed the basics.
	public static void GP_GetAppUserBalanceR(Action<GetAppUserBalanceResultDCv1> completionhandler)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(completionhandler != null)
			{
				completionhandler(null);
			}
			return;
		}	
		
		// Same request as GP_GetAppUserBalance, but the result goes to the caller and the caches
		// are left untouched.
		GamesPlatform.instance.getAppUserBalance( delegate(GetAppUserBalanceResultDCv1 result)
		{
			Debug.Log("Get app user balance violations: " + GamesPlatform.instance.lastViolations.Count);
			Debug.Log("result == null: " + (result == null));
			
			if(result != null)
			{
				if(completionhandler != null)
				{
					completionhandler(result);
				}
			}
			else
			{
				if(completionhandler != null)
				{
					completionhandler(null);
				}
			}
		});
	}
	
	public static void GP_GetAppUserBalanceChanges(long LastNumberOfChanges)
	{
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// Only the violation count is logged; the returned changes are not kept.
		GamesPlatform.instance.getAppUserBalanceChanges(LastNumberOfChanges, delegate(List<BalanceChangeDCv1> result)
		{
			Debug.Log("Get app user balance changes violations: " + GamesPlatform.instance.lastViolations.Count);
		});
	}
}
