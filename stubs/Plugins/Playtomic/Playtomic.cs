// Stand-in for the Playtomic API: logging is printed, never sent; GameVars holds only what a test sets.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Playtomic
{
	public static readonly Playtomic_Log Log = new Playtomic_Log();
	public static readonly Playtomic_GameVars GameVars = new Playtomic_GameVars();

	public static void Initialize(int swfId, string guid, string apiKey) { Log.Keep("Initialize " + swfId); }
}

public class Playtomic_Log
{
	internal void Keep(string call)
	{
		Debug.Log("[Playtomic stand-in] " + call);
	}

	public void View() { Keep("View"); }
	public void Freeze() { Keep("Freeze"); }
}

public class Playtomic_GameVars
{
	// What Load() will find; null: the service answers nothing.
	public static Dictionary<string, string> ValuesForHost;
	readonly Dictionary<string, Playtomic_Response> mResponses = new Dictionary<string, Playtomic_Response>();

	/// <summary>
	/// Finishes in its first step without waiting, while Playtomic's Load waits on a web request
	/// before its response is ready.
	/// </summary>
	public IEnumerator Load()
	{
		Playtomic_Response r = new Playtomic_Response();
		if (ValuesForHost != null) { r.Success = true; r.Data = new Dictionary<string, string>(ValuesForHost); }
		else { r.ErrorCode = 1; r.ErrorDescription = "GameVars unavailable"; }
		mResponses["Load"] = r;
		yield break;
	}

	public Playtomic_Response GetResponse(string method)
	{
		Playtomic_Response r;
		return mResponses.TryGetValue(method, out r) ? r : new Playtomic_Response { ErrorCode = 1, ErrorDescription = "no " + method + " yet" };
	}
}

public class Playtomic_Response
{
	public bool Success;
	public int ErrorCode;
	public string ErrorDescription = "";
	public Dictionary<string, string> Data = new Dictionary<string, string>();
}
