// Not a plugin: the record the service stand-ins below keep of calls that would reach a device or a server (for the host and tests).
using System.Collections.Generic;
using UnityEngine;

public static class PluginCalls
{
	public static readonly List<string> Calls = new List<string>();

	public static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("[plugin stand-in] " + call);
	}
}
