// The map's jobs, played from `dotnet run --project host`: collecting materials, the instant bag,
// taking materials into the truck, the gift cat, Kuro and the video button.
using System.Linq;
using Xunit;

public class MapTests
{
	// A returning player on the map.
	static Launch Map()
	{
		var game = new Launch(Launch.NewSave(played: true));
		// Start comes first because the Map tab is tapped on the screen that Start opens.
		game.Do("tap Button Start", "tap Tab Map");
		return game;
	}

	/// <summary>
	/// Counts screen-dump lines carrying the bag's material sprite, so there is one line for each
	/// material drawn on the map.
	/// </summary>
	static int Mats(string screen) => screen.Split('\n').Count(l => l.Contains("sprite Bag Animation/Mat/m_Sprite: img-material-01"));

	[Fact]
	public void CollectFindsMaterialsOneByOneAndCancelKeepsThem()
	{
		var game = Map();
		game.Do("tap Button Collect");
		string screen = game.Do("screen");
		Assert.Contains("label m_LabelTime: 30s", screen);
		Assert.Contains("Button Cancel", screen);
		Assert.DoesNotContain("Button Collect", screen);

		// The first waiting material is due in 1 s and the second in 100 s, so the 2 s wait lands
		// exactly one: one material drawn and the bag at 1/3.
		game.Get("SelfMapLogic", "Map").ListWaitingMat[0].RemainTime = 1;
		game.Get("SelfMapLogic", "Map").ListWaitingMat[1].RemainTime = 100;
		screen = game.Do("wait 2", "screen");
		Assert.Equal(1, Mats(screen));
		Assert.Contains("label m_LabelBag: 1/3", screen);

		// Cancel clears the wait, as the 0s label and a TotalRemainTime of 0 show, yet the
		// material already found stays in the bag.
		screen = game.Do("tap Button Cancel", "screen");
		Assert.Contains("label m_LabelTime: 0s", screen);
		Assert.Equal(1, Mats(screen));
		Assert.Equal(0, game.Call("SelfMapLogic", "TotalRemainTime"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void InstantBagFillsTheBagForGems()
	{
		var game = Map();
		string screen = game.Do("tap Button Collect", "tap Button Instant", "screen");
		Assert.Equal("Confirm", game.Scenes()[0]);
		Assert.Contains("label m_Label: Use 1 Nyan Coins to finish now?", screen);

		// Confirming lands all three materials and takes the gem, 10 to 9. The trailing newline
		// keeps 9 from matching a longer number.
		screen = game.Do("tap Button Ok", "screen");
		Assert.Equal(3, Mats(screen));
		Assert.Contains("label m_LabelBag: 3/3", screen);
		Assert.Contains("label m_LabelGem: 9\n", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void InstantBagRefusesWhenNothingIsCollectedAndSendsAPlayerWithoutGemsToTheGemStore()
	{
		var game = Map();
		string screen = game.Do("tap Button Instant", "screen");
		Assert.Contains("label m_Label: Nothing is being collected.", screen);
		game.Do("tap Button Ok");

		// Taking 10 gems leaves 0, below the cost of 1, so the confirmed Instant shows the
		// not-enough notice and adds no material.
		game.Call("SelfCommonLogic", "UpdateGem", -10);
		screen = game.Do("tap Button Collect", "tap Button Instant", "tap Button Ok", "screen");
		Assert.Equal("Confirm", game.Scenes()[0]);
		Assert.Contains("sprite m_Image: img-map-no-coin", screen);
		Assert.Contains("label m_Label: Not enough Nyan Coins.", screen);
		Assert.Equal(0, Mats(screen));
		game.Do("tap Button Ok");
		Assert.Equal("GemStore", game.Scenes()[0]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TakingMaterialsPutsThemInTheTruckAndLevelsKuroUp()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save);
		// Materials are placed before Start, so the map draws all four as it opens.
		game.Get("SelfMapLogic", "Map").ListMat["1"] = 4;
		game.Do("tap Button Start", "tap Tab Map");
		Assert.Equal(4, Mats(game.Do("screen")));

		// Each tap takes one material, and the wait lets the taking and the level-up finish before
		// the screen is read.
		string screen = game.Do("tap Mat", "tap Mat", "tap Mat", "tap Mat", "wait 1.5", "screen");
		Assert.Equal(0, Mats(screen));
		Assert.Contains("label m_LabelBag: 0/3", screen);
		// All four reach the truck's material 1, and the count_material1 pref records the same 4.
		Assert.Equal(4, game.Get("SelfTruckLogic", "Truck").ListMat["1"]);
		Assert.Equal(4, game.Call("UnityEngine.PlayerPrefs", "GetInt", "count_material1", 0));
		Assert.Equal("NekoLevelUp", game.Scenes()[0]);
		Assert.Equal(2, game.Get("SelfMapLogic", "Map").NekoLevel);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheGiftCatComesWhenItsTimeIsUpAndGivesItsGift()
	{
		var game = Map();
		Assert.Contains("label m_Label: The gift has not arrived yet.", game.Do("tap Button Gift", "screen"));
		game.Do("tap Button Ok");

		// With 1 s left, the 2.5 s wait lets the gift arrive before the button is tapped.
		game.Get("SelfMapLogic", "Map").Gifts.RemainTime = 1;
		string screen = game.Do("wait 2.5", "tap Button Gift", "screen");
		Assert.Contains("sprite m_Image: img-lobi-gift", screen);
		// The gift is drawn from three kinds, so the label is matched against all of them.
		Assert.Matches("label m_Label: (50 G earned|You got 1 Nyan Coins!|You got 2 Rice!)", screen);
		Assert.Contains("Button Gift (off)", screen);
		// Once the gift is given, the button goes off and the timer restarts at 90.
		Assert.Equal(90, game.Get("SelfMapLogic", "Map").Gifts.RemainTime);
		// RankingManager logs the reply to the score sent after gold comes in as an error.
		Assert.Empty(game.Errors.Where(e => !e.StartsWith("message : ")));
	}

	[Fact]
	public void KuroShowsItsStatus()
	{
		var game = Map();
		string screen = game.Do("tap Button Kuro", "screen");
		Assert.Equal("NekoStatus", game.Scenes()[0]);
		Assert.Contains("label m_NekoStatus/m_NekoName: Kuro", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheVideoButtonShowsAVideo()
	{
		var game = Map();
		// Printed returns what the command wrote, and that is where the video call logs itself.
		Assert.Contains("[Unity Ads] video shown", game.Printed("tap Button GameFeat"));
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MaterialsFoundWhileTheMapIsHiddenAreThereWhenItOpensAgain()
	{
		var game = Map();
		game.Do("tap Button Collect", "tap Tab Shop");
		// Every waiting material is due in 1 s, so the 3.5 s wait lands all three while the Shop
		// tab hides the map.
		foreach (dynamic mat in game.Get("SelfMapLogic", "Map").ListWaitingMat) mat.RemainTime = 1;
		string screen = game.Do("wait 3.5", "tap Tab Map", "screen");
		Assert.Equal(3, Mats(screen));
		Assert.Contains("label m_LabelBag: 3/3", screen);
		Assert.Contains("label m_LabelTime: 0s", screen);
		Assert.Empty(game.Errors);
	}
}
