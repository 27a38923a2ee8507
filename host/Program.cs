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
	const string Help = "commands: screen | tap <object or handler> [arg] | drag <object> <dx> <dy> | press <gui button> | wait <seconds> | location <lat> <lon> | input <field> [text] | link <url> | social cancel|fail | pause | resume | quit\n";
	readonly Stopwatch m_Clock = Stopwatch.StartNew();
	double m_Last;
	bool m_Paused;
	readonly string[] m_With;

	public bool HasQuit { get; private set; }

	// with: names of scripts of src/ to add to the first scene (--with), as a developer drops debug scripts there.
	public Host(string saveFolder, params string[] with)
	{
		Application.persistentDataPath = saveFolder;
		Scenes.Register(Array.ConvertAll(m_With = with, name => typeof(SSController).Assembly.GetType(name) is Type t && t.IsSubclassOf(typeof(MonoBehaviour)) ? t : throw new ArgumentException($"no script {name} in src/")));
		Application.LoadLevelAdditive(Scenes.First);
		MapFanServers.Register();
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
			case "screen": return (SSTextInput.Dialog is string[] d ? $"TextInput (input ok [text] | input cancel)\n  title: {d[0]}\n  text: {d[1].Replace("\n", " / ")}\n" : "") + Screen();
			case "tap": return Tap(rest);
			case "drag": return Drag(string.Join(" ", args.SkipLast(2)), Number(args[^2]), Number(args[^1]));
			case "press":
				if (!GUI.drawn.Contains(rest)) return $"no gui button {rest}\n";
				GUI.QueuePress(rest);
				Step(); // the press acts in this frame's OnGUI; the next frame draws what it changed
				return $"pressed {rest}\n";
			case "wait":
				double until = m_Clock.Elapsed.TotalSeconds + Number(rest);
				while (m_Clock.Elapsed.TotalSeconds < until) { Thread.Sleep((int)(FrameTime * 1000)); Step(); }
				return $"waited {rest} s\n";
			case "location":
				Input.location.SetPosition(Number(args[0]), Number(args[1]));
				return $"location {args[0]} {args[1]}\n";
			case "input":
				// Text typed into a field of the open scenes (NGUI's UIInput).
				if (args.Length > 0 && args[0] != "ok" && args[0] != "cancel")
				{
					UIInput field = SSSceneManager.Instance.OpenScenes.SelectMany(s => s.GetComponentsInChildren<UIInput>()).FirstOrDefault(i => i.name == args[0]);
					if (field == null) return $"no input field {args[0]}\n";
					field.value = rest.Substring(args[0].Length).Trim();
					return $"typed into {args[0]}\n";
				}
				// The native text input dialog answers as UnitySendMessage("SSManager", ...) would.
				if (SSTextInput.Dialog == null) return "no text input open\n";
				bool ok = args.FirstOrDefault() == "ok";
				if (!ok && rest != "cancel") return Help;
				string answer = rest.Length > 2 ? rest.Substring(3) : SSTextInput.Dialog[1];
				SSTextInput.Dialog = null;
				GameObject.Find("SSManager").SendMessage(ok ? "OnTextInputOK" : "OnTextInputCancel", ok ? answer : "");
				return ok ? $"posted {answer}\n" : "cancelled\n";
			case "link":
				// The OS opens the game from a link: the native side hands its parts to SchemeManager, then the game resumes.
				var link = new Uri(rest);
				foreach (var (part, value) in new[] { ("SetScheme", link.Scheme), ("SetHost", link.Host), ("SetPath", link.AbsolutePath), ("SetFragment", link.Fragment.TrimStart('#')) })
					GameObject.Find("SchemeManager").SendMessage(part, value);
				Frame.Pause(m_Paused = false);
				return $"opened from {rest}\n";
			case "social":
				// The player's answer to the next Twitter or Facebook login (cancel), or the next post or share failing.
				if (rest != "cancel" && rest != "fail") return Help;
				Prime31.Dialogs.next = rest;
				return $"the next {(rest == "cancel" ? "login is cancelled" : "post fails")}\n";
			case "pause": Frame.Pause(m_Paused = true); return "paused: no frames run until resume\n";
			case "resume": Frame.Pause(m_Paused = false); return "resumed\n";
			case "quit": Frame.Quit(); HasQuit = true; return "quit\n";
			default: return Help;
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	string Screen()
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
			foreach (UIInput i in scene.GetComponentsInChildren<UIInput>())
				text.AppendLine($"  input {PathOf(i.transform, scene.transform)}: {i.value}");
			// A repeated name is numbered from its second one on ("GemStoreItem(Clone) #2"), as `tap` takes it.
			Collider[] colliders = scene.GetComponentsInChildren<Collider>();
			var buttons = colliders.Select((c, i) => c.name + (colliders.Take(i).Count(o => o.name == c.name) is int n && n > 0 ? $" #{n + 1}" : "") + (c.enabled ? "" : " (off)")).ToList();
			if (buttons.Count > 0) text.AppendLine("  buttons: " + string.Join(", ", buttons));
		}
		if (m_With.Length == 0) return text.ToString();
		// The first scene with the scripts added to it: their IMGUI buttons, and the objects made outside the scenes.
		text.AppendLine(Scenes.First);
		text.AppendLine("  gui buttons: " + string.Join(", ", GUI.drawn));
		text.AppendLine("  objects: " + string.Join(", ", Frame.Roots.Where(g => g.name != Scenes.First && !g.GetComponentsInChildren<SSController>().Any(c => c.gameObject == g)).Select(g => g.name)));
		return text.ToString();
	}

	static string PathOf(Transform t, Transform root) => t.parent == root || t.parent == null ? t.name : PathOf(t.parent, root) + "/" + t.name;

	// The named object in the open scenes, top first, and whether its collider is off. Of several with that
	// name (customers, coins), one that can be tapped; "<name> #2" is the second button of that name that `screen` lists.
	static (Transform, SSController, bool) Find(string name)
	{
		Match numbered = Regex.Match(name, @"^(.+) #(\d+)$");
		foreach (SSController scene in SSSceneManager.Instance.OpenScenes)
		{
			Collider[] colliders = scene.GetComponentsInChildren<Collider>();
			var off = colliders.Where(c => !c.enabled).Select(c => c.transform).ToList();
			Transform target = numbered.Success
				? colliders.Where(c => c.name == numbered.Groups[1].Value).Select(c => c.transform).ElementAtOrDefault(int.Parse(numbered.Groups[2].Value) - 1)
				: scene.GetComponentsInChildren<Transform>().Where(t => t.name == name).OrderBy(off.Contains).FirstOrDefault();
			if (target != null) return (target, scene, off.Contains(target));
		}
		return (null, null, false);
	}

	static string Tap(string name)
	{
		var scenes = SSSceneManager.Instance.OpenScenes;
		var (target, found, off) = Find(name);
		if (off) return $"{name} is off\n";
		if (target != null)
		{
			target.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return $"tapped {name} in {found.name}\n";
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

	// A press on the object, a drag by dx, dy pixels over a few frames and the release, as NGUI's UICamera sends them.
	string Drag(string name, float dx, float dy)
	{
		const int Frames = 5;
		var (target, found, off) = Find(name);
		if (target == null) return $"nothing named {name} in the open scenes\n";
		if (off) return $"{name} is off\n";
		target.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < Frames; i++)
		{
			Thread.Sleep((int)(FrameTime * 1000));
			Step();
			target.gameObject.SendMessage("OnDrag", new Vector2(dx / Frames, dy / Frames), SendMessageOptions.DontRequireReceiver);
		}
		target.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return $"dragged {name} by {dx} {dy} in {found.name}\n";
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
		var with = args.Where((a, j) => j > 0 && args[j - 1] == "--with").ToArray();
		var host = new Host(i >= 0 && i + 1 < args.Length ? args[i + 1] : "save", with);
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
