// The Note screen's jobs, played as a returning player from `dotnet run --project host`: the
// collection book's tabs, achievements, souvenir cats and treasures.
using Xunit;

public class NoteTests
{
	// The alpha of an achievement row's gift: half until its tier is reached.
	static float GiftAlpha(Launch game, string item)
	{
		dynamic gift = game.Call("UnityEngine.GameObject", "Find", $"NoteAchi/Achievements/m_Container/{item}/m_SpriteGift");
		// Looks up UISprite by name in the assembly that defines the found object's type, then
		// reads its alpha through dynamic.
		return gift.GetComponent(((object)gift).GetType().Assembly.GetType("UISprite")).alpha;
	}

	// A returning player on the given section of NoteAchi (Achievement, Souvenir or Treasure).
	static Launch Open(string section, params (string key, int value)[] prefs)
	{
		var game = new Launch(Launch.NewSave(played: true));
		// Prefs are written before Start, so the Note screen reads them as it opens.
		foreach (var (key, value) in prefs) game.Call("UnityEngine.PlayerPrefs", "SetInt", key, value);
		// 6 km are driven first, enough to reach the first drive tier, as the claimable first row
		// shows.
		game.Call("SelfMapLogic", "AddKmToFever", 6f, true);
		game.Do("tap Button Start", "tap Tab Note", "tap Tab NoteAchi", "tap Button " + section);
		return game;
	}

	[Fact]
	public void TabsListWhatWasFoundAndClearTheirNewBadges()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start");
		game.Call("SelfTruckLogic", "AddMat", "1", 3, true);
		game.Call("SelfTruckLogic", "AddFoodMadeTotal", "1", 1);
		// Shibuya is set twice and Shinjuku once, which gives the log counts of 2 and 1 checked
		// below.
		foreach (string city in new[] { "Shibuya", "Shibuya", "Shinjuku" }) game.Call("SelfMapLogic", "SetCurrentCity", city, null);
		Assert.Contains("sprite Note New: icon-new", game.Do("screen"));

		string screen = game.Do("tap Tab Note", "screen");
		Assert.Contains("m_PageManager/Page_000/m_Container/Item_001/m_LabelName: Fish\n", screen);
		Assert.Contains("Page_000/m_Container/Item_002/m_LabelName: ???\n", screen);
		Assert.Contains("Page_001/m_Container/Item_005/m_LabelName: ???\n", screen);
		// Only material 1 is known, so the rest read ???, and the materials book has two pages.
		Assert.Contains("label m_LabelCount: 1/2\n", screen);
		Assert.Contains("label m_LabelCount: 2/2\n", game.Do("tap Button Next", "wait 0.6", "screen"));
		foreach (string tab in new[] { "Food 2 Grilled Fish", "Proc 3 Grill", "Car 2 Small Truck" })
		{
			// Each entry splits into three words: the tab suffix, a still-locked item number and
			// item 1's name. "Food 2 Grilled Fish" checks NoteFood with Item_002 locked and
			// Item_001 named Grilled Fish.
			string[] words = tab.Split(' ', 3);
			screen = game.Do("tap Tab Note" + words[0], "screen");
			Assert.Contains($"Item_001/m_LabelName: {words[2]}\n", screen);
			Assert.Contains($"Item_00{words[1]}/m_LabelName: ???\n", screen);
		}
		// Visiting a tab clears its new badge, while the Log tab keeps its badge until it is
		// opened.
		Assert.DoesNotContain("New Food", screen);
		Assert.Contains("sprite New Log: icon-new", screen);
		screen = game.Do("tap Tab NoteLog", "screen");
		Assert.Contains("Item_000/m_LabelCity: Shibuya\n  label m_Container/Item_000/m_LabelCount: 2\n", screen);
		Assert.Contains("Item_001/m_LabelCity: Shinjuku\n  label m_Container/Item_001/m_LabelCount: 1\n", screen);
		Assert.DoesNotContain("icon-new", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AFlickTurnsTheMaterialsPage()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Note");
		// A 300 px drag to the left turns to the second page.
		Assert.Contains("label m_LabelCount: 2/2\n", game.Do("drag Page_000 -300 0", "wait 0.5", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AReachedAchievementGivesItsGemsAndMovesToTheNextTier()
	{
		var game = Open("Achievement");
		// An alpha of 1 marks the first tier as reached.
		Assert.Equal(1f, GiftAlpha(game, "Item_000"));
		// Claiming gives 1 gem, 10 to 11, and the row moves on to the 20 km tier with a bonus of
		// 2.
		game.Do("tap Item_000");
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: You got 1 Nyan Coins!", screen);
		Assert.Contains("label m_LabelGem: 11\n", screen);
		Assert.Contains("Item_000/m_LabelDescription: Drive 20 km\n", screen);
		Assert.Contains("Item_000/m_LabelGemBonus: 2\n", screen);
		game.Do("tap Button Ok", "tap Button Back");
		Assert.Contains("buttons: Button Back, Button Souvenir, Button Treasure, Button Achievement\n", game.Do("screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AnUnlockedSouvenirCatOpensItsSharePopup()
	{
		// Setting collection_neko1 to 1 unlocks the first cat, and tapping it opens Share with its
		// image.
		var game = Open("Souvenir", ("collection_neko1", 1));
		game.Do("tap CollectionNeko01");
		string screen = game.Do("screen");
		Assert.Equal("Share", game.Scenes()[0]);
		Assert.Contains("texture m_Image: go-0001\n  label m_Label: I found the Shibuya cat!", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ACompleteTreasureSharesThenGivesItsGems()
	{
		// These counts make the first treasure complete while the second stays off.
		var game = Open("Treasure", ("count_food1", 3), ("count_material3", 2), ("count_food2", 1));
		Assert.Contains("buttons: Button Back, CollectionOtakara1, CollectionOtakara2 (off)\n", game.Do("screen"));
		// Tapping an off button only prints that it is off.
		Assert.Equal("CollectionOtakara2 is off\n", game.Do("tap CollectionOtakara2"));
		game.Do("tap CollectionOtakara1");
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: I found the treasure \"Golden Fish\"!", screen);
		// The 2 gems, 10 to 12, are already in while the share shows, and its Ok then brings the
		// gem notice.
		Assert.Contains("label m_LabelGem: 12\n", screen);
		Assert.Contains("label m_Label: You got 2 Nyan Coins!", game.Do("tap Button Ok", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AnUnreachedTierALockedCatAndAClaimedTreasureGiveNothing()
	{
		var game = Open("Achievement");
		// Half alpha marks the Kuro tier as unreached, so the tap opens nothing.
		Assert.Equal(0.5f, GiftAlpha(game, "Item_002"));
		game.Do("tap Item_002");
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.Contains("Item_002/m_LabelDescription: Raise Kuro to level 2\n", game.Do("screen"));
		Assert.Equal(-1, game.Get("SelfNoteLogic", "Note").ListAchievement["KuroLevel"]);

		game = Open("Souvenir", ("collection_neko1", 1));
		// Only cat 1 is unlocked, so cat 2 opens nothing.
		game.Do("tap CollectionNeko02");
		Assert.Equal("Menu", game.Scenes()[0]);

		game = Open("Treasure", ("count_food1", 3));
		// The two Oks close the share and the gem notice. The second tap finds the treasure
		// claimed, and the gems stay at 12.
		game.Do("tap CollectionOtakara1", "tap Button Ok", "tap Button Ok", "tap CollectionOtakara1");
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.Contains("label m_LabelGem: 12\n", game.Do("screen"));
		Assert.Empty(game.Errors);
	}
}
