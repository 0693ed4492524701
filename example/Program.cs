// The start: a console program that does the Unity engine's part for the game's scripts and nothing of the game's.
// It registers the scenes (Scenes.cs), loads the first one, runs frames and reads typed lines of input:
//   wait SECONDS | step [FRAMES] | click NAME | press X Y [BUTTON] | move X Y | release [BUTTON]
//   touches X1 Y1 X2 Y2 ... (none: lift) | key KEYCODE | call NAME METHOD [ARG] | show NAME
//   active NAME on|off | native NAME METHOD VALUE (a native dialog's button: UnitySendMessage) | scene NAME
//   slide NAME VALUE (a drag that sets a slider's value) | quit
// and prints what the engine shows (log, scene loads, sounds, dialogs, URLs, server requests).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	public static int Main(string[] args)
	{
		// A device keeps the app's data across starts: one folder for the example (under XDG_DATA_HOME).
		Host.PersistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-example")).FullName;
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(args.Length > 0 ? args[0] : "Map");
		Host.Step();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			if (line == "quit")
			{
				break;
			}
			try
			{
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
		return 0;
	}

	private static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	private static void Command(string[] words)
	{
		switch (words[0])
		{
		case "wait":
			Host.Run(ParseFloat(words[1]));
			break;
		case "step":
			for (int i = 0, n = words.Length > 1 ? int.Parse(words[1]) : 1; i < n; i++)
			{
				Host.Step();
			}
			break;
		case "click":
			Click(Find(words[1]));
			Host.Step();
			break;
		case "press":
		case "move":
			Host.MousePosition = new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0);
			if (words[0] == "press")
			{
				Host.SetMouseButton(words.Length > 3 ? int.Parse(words[3]) : 0, true);
			}
			Host.Step();
			break;
		case "release":
			Host.SetMouseButton(words.Length > 1 ? int.Parse(words[1]) : 0, false);
			Host.Step();
			break;
		case "touches":
			Host.Touches = Enumerable.Range(0, (words.Length - 1) / 2)
				.Select(i => new Touch { fingerId = i, position = new Vector2(ParseFloat(words[1 + i * 2]), ParseFloat(words[2 + i * 2])), phase = TouchPhase.Moved })
				.ToArray();
			Host.Step();
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
			Host.SetKey(key, true);
			Host.Step();
			Host.SetKey(key, false);
			Host.Step();
			break;
		case "call":
			if (words.Length > 3)
			{
				Find(words[1]).SendMessage(words[2], Argument(words[3]));
			}
			else
			{
				Find(words[1]).SendMessage(words[2]);
			}
			Host.Step();
			break;
		case "active":
			Find(words[1]).SetActive(words[2] == "on");
			Host.Step();
			break;
		case "native":
			Host.UnitySendMessage(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : string.Empty);
			Host.Step();
			break;
		case "show":
			Show(Find(words[1]));
			break;
		case "slide":
			Find(words[1]).GetComponent<UnityEngine.UI.Slider>().value = ParseFloat(words[2]);
			Host.Step();
			break;
		case "scene":
			UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]);
			Host.Step();
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	private static object Argument(string s)
	{
		int i;
		float f;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
		{
			return i;
		}
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			return f;
		}
		return s;
	}

	/// <summary>
	/// Finds a live object by name, inactive ones too, as the scene's hierarchy holds them.
	/// </summary>
	public static GameObject Find(string name)
	{
		GameObject found = UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
		if (found == null)
		{
			throw new ArgumentException("no object named " + name);
		}
		return found;
	}

	/// <summary>
	/// A click as the event system gives it: pointer-click handlers, else a UI button's OnClick.
	/// </summary>
	public static void Click(GameObject target)
	{
		IPointerClickHandler[] handlers = target.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToArray();
		foreach (IPointerClickHandler handler in handlers)
		{
			handler.OnPointerClick(new PointerEventData(null));
		}
		if (handlers.Length == 0)
		{
			target.SendMessage("OnClick");
		}
	}

	private static void Show(GameObject target)
	{
		Transform t = target.transform;
		string text = string.Join(" | ", target.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(x => x.text));
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "show: {0} active={1} position=({2:0.##}, {3:0.##}, {4:0.##}) scale=({5:0.##}, {6:0.##}) text={7}",
			target.name, target.activeInHierarchy, t.position.x, t.position.y, t.position.z, t.localScale.x, t.localScale.y, text)
			+ (target.GetComponent<UnityEngine.UI.Image>() != null ? string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", target.GetComponent<UnityEngine.UI.Image>().fillAmount) : string.Empty)
			+ (target.GetComponent<Renderer>() != null ? string.Format(CultureInfo.InvariantCulture, " offset={0:0.##}", target.GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x) : string.Empty));
	}
}
