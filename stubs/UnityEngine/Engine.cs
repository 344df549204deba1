/*
 * Stand-in for the Unity engine's player loop, written from what the scripts in src/ call; it is
 * not the engine. The host's part calls Engine.Frame (or Run) for each frame, each one fixed step
 * of Time.deltaTime: pending Awake and Start, FixedUpdate, the physics step, Update, coroutines,
 * OnGUI, then the destroys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Set by Application.Quit; no frame runs after it.</summary>
		public static bool quit;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeTime;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		public static void Frame()
		{
			MonoBehaviour[] scripts = Scripts();
			foreach (MonoBehaviour s in scripts.Where(s => !s.awoken))
			{
				s.awoken = true;
				Call(s, "Awake", null);
			}
			foreach (MonoBehaviour s in scripts.Where(s => !s.started))
			{
				s.started = true;
				Call(s, "Start", null);
			}
			Run("FixedUpdate");
			Physics.Step();
			Run("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner || (Time.time >= r.wakeTime && !Advance(r)))
					routines.Remove(r);
			GUI.draws.Clear();
			Run("OnGUI");
			Time.time += Time.deltaTime;
			foreach (GameObject g in doomed)
				Kill(g);
			doomed.Clear();
		}

		/// <summary>Destroys the whole scene, so that a new level can be laid out.</summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray())
				Kill(g);
			routines.Clear();
			Input.axes.Clear();
			quit = false;
		}

		static MonoBehaviour[] Scripts()
		{
			return Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToArray();
		}

		static void Run(string methodName)
		{
			foreach (MonoBehaviour s in Scripts())
				if (s.started && s.gameObject.activeInHierarchy)
					Call(s, methodName, null);
		}

		/// <summary>Calls the method, of any access level, on each script of an active object.</summary>
		internal static void SendMessage(GameObject target, string methodName, object value)
		{
			foreach (MonoBehaviour s in target.components.OfType<MonoBehaviour>().ToArray())
				if (target.activeInHierarchy)
					Call(s, methodName, value);
		}

		static void Call(MonoBehaviour script, string methodName, object value)
		{
			(Type, string) key = (script.GetType(), methodName);
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
			if (method == null)
				return;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			if (method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator body)
			{
				Routine routine = new Routine { owner = script, body = body };
				if (Advance(routine))
					routines.Add(routine);
			}
		}

		static bool Advance(Routine routine)
		{
			if (!routine.body.MoveNext())
				return false;
			routine.wakeTime = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
			return true;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
				Kill(child.gameObject);
			g.destroyed = g.transform.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			g.transform.parent = null;
			objects.Remove(g);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static readonly float deltaTime = 0.02f;
		public static float time { get; internal set; }
	}

	/// <summary>The host's part sets the axis and button values in axes.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName)
		{
			return axes.GetValueOrDefault(axisName);
		}

		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0;
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.quit = true;
		}
	}
}
