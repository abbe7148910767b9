// Stand-in for the Swrve analytics component: events are kept in memory and printed, never sent.
using System.Collections.Generic;
using UnityEngine;

public class SwrveComponent : MonoBehaviour
{
	public static SwrveComponent Local;
	public static readonly List<string> EventsForHost = new List<string>();

	void Awake() { Local = this; }

	static void Keep(string evt)
	{
		EventsForHost.Add(evt);
		Debug.Log("[Swrve stand-in] " + evt);
	}

	public void Swrve_AddSessionStart() { Keep("session_start"); }
	public void Swrve_AddSessionEnd() { Keep("session_end"); }
	public void Swrve_AddNamedEvent(string name, string payload) { Keep("event " + name + " " + payload); }
	public void Swrve_AddUserUpdateEvent(string attributes) { Keep("user " + attributes); }
	public void Swrve_AddPurchaseItemEvent(string item, string currency, int cost, int quantity) { Keep("purchase " + item + " " + currency + " " + cost + " x" + quantity); }
	public void Swrve_AddBuyInEvent(string rewardCurrency, string currency, int amount, double localCost, string localCurrency) { Keep("buy_in " + rewardCurrency + " " + currency + " " + amount + " " + localCost + " " + localCurrency); }
	public void Swrve_AddCurrencyGivenEvent(string currency, int amount) { Keep("currency_given " + currency + " " + amount); }
	public void Swrve_PostEvents(string userId, int appVersion) { Keep("post " + userId + " v" + appVersion + ": not sent"); }
}
