// Stand-in for the Unity engine's object model (Unity is not here): GameObject with its components and
// Transform tree, SetActive with OnEnable/OnDisable, AddComponent, Find, Instantiate and Destroy, done for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object obj) { if ((object)obj != null) Host.destroyQueue.Add(obj); }

		/// <summary>
		/// Does nothing here; Unity keeps the object alive across level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Cloner.Clone(source, position, rotation);
			if (original is GameObject) return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		/// <summary>Host-facing: makes a new active object at the scene's root, as a scene would hold it.</summary>
		public GameObject(string name) { this.name = name; all.Add(this); components.Add(new Transform { gameObjectRef = this }); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Renderer renderer { get { return Need<Renderer>(); } }
		public AudioSource audio { get { return Need<AudioSource>(); } }
		public Animation animation { get { return Need<Animation>(); } }
		public Rigidbody rigidbody { get { return Need<Rigidbody>(); } }
		/// <summary>
		/// A missing collider is added as a BoxCollider here; Unity's collider shortcut gives null.
		/// </summary>
		public Collider collider { get { return GetComponent<Collider>() ?? AddComponent<BoxCollider>(); } }
		public ParticleSystem particleSystem { get { return Need<ParticleSystem>(); } }
		public Camera camera { get { return Need<Camera>(); } }

		// The engine's shortcut members: a blank placeholder component where the scene left none.
		T Need<T>() where T : Component { return GetComponent<T>() ?? AddComponent<T>(); }

		/// <summary>Host-facing: adds a component, calling Awake and OnEnable when the object is active.</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = this;
			Cloner.FillSerializedFields(c);
			components.Add(c);
			if (activeInHierarchy) Host.Wake(c);
			return c;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class
		{
			return Tree(false).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree(bool onlyActive)
		{
			if (onlyActive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree(onlyActive)) yield return g;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in all.ToArray())
			{
				if (g.name != path[path.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = path.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		public void SendMessage(string methodName) { Messages.Send(new[] { this }, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(new[] { this }, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Messages.Send(chain, methodName, value, value != null, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Send(Tree(true).ToList(), methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(Tree(true).ToList(), methodName, value, true, options); }
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }

		public Renderer renderer { get { return gameObjectRef.renderer; } }
		public AudioSource audio { get { return gameObjectRef.audio; } }
		public Animation animation { get { return gameObjectRef.animation; } }
		public Rigidbody rigidbody { get { return gameObjectRef.rigidbody; } }
		public Collider collider { get { return gameObjectRef.collider; } }
		public Camera camera { get { return gameObjectRef.camera; } }

		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T GetComponent<T>() where T : class { return gameObjectRef.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObjectRef.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value) { gameObjectRef.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObjectRef != null && gameObjectRef.activeInHierarchy && this is MonoBehaviour)
					Messages.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentRef;
		Vector3 local;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentRef; }
			set
			{
				Vector3 world = position;
				Quaternion worldRotation = rotation;
				bool was = gameObject.activeInHierarchy;
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
				position = world;
				rotation = worldRotation;
				if (was != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, !was);
			}
		}

		Vector3 lossyScale { get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); } }

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position
		{
			get { return parentRef == null ? local : parentRef.position + parentRef.rotation * Vector3.Scale(parentRef.lossyScale, local); }
			set
			{
				if (parentRef == null) { local = value; return; }
				Vector3 s = parentRef.lossyScale;
				Vector3 v = Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position);
				local = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	// Instantiate's copy, and the serializer's filling of empty fields when a component is added.
	static class Cloner
	{
		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					foreach (FieldInfo f in Fields(pair.Key.GetType()))
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
			foreach (GameObject g in copy.Tree(true))
				foreach (Component c in g.components.ToArray()) Host.Wake(c);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.SetActive(source.activeSelf);
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localEulerAngles = source.transform.localEulerAngles;
			g.transform.localScale = source.transform.localScale;
			if (parent != null) { g.transform.parentRefSet(parent); }
			foreach (Component c in source.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectRef = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static void parentRefSet(this Transform t, Transform parent)
		{
			Vector3 l = t.localPosition;
			Vector3 e = t.localEulerAngles;
			t.parent = parent;
			t.localPosition = l;
			t.localEulerAngles = e;
		}

		// Every instance field a component carries, from the game's classes and the stand-ins alike.
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			// Private and NonSerialized fields are copied too; Unity's Instantiate copies only
			// serialized fields and leaves the rest as the constructor sets them.
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			// Delegates and enumerators are shared with the original here; Unity does not
			// serialize them, so its clone gets none.
			if (value is Object || value is Delegate || value is IEnumerator) return value;
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				map[value] = a;
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				map[value] = list;
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			if (value.GetType().IsSerializable && !value.GetType().IsValueType && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				object c = Activator.CreateInstance(value.GetType());
				map[value] = c;
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(c, CopyValue(f.GetValue(value), map));
				return c;
			}
			return value;
		}

		internal static void FillSerializedFields(object target) { Fill(target, 0); }

		static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (depth < 4 && t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					Fill(v, depth + 1);
					f.SetValue(target, v);
				}
			}
		}
	}
}
