// Starts the game the way host/ does, in a load context of its own: the game's statics (the
// Self*Logic data loaded in static constructors) start afresh, as in a new process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;

public sealed class Launch : AssemblyLoadContext
{
	readonly Assembly m_Game;
	readonly object m_Host;
	readonly MethodInfo m_Do;

	// with: scripts of src/ added to the first scene, as `--with` does.
	public Launch(string save, params string[] with) : base("game")
	{
		m_Game = LoadFromAssemblyName(new AssemblyName("Game"));
		Type host = LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host");
		m_Do = host.GetMethod("Do");
		m_Host = Activator.CreateInstance(host, save, with);
	}

	protected override Assembly Load(AssemblyName name) =>
		name.Name is "Game" or "Host" or "LitJSON" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;

	public string Do(params string[] commands) => string.Concat(commands.Select(c => (string)m_Do.Invoke(m_Host, new object[] { c })));

	// What the stand-ins print (posts, opened URLs, alerts) while the commands run.
	public string Printed(params string[] commands)
	{
		TextWriter was = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { Do(commands); } finally { Console.SetOut(was); }
		return printed.ToString();
	}

	// The open scenes that `screen` lists, top first.
	public string[] Scenes() => Do("screen").Split('\n').Where(l => l.Length > 0 && l[0] != ' ').ToArray();

	// Game time passes frame by frame (walks, tweens, delays), without waiting on the clock.
	public void Frames(float seconds, float step = 0.1f)
	{
		for (float t = 0; t < seconds; t += step) Call("UnityEngine.Frame", "Step", step);
	}

	public int Gem => (int)Get("SelfCommonLogic", "Common").Gem;

	public dynamic Get(string type, string property) => m_Game.GetType(type).GetProperty(property).GetValue(null);

	public object Call(string type, string method, params object[] args) => m_Game.GetType(type).GetMethod(method).Invoke(null, args);

	public List<string> Errors => (List<string>)m_Game.GetType("UnityEngine.Frame").GetField("Errors").GetValue(null);

	// The game stays closed that much longer: the time manager's last time in the save goes back by it.
	public static void Closed(string save, string manager, TimeSpan longer)
	{
		string file = Path.Combine(save, "PlayerPrefs.json");
		JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
		JsonNode last = prefs[manager + "_last_time"];
		last["string"] = (DateTime.Parse((string)last["string"], CultureInfo.InvariantCulture) - longer).ToString(CultureInfo.InvariantCulture);
		File.WriteAllText(file, prefs.ToJsonString());
	}

	// A new save folder; played: a player who has finished the tutorial and seen the story.
	public static string NewSave(bool played = false)
	{
		string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		if (played) File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"played_tutorial\":{\"int\":1},\"is_first_play\":{\"int\":0}}");
		return save;
	}
}
