// Stand-in for the Unity engine's built-in components (Unity is not here). Renderer, audio, particles,
// Animation, camera and text keep the state the game sets and reads; clips are blank placeholders that end
// one frame after they are played. Physics has no world: queries hit nothing and the host delivers contacts.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		/// <summary>
		/// Only _Color is stored here; Unity keeps any named property, so other names are lost.
		/// </summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
	}

	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class PhysicMaterial : Object { public float bounciness; }

	public class Renderer : Behaviour
	{
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// <summary>
		/// A box at the position sized by localScale alone; Unity's bounds come from the mesh in
		/// world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.localScale)); } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		/// <summary>Host-facing: the screen's size in pixels.</summary>
		public static float screenWidth = 1024, screenHeight = 768;
		/// <summary>
		/// Uses the fixed screen size and ignores the camera's own viewport rectangle, which Unity
		/// takes into account.
		/// </summary>
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / screenWidth, p.y / screenHeight, p.z); }
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1, volume = 1;
		/// <summary>Host-facing: the clips played so far.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
		/// <summary>
		/// Stop does nothing here; Unity halts the playing clip.
		/// </summary>
		public void Stop() { }
	}

	public class AnimationState
	{
		public float length, speed = 1, time;
	}

	public class Animation : Behaviour
	{
		internal static readonly List<Animation> ending = new List<Animation>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, string[]> events = new Dictionary<string, string[]>();
		string clipName = "";
		int endFrame;

		/// <summary>Host-facing: the clip's events (function names, in order) that it sends to its object as its frame ends,
		/// as the scene's clip holds them. The first clip given is the default one that Play() plays.</summary>
		public void SetClipEvents(string name, params string[] functions)
		{
			events[name] = functions;
			if (clipName == "") clipName = name;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
		}
		public bool isPlaying { get { return Time.frameCount < endFrame; } }
		public bool IsPlaying(string name) { return isPlaying && clipName == name; }
		public void Play() { Play(clipName); }
		public void Play(string name)
		{
			clipName = name;
			endFrame = Time.frameCount + 1;
			if (events.ContainsKey(name) && !ending.Contains(this)) ending.Add(this);
		}
		public void PlayQueued(string name) { if (!isPlaying) clipName = name; endFrame = Math.Max(endFrame, Time.frameCount) + 1; }
		public void Stop() { endFrame = 0; ending.Remove(this); }

		// Each clip with events that has run its frame sends them to its object, in order.
		internal static void SendEvents()
		{
			foreach (Animation a in ending.ToArray())
			{
				if (a.isPlaying) continue;
				ending.Remove(a);
				string[] functions;
				if (a.destroyed || !a.gameObject.activeInHierarchy || !a.events.TryGetValue(a.clipName, out functions)) continue;
				foreach (string f in functions) a.gameObject.SendMessage(f);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float duration, emissionRate, playbackSpeed = 1;
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { isPaused = true; }
		/// <summary>
		/// Clear and Emit do nothing here; Unity removes or spawns particles.
		/// </summary>
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider { public Vector3 center; }
	public class SphereCollider : Collider { public Vector3 center; }
	public class CapsuleCollider : Collider { public float radius; }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		/// <summary>
		/// Forces and torques are dropped, so velocity changes only when code sets it; Unity's
		/// physics step would change it.
		/// </summary>
		public void AddForce(Vector3 force) { }
		public void AddForce(float x, float y, float z) { }
		public void AddTorque(float x, float y, float z) { }
		public void AddRelativeTorque(Vector3 torque) { }
		public void AddRelativeTorque(float x, float y, float z) { }
		public void AddExplosionForce(float force, Vector3 position, float radius) { }
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public RaycastHit[] SweepTestAll(Vector3 direction, float distance) { return new RaycastHit[0]; }
	}

	public struct ContactPoint { public Vector3 normal; }

	public class Collision
	{
		/// <summary>Host-facing: a contact with that collider, touching along the normal.</summary>
		public Collision(Collider other, Vector3 normal = default(Vector3)) { collider = other; contacts = new[] { new ContactPoint { normal = normal } }; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint[] contacts { get; private set; }
	}

	// No physics world: every query hits nothing.
	public static class Physics
	{
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static void IgnoreLayerCollision(int a, int b) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
		public static bool Linecast(Vector3 start, Vector3 end) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }
	}

	// A real HTTP GET; with no network its text is empty and error is set.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly System.Threading.Tasks.Task<string> request;

		public WWW(string url) { request = client.GetStringAsync(url); }
		internal bool isDone { get { return request.IsCompleted; } }
		public string text { get { return isDone && request.Status == System.Threading.Tasks.TaskStatus.RanToCompletion ? request.Result : ""; } }
		public string error { get { return isDone && request.Exception != null ? request.Exception.GetBaseException().Message : null; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	/// <summary>
	/// The type is ignored: AddComponent here does not add the required component, which Unity
	/// adds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
