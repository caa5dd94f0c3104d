// The start: a console player that does Unity's part for the app's scripts. It passes its settings to the engine
// stand-in, builds the scenes the code loads (Scenes.cs), runs frames paced at real time, takes typed lines and prints
// what the screen shows after each frame that changed it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	static readonly Dictionary<GameObject, string[]> seen = new Dictionary<GameObject, string[]>();
	static readonly Dictionary<GameObject, string> lastPosition = new Dictionary<GameObject, string>();
	static readonly string[] shown = { "", ": ", " text: ", " input: ", " toggle: ", " sprite: ", " colour: ", " texture: ", " position: " };

	public static int Main(string[] args)
	{
		string scene = args.FirstOrDefault(a => !a.Contains("=")) ?? "Splash";
		if (scene != "Splash" && scene != "AdsDemo" && scene != "Test")
		{
			Console.Error.WriteLine("The player starts the app (Splash), or the scene AdsDemo or Test.");
			return 2;
		}
		Setup("player/settings.txt", args.Where(a => a.Contains("=")));
		foreach (string name in Engine.scenes.Keys.ToList())
		{
			Action build = Engine.scenes[name];
			Engine.scenes[name] = () =>
			{
				Console.WriteLine("== " + name + " ==");
				build();
			};
		}
		BlockingCollection<string> typed = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) typed.Add(line);
			typed.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();
		Engine.Load(scene);
		Stopwatch clock = Stopwatch.StartNew();
		double waitUntil = 0, end = double.MaxValue;
		while (Time.time < end)
		{
			Engine.Frame();
			Report();
			string line;
			if (Time.time >= waitUntil && typed.TryTake(out line))
			{
				if (Console.IsInputRedirected) Console.WriteLine("> " + line);
				if (!Command(line, ref waitUntil)) break;
			}
			else if (typed.IsCompleted && end == double.MaxValue) end = Math.Max(Time.time, waitUntil) + 1;
			int ahead = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		return 0;
	}

	// The settings, as key=value lines, a device or a build would give; paths are from the project's folder.
	public static void Setup(string settingsFile, IEnumerable<string> overrides)
	{
		Dictionary<string, string> s = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(settingsFile).Where(l => l.Contains("=") && !l.StartsWith("#")).Concat(overrides))
			s[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		string root = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settingsFile)), "..");
		Func<string, string> path = key => Path.GetFullPath(Path.Combine(root, s[key]));
		Application.persistentDataPath = path("persistentDataPath");
		Application.streamingAssetsPath = path("streamingAssetsPath");
		Resources.folder = path("resources");
		Application.bundleIdentifier = s["bundleIdentifier"];
		Application.version = s["version"];
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), s["platform"]);
		Scenes.Register();
	}

	// One typed line: a wait, a key, text typed into a field, a script's public method (with the object or value it
	// takes), or a tap on an object.
	public static bool Command(string line, ref double waitUntil)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		try
		{
			switch (words[0])
			{
				case "": break;
				case "quit": return false;
				case "wait": waitUntil = Time.time + double.Parse(rest, CultureInfo.InvariantCulture); break;
				case "key":
					string[] key = rest.Split(' ');
					Engine.Press(key[0], key.Length > 1 ? int.Parse(key[1]) : 1);
					break;
				case "type":
					string[] field = rest.Split(new[] { ' ' }, 2);
					string text = field.Length > 1 ? field[1] : "";
					GameObject go = Find(field[0]);
					if (go.GetComponent<UIInput>()) go.GetComponent<UIInput>().value = text;
					else go.GetComponent<UILabel>().text = text;
					break;
				default: Call(words[0], rest); break;
			}
		}
		catch (Exception e)
		{
			Engine.Report(e is TargetInvocationException ? e.InnerException : e);
		}
		return true;
	}

	// As a button would: a method that takes an object runs only through a button on screen that calls it on that
	// object (the scenes' rows and toggles, and the rows the scripts make).
	public static void Call(string name, string argument)
	{
		foreach (MonoBehaviour script in Engine.Objects.Where(o => o.transform.parent == null).SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>()))
		{
			MethodInfo m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.DeclaringType == script.GetType() && Scenes.screens.Contains(x.DeclaringType));
			if (m == null) continue;
			if (m.GetParameters().Any(p => p.ParameterType == typeof(GameObject)))
			{
				EventDelegate call = Engine.Objects.Where(o => o.activeInHierarchy && (argument == "" || o.name == argument || o.transform.parent && o.transform.parent.name == argument))
					.Where(o => o.GetComponent<UIButton>()).SelectMany(o => o.GetComponent<UIButton>().onClick).LastOrDefault(d => d.methodName == name);
				if (call != null) call.Execute();
				else Console.WriteLine("? no button on screen calls " + name + " " + argument);
				return;
			}
			object[] values = m.GetParameters().Select(p => p.ParameterType == typeof(bool) ? (object)(argument == "true") : argument).ToArray();
			object result = m.Invoke(script, values);
			if (m.ReturnType != typeof(void)) Console.WriteLine("= " + result);
			return;
		}
		GameObject target = Find(name);
		if (target) Tap(target);
		else Console.WriteLine("? nothing here is called " + name);
	}

	// A tap on the object: a toggle changes, its buttons' listeners run, and it gets the OnClick message.
	public static void Tap(GameObject go)
	{
		if (go.GetComponent<UIToggle>()) go.GetComponent<UIToggle>().value = !go.GetComponent<UIToggle>().value;
		if (go.GetComponent<Button>()) go.GetComponent<Button>().onClick.Invoke();
		UIButton button = go.GetComponent<UIButton>();
		if (button && button.isEnabled) foreach (EventDelegate d in button.onClick.ToList()) d.Execute();
		go.SendMessage("OnClick");
	}

	// The object of that name, the newest first, one on screen before a hidden one.
	public static GameObject Find(string name)
	{
		List<GameObject> all = Engine.Objects.Where(o => o.name == name).Reverse().ToList();
		return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
	}

	// Prints what changed since the last frame: objects shown (+) or hidden (-), and the values they show.
	public static void Report()
	{
		foreach (GameObject go in Engine.Objects)
		{
			string[] now = State(go), before;
			if (!seen.TryGetValue(go, out before)) before = go.activeInHierarchy ? null : now;
			// What comes into view, new or shown with its window, is printed as it would be from a blank widget.
			if (before == null || before[9] == "" && now[9] == "in view")
				before = now.Select((v, i) => i == 0 ? (before == null ? "on" : before[0]) : i == 4 && v != "" ? "off" : i == 8 ? "0,0,0" : "").ToArray();
			// A moving object is shown where it comes to rest.
			string moving;
			lastPosition.TryGetValue(go, out moving);
			lastPosition[go] = now[8];
			if (moving != now[8]) now[8] = before[8];
			string where = go.transform.parent ? go.transform.parent.name + "/" + go.name : go.name;
			if (before[0] != now[0]) Console.WriteLine((now[0] == "on" ? "+ " : "- ") + where);
			for (int i = 1; i < 9; i++)
				if (before[i] != now[i]) Console.WriteLine(where + shown[i] + now[i].Replace("\n", "\\n"));
			seen[go] = now;
		}
		foreach (GameObject gone in seen.Keys.Where(k => k == null).ToList())
		{
			seen.Remove(gone);
			lastPosition.Remove(gone);
		}
	}

	static string[] State(GameObject go)
	{
		UILabel label = go.GetComponent<UILabel>();
		UISprite sprite = go.GetComponent<UISprite>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		UITexture texture = go.GetComponent<UITexture>();
		string white = new Color(1f, 1f, 1f, 1f).ToString();
		return new[]
		{
			go.activeSelf ? "on" : "off",
			label ? label.text ?? "" : "",
			go.GetComponent<Text>() ? go.GetComponent<Text>().text : "",
			go.GetComponent<UIInput>() ? go.GetComponent<UIInput>().value : "",
			toggle ? (toggle.value ? "on" : "off") : "",
			sprite ? (sprite.spriteName + (sprite.color.ToString() == white ? "" : " " + sprite.color)).Trim() : "",
			label && label.color.ToString() != white ? label.color.ToString() : "",
			texture && texture.mainTexture ? texture.mainTexture.name : "",
			string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", go.transform.position.x, go.transform.position.y, go.transform.position.z),
			go.activeInHierarchy ? "in view" : ""
		};
	}
}
