// Stand-in for the Unity engine's scripting runtime (Unity is not here): messages sent by name through
// reflection, coroutines and InvokeRepeating on the player's clock, done for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || m.ReturnType != typeof(IEnumerator)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, null); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitFor;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Step(co);
			return co;
		}

		// Runs the routine to its next yield and notes what it waits for.
		internal static void Step(Coroutine co)
		{
			object current;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
				current = co.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogError(Messages.Describe(e));
				Finish(co);
				return;
			}
			co.waitFor = null;
			co.resumeTime = 0;
			co.resumeFrame = 0;
			if (current is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is IEnumerator)
			{
				Coroutine child = Start(co.owner, (IEnumerator)current, null);
				if (child != null && !child.done) co.waitFor = child; else co.resumeFrame = Time.frameCount + 1;
			}
			else if (current is Coroutine || current is WWW) co.waitFor = current;
			else co.resumeFrame = Time.frameCount + 1;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			foreach (Coroutine parent in running.Where(c => c.waitFor == co).ToArray()) Step(parent);
		}

		internal static bool Ready(Coroutine co)
		{
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
			return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
		}

		internal static void RunFrame()
		{
			foreach (Coroutine co in running.ToArray())
				if (!co.done && running.Contains(co) && Ready(co)) Step(co);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in running.Where(c => c.owner == owner && (methodName == null || c.methodName == methodName)).ToArray())
			{
				co.done = true;
				running.Remove(co);
			}
		}
	}

	static class Messages
	{
		static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Named(Type type, string name)
		{
			MethodInfo[] found;
			string key = type.FullName + ":" + name;
			if (!cache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
				cache[key] = found = list.ToArray();
			}
			return found;
		}

		// The method a message of that name reaches: one that takes the argument where one is sent, else one that takes none.
		internal static MethodInfo Find(Type type, string name, bool withValue)
		{
			MethodInfo[] methods = Named(type, name);
			return methods.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? methods.FirstOrDefault();
		}

		internal static void Call(Component c, string name) { Invoke((MonoBehaviour)c, name, null, false); }

		internal static bool Invoke(MonoBehaviour target, string name, object value, bool withValue)
		{
			MethodInfo m = Find(target.GetType(), name, withValue);
			if (m == null) return false;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				if (!withValue && ps[0].ParameterType.IsValueType)
				{
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ". Calling function " + name + " with no parameters but the function requires 1.");
					return true;
				}
				args = new[] { Convert(value, ps[0].ParameterType) };
				if (args[0] == null && value != null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ". Calling function " + name + " with a " + value.GetType().Name + " but the function takes a " + ps[0].ParameterType.Name + ".");
					return true;
				}
			}
			try
			{
				object result = m.Invoke(target, args);
				// Any message that returns IEnumerator, Update included, starts a coroutine here,
				// whereas Unity does not accept Update as a coroutine.
				if (result is IEnumerator) Coroutines.Start(target, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e) { Debug.LogError(Describe(e.InnerException)); }
			return true;
		}

		// As reflection passes it: the value itself, or a primitive widened (int to float and the like).
		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (!value.GetType().IsPrimitive || !type.IsPrimitive) return null;
			try
			{
				object widened = System.Convert.ChangeType(value, type);
				return System.Convert.ChangeType(widened, value.GetType()).Equals(value) && Width(type) > Width(value.GetType()) ? widened : null;
			}
			catch (InvalidCastException) { return null; }
		}

		static int Width(Type t)
		{
			return t == typeof(double) ? 9 : t == typeof(float) ? 8 : t == typeof(long) || t == typeof(ulong) ? 7 : t == typeof(int) || t == typeof(uint) ? 5 : t == typeof(short) || t == typeof(ushort) || t == typeof(char) ? 3 : 1;
		}

		internal static string Describe(Exception e) { return e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace; }

		internal static void Send(IList<GameObject> targets, string name, object value, bool withValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					received |= Invoke(mb, name, value, withValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
