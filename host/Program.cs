// The start: does Unity's part. Loads the first scene, runs the frame loop on the wall clock and
// carries out the player's commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public class Host
{
	const float FrameTime = 1 / 30f, MaxDeltaTime = 1 / 3f;
	const string Help = "commands: screen | tap <object or handler> [arg] | wait <seconds> | location <lat> <lon> | pause | resume | quit\n";
	readonly Stopwatch m_Clock = Stopwatch.StartNew();
	double m_Last;
	bool m_Paused;

	public bool HasQuit { get; private set; }

	public Host(string saveFolder)
	{
		Application.persistentDataPath = saveFolder;
		Scenes.Register();
		Application.LoadLevelAdditive(Scenes.First);
		Step();
	}

	public void Step()
	{
		double now = m_Clock.Elapsed.TotalSeconds;
		if (!m_Paused) Frame.Step((float)Math.Min(now - m_Last, MaxDeltaTime));
		m_Last = now;
	}

	public string Do(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 1 ? words[1].Trim() : "", output;
		try
		{
			output = Run(words.FirstOrDefault(), rest);
		}
		catch (Exception e)
		{
			return e.Message + "\n" + Help;
		}
		if (!HasQuit) Step();
		return output;
	}

	string Run(string command, string rest)
	{
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case null: return "";
			case "screen": return Screen();
			case "tap": return Tap(rest);
			case "wait":
				double until = m_Clock.Elapsed.TotalSeconds + Number(rest);
				while (m_Clock.Elapsed.TotalSeconds < until) { Thread.Sleep((int)(FrameTime * 1000)); Step(); }
				return $"waited {rest} s\n";
			case "location":
				Input.location.SetPosition(Number(args[0]), Number(args[1]));
				return $"location {args[0]} {args[1]}\n";
			case "pause": Frame.Pause(m_Paused = true); return "paused: no frames run until resume\n";
			case "resume": Frame.Pause(m_Paused = false); return "resumed\n";
			case "quit": Frame.Quit(); HasQuit = true; return "quit\n";
			default: return Help;
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static string Screen()
	{
		var text = new StringBuilder();
		foreach (SSController scene in SSSceneManager.Instance.OpenScenes)
		{
			text.AppendLine(scene.name);
			foreach (UIWidget w in scene.GetComponentsInChildren<UIWidget>().Where(w => w.enabled && w.alpha > 0))
			{
				var (kind, value) = w is UILabel l ? ("label", Regex.Replace(l.text, @"\[([0-9A-Fa-f]{6}|-)\]", "")) : w is UISprite s ? ("sprite", s.spriteName)
					: w is UITexture t && t.mainTexture != null && t.mainTexture.name != "mainTexture" ? ("texture", t.mainTexture.name) : (null, null);
				if (!string.IsNullOrEmpty(value)) text.AppendLine($"  {kind} {PathOf(w.transform, scene.transform)}: {value.Replace("\n", " / ")}");
			}
			foreach (UniWebView v in scene.GetComponentsInChildren<UniWebView>().Where(v => v.isShowing))
				text.AppendLine($"  web {v.name}: {v.loadedUrl}");
			var buttons = scene.GetComponentsInChildren<Collider>().Select(c => c.enabled ? c.name : c.name + " (off)").ToList();
			if (buttons.Count > 0) text.AppendLine("  buttons: " + string.Join(", ", buttons));
		}
		return text.ToString();
	}

	static string PathOf(Transform t, Transform root) => t.parent == root || t.parent == null ? t.name : PathOf(t.parent, root) + "/" + t.name;

	static string Tap(string name)
	{
		var scenes = SSSceneManager.Instance.OpenScenes;
		foreach (SSController scene in scenes)
		{
			// Of several objects with that name (customers, coins), one that can be tapped.
			var off = scene.GetComponentsInChildren<Collider>().Where(c => !c.enabled).Select(c => c.transform).ToList();
			Transform target = scene.GetComponentsInChildren<Transform>().Where(t => t.name == name).OrderBy(off.Contains).FirstOrDefault();
			if (target == null) continue;
			if (off.Contains(target)) return $"{name} is off\n";
			target.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return $"tapped {name} in {scene.name}\n";
		}
		string[] words = name.Split(' ', 2);
		foreach (SSController scene in scenes)
		{
			MethodInfo handler = Handler(scene.GetType(), words[0]);
			if (handler == null) continue;
			var parameters = handler.GetParameters();
			object arg = null;
			if (parameters.Length == 1 && words.Length > 1)
			{
				Type type = parameters[0].ParameterType;
				arg = type.IsEnum ? Enum.Parse(type, words[1], true) : Convert.ChangeType(words[1], type, CultureInfo.InvariantCulture);
			}
			scene.gameObject.SendMessage(words[0], arg, SendMessageOptions.DontRequireReceiver);
			return $"sent {words[0]} to {scene.name}\n";
		}
		return $"nothing named {name} in the open scenes\n";
	}

	static MethodInfo Handler(Type type, string name)
	{
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			if (m != null) return m;
		}
		return null;
	}

	public static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--save");
		var host = new Host(i >= 0 && i + 1 < args.Length ? args[i + 1] : "save");
		var lines = new BlockingCollection<string>();
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null;) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		Console.Write(Help);
		while (!host.HasQuit)
		{
			if (lines.TryTake(out string line, (int)(FrameTime * 1000))) Console.Write(host.Do(line));
			else if (lines.IsCompleted) Console.Write(host.Do("quit"));
			else host.Step();
		}
	}
}
