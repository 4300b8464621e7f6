// The host's part for the tests: an empty scene, a fresh PlayerPrefs file, and objects made as a scene holds them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share statics (Host and the managers' fields), which is why parallel runs are disabled
/// above.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Each test gets a fresh prefs file, deleted in Dispose, so saved values never carry over.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Host.Reset();
		Host.echo = false;
		PlayerPrefs.path = prefs;
		PlayerPrefs.Reload();
		gameManager.gamePaused = false;
		control.eating = control.bitePause = false; // statics a test may leave mid-meal or mid-shake
		cameraShake.shake = false;
		Array.Clear(saveDataManager.upgradeStatus, 0, saveDataManager.upgradeStatus.Length);   // the save as read, before any GetData
		Array.Clear(saveDataManager.passivesStatus, 0, saveDataManager.passivesStatus.Length);
		// A fixed seed makes every roll in a test repeat from run to run.
		UnityEngine.Random.seed = 1;
	}

	public void Dispose() { File.Delete(prefs); }

	/// <summary>An active object with these components, added in order (Awake and OnEnable run as each is added).</summary>
	protected static GameObject Make(string name, params Type[] components)
	{
		GameObject g = new GameObject(name);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	protected static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		// The components wake before the parent is set, so an Awake sees no parent.
		GameObject g = Make(name, components);
		g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>An inactive object to wire up before it wakes, as a scene is loaded.</summary>
	protected static GameObject Sleeping(string name, params Type[] components)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	protected static bool Logged(string line) { return Host.log.Contains(line); }
	protected static bool LoggedStart(string start) { return Host.log.Any(l => l.StartsWith(start)); }
	protected static string Errors() { return string.Join("\n", Host.log.Where(l => l.StartsWith("Error:"))); }
}
