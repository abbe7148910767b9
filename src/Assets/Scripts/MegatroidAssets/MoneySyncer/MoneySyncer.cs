/*
 * Keeps the Spacebucks and Credits earned on the device in step with a per-user balance held by a
 * remote games platform, on Android and iPhone only. Earnings build up in two counters that are
 * saved to PlayerPrefs by the static AddEarned methods. Once a valid Facebook session has been
 * matched to a platform user, SyncMoney finds the currency ids by display name. internalSync then
 * adds the pending counters to the remote balances, writes the totals into GUIAccess, uploads them
 * and clears the counters. Update runs one delayed login check and then syncs again every syncTime
 * seconds while loggedIn holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoneySyncer : MonoBehaviour {

	/// <summary>
	/// Must be assigned, because the login callbacks set its state to "IN" or "OUT" directly.
	/// </summary>
	public UIStateToggleBtn LoginButton;

	//sync check
	public float initialCheckTime = 5f;
	/// <summary>
	/// Adds up frame time until it reaches initialCheckTime. OnEnable resets it, so every enable
	/// delays the login check again.
	/// </summary>
	private float initialCheckTimer = 0f;
	/// <summary>
	/// Seconds between periodic syncs. The default of 300 gives one sync every five minutes while
	/// logged in.
	/// </summary>
	public float syncTime = 300f;
	private float syncTimer = 0f;

	/// <summary>
	/// Once true, Update stops running the initial login check and switches to periodic syncing.
	/// </summary>
	private bool checkedLogin = false;
	/// <summary>
	/// Set true only when GP_GetFacebookAppUserLogin reports a user. SyncMoney and the periodic
	/// sync both require it.
	/// </summary>
	private bool loggedIn = false;

	/// <summary>
	/// Filled by the display-name lookup in SyncMoney. Each keeps its initial value until a
	/// currency with the matching name is returned.
	/// </summary>
	private long SpacebucksID = 0;
	private long CreditsID = 0;

	/// <summary>
	/// Earnings not yet uploaded. They are mirrored in PlayerPrefs under the same key names, so
	/// they survive a restart and are reloaded in Start.
	/// </summary>
	private int SpacebucksEarnedSinceLastSync = 0;
	private int CreditsEarnedSinceLastSync = 0;

	/// <summary>
	/// Stops a second subscription. Unity calls OnEnable before Start, so Start's block normally
	/// finds this already set.
	/// </summary>
	private bool events_added = false;

	/// <summary>
	/// Lets the static methods reach the component. Every one of them does nothing when it is null.
	/// </summary>
	private static MoneySyncer Local;
	
	void Awake() {
		// If several instances wake, the last one to run Awake is the one used.
		Local = this;
	}

	// Use this for initialization
	void Start () {
		SpacebucksEarnedSinceLastSync = PlayerPrefs.GetInt("SpacebucksEarnedSinceLastSync", 0);
		CreditsEarnedSinceLastSync = PlayerPrefs.GetInt("CreditsEarnedSinceLastSync", 0);

		if(events_added == false) {
			FacebookManager.loginSucceededEvent += facebookLogin;
			FacebookManager.loginFailedEvent += facebookLoginFailed;
			FacebookManager.loggedOutEvent += facebookDidLogoutEvent;
			FacebookManager.sessionInvalidatedEvent += facebookSessionInvalidatedEvent;
			events_added = true;
		}
	}

	/// <summary>
	/// Resets the check state as well as subscribing, so re-enabling the component reruns the login
	/// check after initialCheckTime.
	/// </summary>
	void OnEnable() {
		if(events_added == false) {
			FacebookManager.loginSucceededEvent += facebookLogin;
			FacebookManager.loginFailedEvent += facebookLoginFailed;
			FacebookManager.loggedOutEvent += facebookDidLogoutEvent;
			FacebookManager.sessionInvalidatedEvent += facebookSessionInvalidatedEvent;
			events_added = true;
		}

		checkedLogin = false;
		initialCheckTimer = 0f;
	}

	/// <summary>
	/// Unsubscribes first, then tries one last sync when both the Facebook and platform sessions
	/// exist.
	/// </summary>
	void OnDisable() {
		if(events_added) {
			FacebookManager.loginSucceededEvent -= facebookLogin;
			FacebookManager.loginFailedEvent -= facebookLoginFailed;
			FacebookManager.loggedOutEvent -= facebookDidLogoutEvent;
			FacebookManager.sessionInvalidatedEvent -= facebookSessionInvalidatedEvent;
			events_added = false;
		}

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS disable sync try");
			if(MegatroidFacebookHandler.FacebookSessionValid()) {
				if(GamesPlatform.instance.hasSession) {
					Debug.Log("MS disable can sync");
					// The callback runs asynchronously, so it may finish after the component has
					// been disabled.
					MegatroidW3iHandler.GP_GetFacebookAppUserLogin(MegatroidFacebookHandler.FacebookAccessToken(), delegate(bool gotUser) {
						if(gotUser) {
							loggedIn = true;
							LoginButton.SetToggleState("IN");
							SyncMoney();
						} else {
							loggedIn = false;
							LoginButton.SetToggleState("OUT");
						}
					});
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// On any other platform Update does nothing, so no login check or sync ever runs.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if(!checkedLogin) {
				initialCheckTimer += Time.deltaTime;

				// With initialCheckTime at 5 and 60 frames per second, this check fires on about
				// the 300th frame after enable.
				if(initialCheckTimer >= initialCheckTime) {
					Debug.Log("MS MoneySyncer Checking login");
					if(MegatroidFacebookHandler.FacebookSessionValid()) {
						Debug.Log("MS Valid Facebook session");
						// Without a platform session, only loggedIn is cleared and the button is
						// left as it was. No retry happens until a re-enable, LogMeIn or a
						// Facebook event.
						if(!GamesPlatform.instance.hasSession) {
							Debug.Log("MS No current GP session");
							Debug.Log("MS Could not start session");
							loggedIn = false;
						}

						if(GamesPlatform.instance.hasSession) {
							Debug.Log("MS Has GP session, attempting to get FB user");
							MegatroidW3iHandler.GP_GetFacebookAppUserLogin(MegatroidFacebookHandler.FacebookAccessToken(), delegate(bool gotUser) {
								if(gotUser) {
									loggedIn = true;
									LoginButton.SetToggleState("IN");
									SyncMoney();
								} else {
									loggedIn = false;
									LoginButton.SetToggleState("OUT");
								}
							});
						}
					} else {
						Debug.Log("MS No Facebook session");
						loggedIn = false;
						LoginButton.SetToggleState("OUT");
					}
					// Set whatever the outcome. The user lookup may still be pending, so the
					// periodic phase can begin with loggedIn false.
					checkedLogin = true;
				}
			} else {
				// When not logged in, the timer stays at or above syncTime. The sync then happens
				// on the first frame after loggedIn becomes true.
				if(syncTimer < syncTime) {
					syncTimer += Time.deltaTime;
				} else {
					if(loggedIn) {
						SyncMoney();
						syncTimer = 0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears loggedIn when the platform session is gone, which also halts the periodic sync until
	/// a new login succeeds.
	/// </summary>
	public static void SyncMoney() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if(Local == null) {
				return;
			}
			Debug.Log("MS MoneySyncer attempting to sync money");
			if(!GamesPlatform.instance.hasSession) {
				Debug.Log("MS No current GP session");
				Debug.Log("MS Could not start GP session");
				Local.loggedIn = false;
				return;
			}

			Debug.Log("MS sync money has GP session");

			if(Local.loggedIn && GamesPlatform.instance.hasSession) {
				Debug.Log("MS sync money Logged in to facebook and has GP session, attempting to get currencies");
				// GP_GetCurrencies only reports success. The list itself is read afterwards
				// through GP_GetCurrenciesP.
				MegatroidW3iHandler.GP_GetCurrencies(delegate(bool gotCurrency) {
					if(gotCurrency) {
						Debug.Log("MS retrieving list of currencies");
						List<GamesPlatform.CurrencyDCv1> currencies = MegatroidW3iHandler.GP_GetCurrenciesP();
						Debug.Log("foreach currency tmp == null: " + (currencies == null).ToString());
						
						if(currencies != null) {
							Debug.Log("Length of currencies: " + currencies.Count.ToString());
							
							// Names are compared exactly and are case-sensitive. If two currencies
							// share a name, the later one's id wins.
							foreach(GamesPlatform.CurrencyDCv1 currency in currencies) {
								Debug.Log("snel == null: " + (currency == null).ToString());
								Debug.Log("is it spacebucks?");
								if(currency.displayName == "Spacebucks") {
									Debug.Log("yes it was spacebucks");
									Local.SpacebucksID = currency.id;
								}
								Debug.Log("is it credits");
								if(currency.displayName == "Credits") {
									Debug.Log("yes it was credits");
									Local.CreditsID = currency.id;
								}
							}
							// An empty list skips the balance sync entirely. Its outcome is only
							// logged.
							if(currencies.Count > 0) {
								internalSync(delegate(bool syncHappen) {
									if(syncHappen) {
										Debug.Log("Synced money");
									} else {
										Debug.Log("could not sync money");
									}
								});
							}
						} else {
							Debug.Log("currencies were null");
						}
					} else {
						Debug.Log("No currencies to be had");
					}
				});
			} else {
				Debug.Log("MS sync money is not logged in to Facebook");
			}
		}
	}
	
	/// <summary>
	/// Fetches the remote balances and takes one of three paths: update matching entries, upload
	/// missing currencies, or do a first upload when the list is null. When the result itself is
	/// null, nothing is uploaded.
	/// </summary>
	private static void internalSync(Action<bool> completionhandler) {
		Debug.Log("MS sync money get user balance");
		MegatroidW3iHandler.GP_GetAppUserBalanceR(delegate(GamesPlatform.GetAppUserBalanceResultDCv1 balance) 
        {
			bool doneSomething = false;
			Debug.Log("got balance result");
            if (balance != null)
            {
				Debug.Log("balance is not null");
                if (balance.appUserBalance != null)
                {
					Debug.Log("List of balances is not null");
					bool spacebucksExisted = false;
					bool creditsExisted = false;
                    foreach (GamesPlatform.AppUserBalanceDCv1 b in balance.appUserBalance)
                    {
						// Example: a remote balance of 120 and 30 pending gives PremiumCash 150.
						// It uploads 150 with 30 as the amount and sets the counter to 0.
						if(b.currencyId == Local.SpacebucksID) {
							Debug.Log("balance is spacebucks");
							int OldPremiumBalance = 0;
							OldPremiumBalance = (int)b.currentBalance;
									GUIAccess.PremiumCash = OldPremiumBalance + Local.SpacebucksEarnedSinceLastSync;
									Debug.Log("upload new spacebucks balance");
									MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.PremiumCash, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)Local.SpacebucksEarnedSinceLastSync, MegatroidW3iHandler.latestUserID, b.currencyId, "Regular Sync");
									Local.SpacebucksEarnedSinceLastSync = 0;
									PlayerPrefs.SetInt("SpacebucksEarnedSinceLastSync", 0);
									doneSomething = true;
									spacebucksExisted = true;
						} else if(b.currencyId == Local.CreditsID) {
							Debug.Log("balance is credits");
							int OldCreditsBalance = 0;
							OldCreditsBalance = (int)b.currentBalance;

									GUIAccess.SpaceDollars = OldCreditsBalance + Local.CreditsEarnedSinceLastSync;
									Debug.Log("upload new credits balance");
									MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.SpaceDollars, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)Local.CreditsEarnedSinceLastSync, MegatroidW3iHandler.latestUserID, b.currencyId, "Regular Sync");
									Local.CreditsEarnedSinceLastSync = 0;
									PlayerPrefs.SetInt("CreditsEarnedSinceLastSync", 0);
									doneSomething = true;
									creditsExisted = true;
						}
                    }

					// With no remote entry for the Spacebucks id, the local PremiumCash is
					// uploaded as both the balance and the amount. The pending counter is cleared
					// without being added.
					if(!spacebucksExisted) {
						Debug.Log("somehow spacebucks did not exist, uploading");
						MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.PremiumCash, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)GUIAccess.PremiumCash, MegatroidW3iHandler.latestUserID, Local.SpacebucksID, "Notfound Sync");
						Local.SpacebucksEarnedSinceLastSync = 0;
						PlayerPrefs.SetInt("SpacebucksEarnedSinceLastSync", 0);
						doneSomething = true;
					}
					
					// Same fallback for Credits, using GUIAccess.SpaceDollars.
					if(!creditsExisted) {
						Debug.Log("somehow creits did not exist, uploading");
						MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.SpaceDollars, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)GUIAccess.SpaceDollars, MegatroidW3iHandler.latestUserID, Local.CreditsID, "Notfound sync");
						Local.CreditsEarnedSinceLastSync = 0;
						PlayerPrefs.SetInt("CreditsEarnedSinceLastSync", 0);
						doneSomething = true;
					}
                }
                else
                {
					// A null balance list is treated as a first sync. Both local totals are
					// uploaded and both counters are cleared.
					Debug.Log("but list of balances is null, fuck everything");
						MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.PremiumCash, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)GUIAccess.PremiumCash, MegatroidW3iHandler.latestUserID, Local.SpacebucksID, "First Sync");

						MegatroidW3iHandler.GP_PutAppUserBalance((decimal)GUIAccess.SpaceDollars, System.DateTime.Now, MegatroidW3iHandler.latestUserID, (decimal)GUIAccess.SpaceDollars, MegatroidW3iHandler.latestUserID, Local.CreditsID, "First Sync");
						Local.SpacebucksEarnedSinceLastSync = 0;
						PlayerPrefs.SetInt("SpacebucksEarnedSinceLastSync", 0);
						Local.CreditsEarnedSinceLastSync = 0;
						PlayerPrefs.SetInt("CreditsEarnedSinceLastSync", 0);

					doneSomething = true;
					Debug.Log("If you can read this message, nothing bad happened");
                }
            }
			// doneSomething is false only when the balance result itself was null.
			if(completionhandler != null) {
				completionhandler(doneSomething);
			}
        });
	}
	
	/// <summary>
	/// If no instance exists yet, earnings are dropped. Otherwise they are saved to PlayerPrefs at
	/// once, so they persist until the next successful sync.
	/// </summary>
	public static void AddEarnedSpacebucks(int spacebucks) {
		if(Local != null) {
			Local.SpacebucksEarnedSinceLastSync += spacebucks;
			PlayerPrefs.SetInt("SpacebucksEarnedSinceLastSync", Local.SpacebucksEarnedSinceLastSync);
		}
	}
	
	public static void AddEarnedCredits(int credits) {
		if(Local != null) {
			Local.CreditsEarnedSinceLastSync += credits;
			PlayerPrefs.SetInt("CreditsEarnedSinceLastSync", Local.CreditsEarnedSinceLastSync);
		}
	}

	/// <summary>
	/// Entry point for the login button. It does nothing while already logged in and needs a
	/// platform session first.
	/// </summary>
	public void LogMeIn() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS login check session");
			if(!GamesPlatform.instance.hasSession) {
				Debug.Log("MS login no session");
				Debug.Log("MS login could not start session");
				loggedIn = false;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_1, "Can't sync right now. Try again later.");
				return;
			}

			Debug.Log("MS login has GP session");
			if(loggedIn == false) {
				Debug.Log("MS not logged in");
				if(MegatroidFacebookHandler.FacebookSessionValid() == false) {
					Debug.Log("MS no Facebook session, attempting login");
					// The result comes back through the facebookLogin or facebookLoginFailed event
					// handlers.
					MegatroidFacebookHandler.LoginWithOurDesiredPermissions();
				} else {
					Debug.Log("MS has Facebook, call OnUserLoggedIn");
					OnUserLoggedIn();
				}
			}
		}
	}
	
	/// <summary>
	/// Subscribed to loginSucceededEvent. It goes on to the same user lookup as LogMeIn.
	/// </summary>
	private void facebookLogin() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS Facebook login event, call OnUserLoggedIn");
			OnUserLoggedIn();
		}
	}
	
	/// <summary>
	/// Matches the Facebook token to a platform user. On success it marks the user logged in and
	/// syncs at once.
	/// </summary>
	private void OnUserLoggedIn() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS OULI check GP session");
			if(!GamesPlatform.instance.hasSession) {
				Debug.Log("MS OULI no GP session");
				Debug.Log("MS OULI could not start GP session");
				loggedIn = false;
				LoginButton.SetToggleState("OUT");
				return;
			}

			Debug.Log("MS OULI has GP session");
			// If the Facebook session is not valid, nothing happens here and the button keeps its
			// state.
			if(MegatroidFacebookHandler.FacebookSessionValid() && GamesPlatform.instance.hasSession) {
				Debug.Log("MS OULI has Facebook session, attempting to get GP Facebook user");
				MegatroidW3iHandler.GP_GetFacebookAppUserLogin(MegatroidFacebookHandler.FacebookAccessToken(), delegate(bool gotUser) {
					if(gotUser) {
						loggedIn = true;
						LoginButton.SetToggleState("IN");
						SyncMoney();
					} else {
						loggedIn = false;
						LoginButton.SetToggleState("OUT");
					}
				});
			}
		}
	}
	
	/// <summary>
	/// The error text is ignored. Any platform session is logged out, so the next login starts
	/// fresh.
	/// </summary>
	private void facebookLoginFailed(string error) {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS could not login to facebook");
			loggedIn = false;
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_1, "Can't log in right now. Try again later.");
			if(GamesPlatform.instance.hasSession) {
				MegatroidW3iHandler.GP_GetAppUserLogout();
			}
			LoginButton.SetToggleState("OUT");
		}
	}
	
	/// <summary>
	/// Clears loggedIn, which stops the periodic sync, and logs out of the platform session if one
	/// exists.
	/// </summary>
	private void facebookDidLogoutEvent() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS logged out of Facebook");
			loggedIn = false;
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_1, "You were logged out from Facebook.");

			if(GamesPlatform.instance.hasSession) {
				MegatroidW3iHandler.GP_GetAppUserLogout();
			}
			LoginButton.SetToggleState("OUT");
		}
	}
	
	/// <summary>
	/// Handled the same way as a logout, with the same message shown to the user.
	/// </summary>
	private void facebookSessionInvalidatedEvent() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS Facebook session invalidated");
			loggedIn = false;
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_1, "You were logged out from Facebook.");

			if(GamesPlatform.instance.hasSession) {
				MegatroidW3iHandler.GP_GetAppUserLogout();
			}
			LoginButton.SetToggleState("OUT");
		}
	}

	/// <summary>
	/// Uses the same check as OnDisable. The login and sync are asynchronous, so this only starts
	/// them.
	/// </summary>
	void OnApplicationQuit() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("MS app quit");
			if(MegatroidFacebookHandler.FacebookSessionValid()) {
				if(GamesPlatform.instance.hasSession) {
					Debug.Log("MS quit can sync");
					MegatroidW3iHandler.GP_GetFacebookAppUserLogin(MegatroidFacebookHandler.FacebookAccessToken(), delegate(bool gotUser) {
						if(gotUser) {
							loggedIn = true;
							LoginButton.SetToggleState("IN");
							SyncMoney();
						} else {
							loggedIn = false;
							LoginButton.SetToggleState("OUT");
						}
					});
				}
			}
		}
	}
}
