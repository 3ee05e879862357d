// Stand-in for Unity's player loop, Time, Input and Debug: the host (a console program or a test) builds
// a scene, says which keys are held, and runs it one 0.02 s frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// Only these keys exist here, and their numeric values are not Unity's, where Space is 32;
	/// names parse the same.
	/// </summary>
	public enum KeyCode
	{
		None, Space, LeftShift, RightShift, UpArrow, DownArrow, LeftArrow, RightArrow, Return, Escape,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Unlike Unity, where deltaTime varies per frame, every frame here lasts exactly 0.02 s,
		/// and fixedDeltaTime cannot be set.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output instead of Unity's console.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

		static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		// Raw axes: Horizontal is D or right arrow against A or left arrow, Vertical W or up against S or down.
		public static float GetAxis(string axis)
		{
			// Unity smooths keyboard axes by default; here the value jumps straight to -1, 0 or 1.
			if (axis == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
			if (axis == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
			throw new ArgumentException("Input Axis " + axis + " is not set up.");
		}

		static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
		{
			return (GetKey(plus) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus) || GetKey(minus2) ? 1f : 0f);
		}
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<KeyCode> nextHeld = new HashSet<KeyCode>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Empties the scene and starts the clock again.
		public static void NewScene()
		{
			objects.Clear();
			coroutines.Clear();
			Physics.contacts.Clear();
			Input.held.Clear();
			Input.before.Clear();
			nextHeld.Clear();
			Time.time = 0;
		}

		// The keys held from the next frame on.
		public static void Hold(IEnumerable<KeyCode> keys) { nextHeld = new HashSet<KeyCode>(keys); }

		public static void Frame()
		{
			Input.before = Input.held;
			Input.held = new HashSet<KeyCode>(nextHeld);

			for (List<MonoBehaviour> fresh; (fresh = Behaviours(false).FindAll(b => !b.awoken)).Count > 0;)
				foreach (MonoBehaviour b in fresh) { b.awoken = true; Call(b, "Awake"); }
			for (List<MonoBehaviour> fresh; (fresh = Behaviours(true).FindAll(b => !b.started)).Count > 0;)
				foreach (MonoBehaviour b in fresh) { b.started = true; Call(b, "Start"); }

			CallAll("FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
			CallAll("Update");

			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.owner.gameObject.activeInHierarchy && Time.time + 1e-4f >= c.resumeAt) Advance(c);
			coroutines.RemoveAll(c => c.done);

			foreach (Animation a in Components<Animation>()) a.Step(Time.deltaTime);

			CallAll("OnPreRender");
			CallAll("OnPostRender");
			Time.time += Time.deltaTime;
		}

		internal static void Advance(Coroutine c)
		{
			if (!c.routine.MoveNext()) { c.done = true; return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime);
		}

		internal static List<T> Components<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject o in objects.ToArray())
				if (o.activeInHierarchy) found.AddRange(o.GetComponents<T>());
			return found;
		}

		static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			return Components<MonoBehaviour>().FindAll(b => b.enabled || !enabledOnly);
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in Behaviours(true))
				if (b.gameObject.activeInHierarchy && b.enabled) Call(b, method);
		}

		static void Call(MonoBehaviour b, string name)
		{
			string key = b.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) methods[key] = m = Messages.Find(b.GetType(), name, 0);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
