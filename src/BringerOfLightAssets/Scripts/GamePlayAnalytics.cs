/*
 * Exposes static analytics entry points and static event lists; Send goes through the component
 * stored in Local, which forces a garbage collection and runs LSend 0.3 seconds later via Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayAnalytics : MonoBehaviour
{
	private static List<GPABase> mAnalytics = new List<GPABase>();
	private static List<GPADeath> mDeaths = new List<GPADeath>();
	private static List<GPADamageEvent> mDamageEvents = new List<GPADamageEvent>();
	private static List<Vector2> mGlobalDeathPoints = new List<Vector2>();
	private static List<HeatMapPoint> mHeatMapCache = new List<HeatMapPoint>();
	
	private static GamePlayAnalytics Local;
	
	private void Awake()
	{
		// The last instance to wake replaces any earlier one.
		Local = this;
	}

	public static void DamageToPlayer(string source, float damage)
	{
	}

	public static void Death(string pieceName, string killingBlow, Vector2 globalPos, Vector2 localPos)
	{
	}
	
	public static void StageComplete(float clearTime, int deaths, float collectedRatio, int collectedTotal, int earnedTotal)
	{
	}
	
	public static void StageQuit(float quitTime, int deaths)
	{
	}
	
	private static void AddDeaths(bool clearedStage)
	{
	}
	
	public static void Send()
	{
		// Before any instance has woken, Local is null and Send does nothing.
		if (Local != null)
			Local.InvokeSend();
	}
	
	private void InvokeSend()
	{
		System.GC.Collect();
		// Invoke looks the method up by its name string, so renaming LSend silently stops this
		// call.
		Invoke("LSend", 0.3f);
	}
	
	private void LSend()
	{
		
	}
}
