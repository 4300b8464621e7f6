// The start: builds the opening scene and runs the player's frames, one input line at a time.
// A line is a key name pressed for one frame (A, S, RightArrow), "click TEXT" for a GUI button,
// "wait SECONDS", or "touch NAME OTHER" (OnTriggerEnter between two named objects' colliders).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		OpeningScene.Build();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			float seconds;
			if (words.Length == 0) Console.WriteLine("(empty line skipped)");
			else if (words[0] == "click" && words.Length == 2) { Host.Click(words[1]); Host.Frame(); }
			else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) Host.Wait(seconds);
			else if (words[0] == "touch" && words.Length == 2 && Touch(words[1].Split(' '))) Host.Frame();
			else if (words.Length == 1 && Enum.IsDefined(typeof(KeyCode), words[0]) && words[0] != "None") { Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[0])); Host.Frame(); }
			else Console.WriteLine("(unknown input skipped: " + line.Trim() + ")");
		}
	}

	static bool Touch(string[] names)
	{
		GameObject a = names.Length == 2 ? GameObject.Find(names[0]) : null;
		GameObject b = names.Length == 2 ? GameObject.Find(names[1]) : null;
		if (a == null || b == null) return false;
		Host.Contact("OnTriggerEnter", a, b);
		return true;
	}
}
