// The cooking jobs of the Proc screen, played as a returning player whose truck holds materials:
// each test starts the game as host/ does and types the same commands.
using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class ProcTests
{
	/// <summary>
	/// Finds the first line equal to the scene's name in the screen dump, then the first buttons
	/// line after it. First throws when no such line follows.
	/// </summary>
	static string Buttons(string screen, string scene) =>
		screen.Split('\n').SkipWhile(l => l != scene).First(l => l.StartsWith("  buttons:"));

	// The Proc screen with a processor's ProcMake open; mats of material 1 in the truck.
	static Launch Open(string save, int mats)
	{
		var game = new Launch(save);
		// Materials are added before Start, so the truck holds them when the Proc screen opens.
		game.Call("SelfTruckLogic", "AddMat", "1", mats, false);
		game.Do("tap Button Start", "tap Tab Proc", "tap Processor02");
		return game;
	}

	/// <summary>
	/// Counts the recipes queued in processor 1's ListRecipe.
	/// </summary>
	static int Recipes(Launch game) => game.Get("SelfProcLogic", "Procs").ListProc["1"].ListRecipe.Count;

	[Fact]
	public void OpeningAProcessorShowsItsFoodSlotsAndNeedsAndCloseReturnsToProc()
	{
		var game = Open(Launch.NewSave(played: true), 0);
		string screen = game.Do("screen");
		// Scenes lists the open scenes front to back: Menu, then ProcMake over Proc.
		Assert.Equal(new[] { "Menu", "ProcMake", "Proc" }, game.Scenes());
		Assert.Contains("label m_FoodName: Grilled Fish\n", screen);
		Assert.Contains("label m_FoodPrice: 20両\n", screen);
		Assert.Contains("label m_FoodList/m_Food1/m_TimeLabel: 20s\n", screen);
		Assert.Equal("  buttons: Button Close, Button Plus, m_Food1, Food 2", Buttons(screen, "ProcMake"));
		// With no material in the truck, the need shows -1. Its label's red channel is read
		// through a UILabel looked up by reflection.
		Assert.Contains("label m_MatList/Mat001/m_Require/m_LabelRequire: -1\n", screen);
		dynamic require = game.Call("UnityEngine.GameObject", "Find", "m_LabelRequire");
		Assert.Equal(1f, (float)require.GetComponent(((object)require).GetType().Assembly.GetType("UILabel")).color.r);
		Assert.Contains("Button Make", Buttons(screen, "Proc"));

		screen = game.Do("tap Button Close", "screen");
		Assert.Equal(new[] { "Menu", "Proc" }, game.Scenes());
		Assert.DoesNotContain("m_LabelRequire", screen);
		Assert.DoesNotContain("Button Make", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MakeTakesTheMaterialsIntoTheFirstSlotAndRefusesWhenShortOrFull()
	{
		var game = Open(Launch.NewSave(played: true), 0);
		string screen = game.Do("tap Button Make", "screen");
		Assert.Equal("Notify", game.Scenes()[0]);
		Assert.Contains("label m_Label: Not enough materials.", screen);
		Assert.Equal(0, Recipes(game));

		game.Do("tap Button Ok");
		game.Call("SelfTruckLogic", "AddMat", "1", 2, false);
		// With 2 materials, Make takes 1 and leaves 1. At 1.2 s into the 20 s cook the slot reads
		// 18s or 19s, and Instant appears.
		screen = game.Do("tap Button Make", "wait 1.2", "screen");
		Assert.Equal(1, Recipes(game));
		Assert.Equal(1L, game.Call("SelfTruckLogic", "MatQuantity", "1"));
		Assert.Contains("label m_MatList/Mat001/m_LabelQuantity: 1\n", screen);
		Assert.Matches("m_Food1/m_TimeLabel: 1[89]s", screen);
		Assert.Contains("Button Instant", Buttons(screen, "ProcMake"));

		// The second Make uses the last material. The third, with both slots busy and no material
		// left, shows the shop-full notice rather than the materials one.
		screen = game.Do("tap Button Make", "tap Button Make", "screen");
		Assert.Contains("label m_Label: The shop is full of food.", screen);
		Assert.Equal(2, Recipes(game));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void CookingCatchesUpWhileAwayFromTheScreenOrTheGame()
	{
		string save = Launch.NewSave(played: true);
		var game = Open(save, 2);
		game.Do("tap Button Make", "tap Tab Shop", "pause");
		DateTime earlier = DateTime.Now - TimeSpan.FromSeconds(30);
		// Backdating the manager's last time by 30 s, more than the 20 s cook, makes resume finish
		// it: foods appear and no recipe is left.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "ProcManager_last_time", earlier.ToString(CultureInfo.InvariantCulture));
		string screen = game.Do("resume", "tap Tab Proc", "screen");
		// Splitting on the sprite text and subtracting 1 counts how often it occurs.
		Assert.Equal(2, screen.Split("sprite Container Food/Food/m_Sprite: img-food-01").Length - 1);
		Assert.Equal(0, Recipes(game));

		game.Do("tap Processor02", "tap Button Make", "quit");
		// The second cook, made before quit, is finished after Launch.Closed is given the save,
		// ProcManager and 30 s: the relaunch shows 4 foods, 2 more than before.
		Launch.Closed(save, "ProcManager", TimeSpan.FromSeconds(30));

		game = new Launch(save);
		game.Do("tap Button Start");
		game.Frames(0.3f);
		screen = game.Do("tap Tab Proc", "screen");
		Assert.Equal(4, screen.Split("sprite Container Food/Food/m_Sprite: img-food-01").Length - 1);
		Assert.Equal(4, game.Get("SelfProcLogic", "Procs").ListFood["1"]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void InstantCookingCostsGemsAndRefusesWithNothingCookingOrTooFewGems()
	{
		var game = Open(Launch.NewSave(played: true), 2);
		// With nothing cooking yet, Instant only shows a notice.
		string screen = game.Do("tap OnInstantTap", "screen");
		Assert.Contains("label m_Label: Nothing is being cooked.", screen);

		game.Do("tap Button Ok", "tap Button Make");
		screen = game.Do("tap Button Instant", "screen");
		Assert.Equal("Confirm", game.Scenes()[0]);
		Assert.Contains("label m_Label: Use 1 Nyan Coins to finish now?", screen);
		// Confirming pays 1 gem, 10 to 9, and finishes the cook into 2 foods, with ProcMake still
		// open after the 0.6 s wait.
		screen = game.Do("tap Button Ok", "wait 0.6", "screen");
		Assert.Contains("label m_LabelGem: 9\n", screen);
		Assert.Equal(new[] { "Menu", "ProcMake", "Proc" }, game.Scenes());
		Assert.Equal(2, screen.Split("Container Food/Food/m_Sprite").Length - 1);
		Assert.DoesNotContain("Button Instant", screen);

		// Taking 9 gems leaves 0, so the next Instant leads to the not-enough notice and the
		// GemStore, and the new cook stays queued.
		game.Call("SelfCommonLogic", "UpdateGem", -9);
		game.Do("tap Button Make", "tap Button Instant");
		screen = game.Do("tap Button Ok", "screen");
		Assert.Contains("label m_Label: Not enough Nyan Coins.", screen);
		game.Do("tap Button Ok");
		Assert.Equal("GemStore", game.Scenes()[0]);
		Assert.Equal(1, Recipes(game));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void PlusAddsACookingSlotForGemsUpToTheMax()
	{
		var game = Open(Launch.NewSave(played: true), 0);
		string screen = game.Do("tap Button Plus", "screen");
		Assert.Contains("label m_Label: Add a cooking slot for 5 Nyan Coins?", screen);

		// 10 minus 6 leaves 4 gems, short of the 5-gem slot, so confirming leads to the GemStore.
		game.Call("SelfCommonLogic", "UpdateGem", -6);
		screen = game.Do("tap Button Ok", "screen");
		Assert.Contains("label m_Label: Not enough Nyan Coins.", screen);
		game.Do("tap Button Ok");
		Assert.Equal("GemStore", game.Scenes()[0]);

		game.Do("tap Button Close");
		// One more gem makes exactly 5, so the slot is bought, the gems drop to 0 and a third 20s
		// slot appears.
		game.Call("SelfCommonLogic", "UpdateGem", 1);
		game.Do("tap Button Plus", "tap Button Ok");
		screen = game.Do("screen");
		Assert.Contains("label m_LabelGem: 0\n", screen);
		Assert.Contains("label m_FoodList/m_Grid/Food 3/m_TimeLabel: 20s", screen);
		Assert.DoesNotContain("Button Plus", screen);
		// With Plus gone, the tap goes to the OnPlusTap handler, and the kitchen is already at
		// level 3, the top.
		screen = game.Do("tap OnPlusTap", "tap Button Ok", "screen");
		Assert.Contains("label m_Label: Your kitchen is already at the top level.", screen);
		Assert.Equal(3, game.Get("SelfProcLogic", "Procs").ListProc["1"].ProcLevel);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void CollectingFoodFillsTheTruckSharesTheFirstAndLevelsMikeUp()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Get("SelfProcLogic", "Procs").ListFood["1"] = 4;
		game.Do("tap Button Start", "tap Tab Proc");
		// The first food of a kind opens Share with its text, and count_food1 starts counting.
		string screen = game.Do("tap Food", "wait 1.2", "screen");
		Assert.Equal("Share", game.Scenes()[0]);
		Assert.Contains("label m_Label: A whole fish, grilled on a stick.", screen);
		Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "count_food1", 0));

		// Three more taps make 4 foods, enough for Mike's level 2, which matches the 0/4 need
		// shown in the status test.
		screen = game.Do("tap Button Ok", "tap Food", "tap Food", "tap Food", "wait 1.2", "screen");
		Assert.Equal(new[] { "NekoLevelUp", "Menu", "Proc" }, game.Scenes());
		Assert.Contains("label m_LabelLevelUp: Mike leveled up!", screen);
		Assert.DoesNotContain("Container Food/Food", screen);
		Assert.Equal(4, game.Call("UnityEngine.PlayerPrefs", "GetInt", "count_food1", 0));
		Assert.Equal(2, game.Get("SelfProcLogic", "Procs").NekoLevel);

		screen = game.Do("tap Button Status", "screen");
		Assert.Equal("NekoStatus", game.Scenes()[0]);
		Assert.Contains("label m_NekoStatus/m_NekoName: Mike", screen);
		screen = game.Do("tap Button Ok", "tap Tab Shop", "tap ShopSlot1", "screen");
		Assert.Contains("label m_Grid/LineUpFood1/m_LabelQuantity: 4\n", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MikeShowsWhatHeNeedsForTheNextLevel()
	{
		var game = new Launch(Launch.NewSave(played: true));
		string screen = game.Do("tap Button Start", "tap Tab Proc", "tap Button Mike", "screen");
		Assert.Equal(new[] { "NekoStatus", "Menu", "Proc" }, game.Scenes());
		Assert.Contains("label m_NekoStatus/m_NekoName: Mike", screen);
		Assert.Contains("m_StatusItemPrefab(Clone)/m_LabelQuantity: 0/4", screen);
		Assert.Empty(game.Errors);
	}
}
