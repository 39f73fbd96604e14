// Stand-in for the game's analytics service (Flurry-style logEvent): no network, each event is printed as an "analytics" line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Analytics
{
	public static void logEvent(string name)
	{
		Host.Print("analytics", name);
	}

	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		Host.Print("analytics", name + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
