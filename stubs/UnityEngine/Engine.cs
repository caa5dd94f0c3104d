// Stand-in for the Unity engine's player loop, not a Unity API: the host (the console player, or a test) registers a
// builder for each scene and runs frames; the engine loads scenes, sends the scripts' messages by name (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy, OnPostRender) and runs their coroutines in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string activeScene;
		public static int loadCount, frameCount;
		// Tests set it so that a script's exception fails them; the player prints it and goes on, as Unity does.
		public static bool throwErrors;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		// Each key pressed, with the frame it goes down at and the frame it is let go at.
		internal static readonly Dictionary<string, (int down, int up)> keys = new Dictionary<string, (int, int)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static string pendingScene;
		static bool loading;

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		public static void Press(string key, int frames = 1) { keys[key.ToLowerInvariant()] = (frameCount, frameCount + frames); }

		internal static void RequestLoad(string scene) { pendingScene = scene; }

		public static void Load(string scene)
		{
			pendingScene = null;
			if (!scenes.ContainsKey(scene))
			{
				Debug.Log("Scene '" + scene + "' couldn't be loaded: it is not in the build");
				return;
			}
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.keep)) Destroy(go);
			int first = objects.Count;
			activeScene = scene;
			loadCount++;
			loading = true;
			try { scenes[scene](); }
			finally { loading = false; }
			foreach (GameObject go in objects.Skip(first).ToList())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Wake(b);
		}

		// Leaves nothing behind: for a new start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null)) Destroy(go);
			coroutines.Clear();
			keys.Clear();
			pendingScene = null;
			Time.now = 0;
		}

		public static void Frame()
		{
			if (pendingScene != null) Load(pendingScene);
			WWW.WaitAll();
			List<MonoBehaviour> live = Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live)
				if (Live(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in live) if (Live(b) && b.started) Send(b, "Update");
			Resume(false);
			Resume(true);
			foreach (MonoBehaviour b in live) if (Live(b)) Send(b, "OnPostRender");
			Time.now += Time.deltaTime;
			frameCount++;
		}

		static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Wake(MonoBehaviour b)
		{
			if (loading) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b && b.enabled) Send(b, "OnEnable");
		}

		internal static void Activated(GameObject go, bool active)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (active) Wake(b);
				else if (b.enabled && !loading) Send(b, "OnDisable");
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Activated(child.gameObject, active);
		}

		/// <summary>
		/// The object goes at once, with OnDisable and OnDestroy sent during the call and the
		/// object removed from the list and from its parent; Unity's Object.Destroy holds the
		/// actual destruction until after the current frame's Update loop.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) Destroy(child.gameObject);
				if (go.activeInHierarchy) Activated(go, false);
				go.transform.parent = null;
				objects.Remove(go);
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
					c.destroyed = true;
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b && Live(b)) Send(b, "OnDisable");
				if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		internal static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		public static void Report(Exception e)
		{
			if (throwErrors) ExceptionDispatchInfo.Capture(e).Throw();
			Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.Ready(endOfFrame)) Step(c);
		}

		// Runs the coroutine to its next yield, into the routines it yields and back out of them.
		static void Step(Coroutine c)
		{
			try
			{
				while (c.stack.Count > 0)
				{
					IEnumerator top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
					if (top.Current is IEnumerator inner)
					{
						c.stack.Push(inner);
						continue;
					}
					c.wait = top.Current;
					c.frame = frameCount;
					if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				coroutines.Remove(c);
				Report(e);
				return;
			}
			coroutines.Remove(c);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame == Engine.frameCount) return false;
			if (wait is WaitForSeconds) return Time.now >= until - 1e-6;
			if (wait is WWW www) return www.isDone;
			// Any other yielded value resumes on the next frame, a yielded Coroutine included, so
			// the caller does not wait for it here; Unity waits until a yielded Coroutine has
			// finished.
			return true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
