// Stand-in for the Lumos analytics service plug-in (not here): an event is logged; nothing is sent.
using UnityEngine;

public static class Lumos
{
	public static void Event(string name)
	{
		Debug.Log("Lumos event: " + name);
	}

	public static void Event(string name, bool repeatable)
	{
		Debug.Log("Lumos event: " + name);
	}

	public static void Event(string name, float value)
	{
		Debug.Log("Lumos event: " + name + " = " + value);
	}
}
