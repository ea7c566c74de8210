// Stand-in for the rest of the Unity engine that the scripts call (not Unity's code): scenes, saved
// data, input, time, resources, log, animation, sound and UI. Sounds and logs print a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	public enum KeyCode { Delete, Insert }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>One frame is one fixed step of 0.02 s, scaled.</summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public static class Input
	{
		internal static bool mouse;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition = new Vector3(400, 300, 0);
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path != null && File.Exists(path))
				foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('=')))
					values[line[0]] = int.Parse(line[1]);
		}

		static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}

		public static int GetInt(string key) { return values.TryGetValue(key, out int v) ? v : 0; }

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.resources.TryGetValue(path, out Object o) ? o : null; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { Console.WriteLine("sound: " + clip.name); }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		/// <summary>Host side: the behaviours of the state that the trigger enters, as the animator
		/// controller asset would attach them.</summary>
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		public void SetTrigger(string name)
		{
			foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Host.next = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = Host.scene }; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		float fill = 1;
		/// <summary>Kept within 0..1.</summary>
		public float fillAmount { get { return fill; } set { fill = Math.Max(0, Math.Min(1, value)); } }
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
