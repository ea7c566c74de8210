// Host side of the engine stand-in, not Unity API: what example/ and tests/ use to register scenes and
// resources, run frames, press keys and the mouse button, and read what the scene holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
		internal static string scene, next;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The active objects of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.activeInHierarchy).ToList(); } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Registers an asset for Resources.Load; a GameObject becomes a prefab.</summary>
		public static void AddResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject g) Prefab(g);
		}

		/// <summary>Takes the object and its children out of the scene: an asset never starts or updates.</summary>
		public static GameObject Prefab(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform child in g.transform.children) Prefab(child.gameObject);
			return g;
		}

		/// <summary>Keeps PlayerPrefs in this file, or in memory alone when it is null.</summary>
		public static void Prefs(string file) { PlayerPrefs.Open(file); }

		/// <summary>Destroys the current scene and builds the named one.</summary>
		public static void Load(string name)
		{
			next = name;
			Switch();
		}

		public static void Tap()
		{
			Input.mouse = true;
			Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame();
		}

		/// <summary>One fixed step of 0.02 s: Start, FixedUpdate and physics (unless paused), Update,
		/// coroutines, destruction, then a requested scene load.</summary>
		public static void Frame()
		{
			CallAll(null);
			if (Time.timeScale > 0)
			{
				CallAll("FixedUpdate");
				Physics.Step();
			}
			CallAll("Update");
			foreach (Routine r in routines.ToList())
			{
				r.wait -= Time.deltaTime;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.wait <= 0.0001f)
				{
					routines.Remove(r);
					Resume(r);
				}
			}
			foreach (GameObject g in doomed.Keys.ToList())
				if ((doomed[g] -= Time.deltaTime) <= 0.0001f)
				{
					doomed.Remove(g);
					Kill(g);
				}
			Input.mouse = false;
			Input.keys.Clear();
			if (next != null) Switch();
		}

		internal static void Resume(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return;
			}
			r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
			routines.Add(r);
		}

		static void Switch()
		{
			foreach (GameObject g in objects.ToList()) Kill(g);
			routines.Clear();
			doomed.Clear();
			scene = next;
			next = null;
			scenes[scene]();
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.started)) Call(b, "OnDestroy");
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
		}

		/// <summary>Starts each enabled script of an active object once, then calls the method.</summary>
		static void CallAll(string method)
		{
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
						if (b.enabled)
						{
							if (!b.started)
							{
								b.started = true;
								Call(b, "Start");
							}
							if (method != null) Call(b, method);
						}
		}

		/// <summary>Sends a message to every script of the object.</summary>
		internal static void Send(GameObject g, string method, object arg)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, arg);
		}

		/// <summary>Calls a script's method by name, public or private, printing what it throws.</summary>
		public static void Call(Object target, string method, params object[] args)
		{
			var key = (target.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}
}
