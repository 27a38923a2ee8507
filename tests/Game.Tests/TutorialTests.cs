// The tutorial, played as a new player does from `dotnet run --project host`: the talks, the taps
// on what each step points at, the end, and the next launch.
using System.Linq;
using Xunit;

public class TutorialTests
{
	// What a new player types, from the story to the last talk.
	static readonly string[] Play =
	{
		"tap Button Skip", "tap Button Close", "tap Button Start", "tap Button Next", "tap Button Next",
		// The map: collect, finish it with gems, take the materials.
		"tap Button Collect", "tap Button Next", "tap Button Instant", "tap Button Ok", "tap Button Next",
		"tap Mat", "tap Mat", "tap Mat", "wait 1.5", "tap Button Next", "tap Tab Proc", "tap Button Next",
		// The kitchen: grill a fish, finish it with gems, take the food.
		"tap Processor02", "tap Button Next", "tap Button Make", "tap Button Next", "tap Button Instant", "tap Button Ok",
		"wait 1", "tap Button Next", "tap Button Close", "tap Button Next", "tap Food", "tap Food", "wait 1.5",
		// The shop: put the food on sale.
		"tap Button Next", "tap Tab Shop", "tap Button Next", "tap ShopSlot1", "tap Button Next", "tap LineUpFood1", "tap Button Next",
	};

	[Fact]
	public void ANewPlayerPlaysTheTutorialFromTheTitleToTheFirstSale()
	{
		var game = new Launch(Launch.NewSave());
		string played = game.Do(Play);
		Assert.DoesNotContain("is off", played);
		Assert.DoesNotContain("nothing named", played);
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: Tap the coins to collect your gold. Have fun!", screen);
		Assert.Equal(0, game.Call("UnityEngine.PlayerPrefs", "GetInt", "played_tutorial", 0));

		screen = game.Do("tap Button Next", "screen");
		Assert.Equal(new[] { "ProfileSetting", "Menu", "Shop" }, game.Scenes());
		Assert.Contains("sprite m_ShopTable/ShopSlot1/m_FoodPrefab(Clone)/m_Sprite: img-food-01", screen);
		Assert.Contains("Tab Shop (off), Tab Proc, Tab Store", screen);
		Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "played_tutorial", 0));
		Assert.Equal(8L, game.Get("SelfCommonLogic", "Common").Gem);
		// RankingManager logs the reply to the score it sends at the end as an error.
		Assert.Empty(game.Errors.Where(e => !e.StartsWith("message : ")));
	}

	// At the map's Instant step, or at its confirm, the bag fills by itself: the talk after the
	// confirm comes, with no confirm left open, and the tutorial goes on.
	[Theory]
	[InlineData(7)]
	[InlineData(8)]
	public void ABagThatFillsWhileTheInstantStepWaitsLeadsToTheNextTalk(int steps)
	{
		var game = new Launch(Launch.NewSave());
		game.Do(Play.Take(steps).ToArray());
		foreach (dynamic mat in game.Get("SelfMapLogic", "Map").ListWaitingMat) mat.RemainTime = 1;
		Assert.Contains("label m_Label: Materials found! Take them all to the truck.", game.Do("wait 3.5", "screen"));
		Assert.DoesNotContain("Confirm", game.Scenes());
		string played = game.Do("tap Button Next", "tap Mat", "tap Mat", "tap Mat", "wait 1.5", "tap Button Next", "tap Tab Proc");
		Assert.DoesNotContain("is off", played);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ATapOffTheStepsTargetDoesNotAdvanceIt()
	{
		var game = new Launch(Launch.NewSave());
		game.Do("tap Button Skip", "tap Button Start");
		Assert.Equal("Button Collect is off\n", game.Do("tap Button Collect"));
		Assert.Contains("buttons: Button Fever (off), Button CheckIn (off), Button Collect (off)", game.Do("screen"));

		game.Do("tap Button Next", "tap Button Next");
		Assert.Equal("Button Instant is off\n", game.Do("tap Button Instant"));
		Assert.Equal("Tab Proc is off\n", game.Do("tap Tab Proc"));
		string screen = game.Do("screen");
		Assert.Equal(new[] { "Menu", "Map" }, game.Scenes());
		Assert.Contains("Button CheckIn (off), Button Collect, Button Instant (off)", screen);
		Assert.Contains("sprite GuideArrow/Arrow: img-arrow", screen);
		Assert.Equal("Button Collect", game.Get("SSTutorialManager", "Instance").Target);

		Assert.Contains("label m_Label: Waiting takes time. Tap Instant to finish now.", game.Do("tap Button Collect", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ARestartAfterTheTutorialGoesToTopThenShopWithTheTruckKept()
	{
		string save = Launch.NewSave();
		var game = new Launch(save);
		game.Do("tap Button Skip", "tap Button Start");
		game.Call("SelfTruckLogic", "AddMat", "1", 2, false);
		game.Call("SelfTruckLogic", "AddFood", "1", 2, false);
		// From the first talk to the last one, as a food done in the kitchen jumps steps.
		game.Get("SSTutorialManager", "Instance").NextState(26);
		game.Do("wait 0.1", "tap Button Next", "tap Button Next", "quit");

		game = new Launch(save);
		Assert.Equal(new[] { "Top" }, game.Scenes());
		game.Do("tap Button Start");
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.Equal(2L, game.Call("SelfTruckLogic", "MatQuantity", "1"));
		Assert.Equal(2L, game.Call("SelfTruckLogic", "FoodQuantity", "1"));
		Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "showed_avatar_popup", 0));
	}
}
