// The start: runs scene "main", takes one command a line from standard input, runs frames and prints
// the screen as text after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// PlayerPrefs are read from this file and written back to it as key=value lines, so saved
		// progress carries over between runs.
		Host.Prefs("playerprefs.txt");
		Scenes.Register();
		// Scenes.Register has to come first, because Load runs the builder registered under the
		// name. The Frame after it starts the new scene's scripts before the first screen is
		// printed.
		Host.Load("main");
		Host.Frame();
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			if (!Run(line)) Console.WriteLine("commands: tap, key NAME, press METHOD [ARG], level N, slide VALUE, wait SECONDS");
			Console.Write(Screen());
		}
	}

	/// <summary>The scripts of type T on the scene's shown objects.</summary>
	public static List<T> All<T>() { return Host.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToList(); }

	/// <summary>Runs one command; false when it is not known.</summary>
	public static bool Run(string line)
	{
		// Main filters out blank lines, so word[0] exists here.
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = word.Length > 1 ? word[1] : null;
		switch (word[0])
		{
			// Host.Tap, Host.Key and Host.Run each run their own frames, so these commands return
			// before the frame below.
			case "tap":
				Host.Tap();
				return true;
			case "key":
				// KeyCode here has only Delete and Insert, and the name must match exactly; a
				// missing or other name gives false.
				if (!Enum.TryParse(arg, out KeyCode key)) return false;
				Host.Key(key);
				return true;
			case "press":
				// A UI button's onClick: the public method of the scene's component that has it.
				MonoBehaviour target = Host.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>())
					.FirstOrDefault(b => b.GetType().GetMethod(arg, BindingFlags.Public | BindingFlags.Instance) != null);
				if (target == null) return false;
				// A third word becomes the single argument: a bool if it reads as true or false,
				// else an invariant-culture float. For example, "press NAME 0.5" passes 0.5f.
				object[] value = word.Length < 3 ? new object[0] : new object[] { bool.TryParse(word[2], out bool b) ? b : float.Parse(word[2], CultureInfo.InvariantCulture) };
				Host.Call(target, arg, value);
				break;
			case "level":
				// Searches only shown buttons and matches levelNum as text; a locked button is
				// still found and gives true.
				btncontrol button = All<btncontrol>().FirstOrDefault(c => c.levelNum.ToString() == arg);
				if (button == null) return false;
				button.btnClick();
				break;
			case "slide":
				// This needs the main scene: in the game scene the list is empty and [0] throws.
				mainManage menu = All<mainManage>()[0];
				menu.levelSlider.value = float.Parse(arg, CultureInfo.InvariantCulture);
				menu.levelSliderMove();
				break;
			case "wait":
				Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return true;
			default:
				return false;
		}
		// Taken before the frame. If that frame replaced the scene, this manager is destroyed and
		// tests false, so a second frame runs the new scene's Start methods.
		GameObject manager = GameObject.FindGameObjectWithTag("gameManage");
		Host.Frame();
		// A new scene shows once its scripts have started.
		if (!manager) Host.Frame();
		return true;
	}

	/// <summary>What a player would see, as text.</summary>
	public static string Screen()
	{
		var s = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		List<btncontrol> levels = All<btncontrol>();
		// With levels 1 and 2 open and 98 locked this prints "levels open: 1 2 (98 locked)". The
		// hidden template button is not counted.
		if (levels.Count > 0)
			s.Append("levels open: " + string.Join(" ", levels.Where(b => b.unLockDO).Select(b => b.levelNum)) + " (" + levels.Count(b => !b.unLockDO) + " locked)\n");
		foreach (GameObject g in Host.Objects)
		{
			Transform up = g.transform.parent;
			// Level buttons and their children are left to the summary line above.
			if (g.GetComponent<btncontrol>() != null || up && up.GetComponent<btncontrol>() != null) continue;
			string at = g.name + " " + g.transform.position;
			Transform point = g.transform.Find("icePoint");
			// The first matching case wins, so an object with a Text prints its text even if its
			// name ends in UI or starts with btn.
			if (g.GetComponent<Text>() != null) s.Append(g.name + ": " + g.GetComponent<Text>().text + "\n");
			else if (g.name.EndsWith("UI")) s.Append("[" + g.name + "]\n");
			else if (g.name.StartsWith("btn")) s.Append("<" + g.name + ">\n");
			else if (g.GetComponent<Image>() != null) s.Append(g.name + ": " + g.GetComponent<Image>().fillAmount.ToString("0.00") + "\n");
			else if (g.name == "levelObj") s.Append("levelObj offset: " + g.transform.localPosition.y.ToString("0") + "\n");
			else if (g.GetComponent<ice>() != null) s.Append(at + (point.childCount > 0 ? " skin " + point.GetChild(0).name : "") + "\n");
			else if (g.GetComponent<glass>() != null) s.Append("glass " + Scenes.colours[g.GetComponent<glass>().glassNum] + " " + g.transform.position + "\n");
			else if (g.tag == "coin" || g.GetComponent<existTime>() != null) s.Append(at + "\n");
		}
		return s.ToString();
	}
}
