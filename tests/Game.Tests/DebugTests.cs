// The debug scripts, added to the first scene as `--with <Script>` does and driven by pressing their
// IMGUI buttons with `press`.
using System.Linq;
using Xunit;

public class DebugTests
{
	/// <summary>
	/// Takes the first `screen` line that starts with "  objects: ", cuts off that 11-character
	/// prefix and splits the rest on ", ". First throws if no such line is printed.
	/// </summary>
	static string[] Objects(Launch game) => game.Do("screen").Split('\n').First(l => l.StartsWith("  objects: ")).Substring(11).Split(", ");

	[Fact]
	public void GameDebugManagerFillsTheTruckAndWalletAndStartsTrips()
	{
		var game = new Launch(Launch.NewSave(played: true), "GameDebugManager");
		game.Do("tap Button Start", "press MAT1 +10", "press FOOD2 +10", "press Up", "press Add 10 Mat of 2", "press GOLD + 1000000", "press Gem + 1");
		Assert.Equal(10L, game.Call("SelfTruckLogic", "MatQuantity", "1"));
		Assert.Equal(10L, game.Call("SelfTruckLogic", "MatQuantity", "2"));
		Assert.Equal(10L, game.Call("SelfTruckLogic", "FoodQuantity", "2"));
		string screen = game.Do("screen");
		Assert.Contains("label m_LabelGold: 1,000,100\n", screen);
		Assert.Contains("label m_LabelGem: 11\n", screen);
		// These are the labels as GUI.Pressed records them. A second button labelled Down drawn in
		// the same OnGUI pass is numbered, so it shows as Down #2.
		Assert.Contains("Add 10 Mat of 2, Up, Down #2, Add 10 Food of 1,", screen);

		game.Do("press MOVING");
		Assert.True((bool)game.Call("SelfMoveLogic", "IsMovingNow"));
		game.Do("press FEVER");
		Assert.Equal("Fever", game.Get("SelfMoveLogic", "Moving").Type);
		Assert.Equal(1, game.Get("SelfMoveLogic", "Moving").FeverCount);

		game.Do("press Go Proc");
		Assert.Contains("Proc\n", game.Do("screen"));
		Assert.Contains("label m_MatList/Mat001/m_LabelQuantity: 10", game.Do("screen"));
	}

	[Fact]
	public void MikeSetToLevel29IsAtTheTopLevelAndTheKitchenStillOpens()
	{
		var game = new Launch(Launch.NewSave(played: true), "GameDebugManager");
		game.Do("tap Button Start", "press Set Mike Lv 29", "tap Tab Proc", "tap Processor02");
		Assert.Contains("ProcMake", game.Scenes());
		string screen = game.Do("tap Button Close", "tap Button Mike", "screen");
		// Scenes() lists the top scene first, so index 0 is the status screen that the Mike button
		// opened over the others.
		Assert.Equal("NekoStatus", game.Scenes()[0]);
		Assert.Contains("Level MAX", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TestDataSavesASampleWorkshopThatALaterRunLoads()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save, "TestData");
		game.Do("press Button 1", "quit");
		game = new Launch(save, "TestData");
		// The new Launch has fresh statics, so this value can only come from the PlayerPrefs.json
		// that the first run wrote into the same save folder.
		Assert.Contains("\"remain_time\":7", (string)game.Call("UnityEngine.PlayerPrefs", "GetString", "proc_data_test", ""));
		game.Do("press Button 2");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void EnemyGeneratorSpawnsWavesOfItsPrefabsEveryThreeToFiveSeconds()
	{
		var game = new Launch(Launch.NewSave(played: true), "EnemyGenerator");
		// Nine steps of 0.3 s make 2.7 s. That is below the three-second minimum between waves, so
		// no enemy may exist yet.
		for (int i = 0; i < 9; i++) game.Call("UnityEngine.Frame", "Step", 0.3f);
		Assert.DoesNotContain(Objects(game), o => o.StartsWith("enemy"));
		// Another 200 steps of 0.3 s add 60 s of game time, which is the span the comment below
		// counts waves over.
		for (int i = 0; i < 200; i++) game.Call("UnityEngine.Frame", "Step", 0.3f);
		var enemies = Objects(game).Where(o => o.StartsWith("enemy")).ToList();
		// 60 s make 12 to 20 waves of 0 to 2 enemies, each a copy of one of the three prefabs.
		Assert.InRange(enemies.Count, 1, 40);
		Assert.All(enemies, e => Assert.Matches(@"^enemyPrefabs [0-2]\(Clone\)$", e));
		Assert.Empty(game.Errors);
	}
}
