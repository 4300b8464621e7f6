// Stand-in for the SmartPool object-pool plug-in (not here): pools by name. The host registers a prefab under a
// pool name; Spawn activates a free copy or instantiates a new one beside the prefab (under the same parent);
// Despawn deactivates it.
// A class (not static) because the game also uses SmartPool as a component and field type.
using System.Collections.Generic;
using UnityEngine;

public class SmartPool : MonoBehaviour
{
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	static readonly Dictionary<string, List<GameObject>> copies = new Dictionary<string, List<GameObject>>();

	/// <summary>Host-facing: the prefab the pool named poolName copies.</summary>
	public static void Register(string poolName, GameObject prefab)
	{
		prefabs[poolName] = prefab;
		if (!copies.ContainsKey(poolName)) copies[poolName] = new List<GameObject>();
	}

	/// <summary>Host-facing: forget all pools (the copies stay in the scene).</summary>
	public static void Clear()
	{
		prefabs.Clear();
		copies.Clear();
	}

	public static GameObject Spawn(string poolName)
	{
		GameObject prefab;
		if (poolName == null || !prefabs.TryGetValue(poolName, out prefab))
		{
			Debug.LogError("SmartPool: no pool named " + poolName);
			return null;
		}
		List<GameObject> list = copies[poolName];
		list.RemoveAll(copy => !copy);   // destroyed copies
		foreach (GameObject copy in list)
		{
			if (!copy.activeSelf)
			{
				copy.SetActive(true);
				return copy;
			}
		}
		GameObject made = (GameObject)Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
		made.name = poolName;
		made.transform.parent = prefab.transform.parent;
		made.SetActive(true);
		list.Add(made);
		return made;
	}

	public static void Despawn(GameObject obj)
	{
		if (obj) obj.SetActive(false);
	}
}
