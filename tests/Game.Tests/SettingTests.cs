// The jobs of the Setting and GemStore popups, played as a returning user would from
// `dotnet run --project host`: sound and push switches, story replay, help, terms, recommended
// apps and buying gems.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SettingTests
{
	// Setting opened from the menu over the Store screen.
	static Launch OpenSetting(string save = null)
	{
		var game = new Launch(save ?? Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Store", "tap Button Setting");
		return game;
	}

	/// <summary>
	/// Finds the type by name in GameManager's assembly and sets its public static field. GetField
	/// without flags sees only public members, and a missing type or field gives null, so the call
	/// throws.
	/// </summary>
	static void SetStatic(Launch game, string type, string field, object value) =>
		((object)game.Get("GameManager", "Instance")).GetType().Assembly.GetType(type).GetField(field).SetValue(null, value);

	/// <summary>
	/// Returns the values of EtceteraAndroid's static scheduledNotifications dictionary, which
	/// holds the notifications a pause has queued.
	/// </summary>
	static ICollection Scheduled(Launch game) =>
		((IDictionary)((object)game.Get("GameManager", "Instance")).GetType().Assembly.GetType("EtceteraAndroid").GetField("scheduledNotifications").GetValue(null)).Values;

	[Fact]
	public void SoundSwitchesAreKeptAndThePushSwitchDecidesWhatAPauseSchedules()
	{
		string save = Launch.NewSave(played: true);
		var game = OpenSetting(save);
		Assert.Contains("m_SwitchSE_Android/m_Sprite: switch-on", game.Do("screen"));
		// The device muted and unmuted: the music comes back.
		game.Get("SoundManager", "Instance").SendMessage("OnMute");
		game.Get("SoundManager", "Instance").SendMessage("OnUnmute");
		Assert.True(game.Get("SoundTools", "Source").isPlaying);
		game.Do("tap m_SwitchSE_Android", "tap m_SwitchBGM_Android");
		Assert.True(game.Get("SoundManager", "Instance").IsMuteBGM());
		// A collection is started so the pause has a bag-full notice to queue.
		game.Call("SelfMapLogic", "StartCollect");
		game.Do("pause");
		// With push on, the pause queues 21 notifications, among them the bag-full one and a fixed
		// message at 5875200 s.
		string[] scheduled = Scheduled(game).Cast<string>().ToArray();
		Assert.Equal(21, scheduled.Length);
		Assert.Contains(scheduled, n => n.EndsWith("Cat Food Truck: Your bag is full of materials!"));
		Assert.Contains("in 5875200 s: Cat Food Truck: The cats are hungry for customers! Open your food truck.", scheduled);
		game.Do("resume");
		Assert.Empty(Scheduled(game));

		// Push off: a pause schedules nothing.
		game.Do("tap m_SwitchPush_Android", "pause", "resume", "quit");
		Assert.Empty(Scheduled(game));
		// Relaunching the same save shows all three switches still off, so they were written to
		// the save.
		game = OpenSetting(save);
		string screen = game.Do("screen");
		Assert.Contains("m_SwitchSE_Android/m_Sprite: switch-off", screen);
		Assert.Contains("m_SwitchBGM_Android/m_Sprite: switch-off", screen);
		Assert.Contains("m_SwitchPush_Android/m_Sprite: switch-off", screen);
		game.Do("pause");
		Assert.Empty(Scheduled(game));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void StoryReplayListsTheChaptersOfTheCarLevelAndPlaysOne()
	{
		var game = OpenSetting();
		// CarLevel 2 makes the replay list offer chapters 1 and 2.
		game.Get("SelfShopLogic", "Shop").CarLevel = 2;
		game.Do("tap Button Story");
		string screen = game.Do("screen");
		Assert.Contains("m_PreStoryItemPrefab(Clone)01/m_Label: 1.The first day", screen);
		Assert.Contains("m_PreStoryItemPrefab(Clone)02/m_Label: 2.A bigger truck", screen);
		// Chapter 2 plays after a 2.5 s wait, showing its first image, and Skip returns to the
		// PreStory list.
		game.Do("tap m_PreStoryItemPrefab(Clone)02", "wait 2.5");
		Assert.Contains("Story\n  texture m_Now: img-story-003", game.Do("screen"));
		game.Do("tap Button Skip");
		Assert.Equal("PreStory", game.Scenes()[0]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void HelpPagesThroughItsPagesAndTheTermsOpenAndClose()
	{
		var game = OpenSetting();
		game.Do("tap Button Help");
		Assert.Contains("HelpPage_005/m_Texture: img-help-6", game.Do("screen"));
		// Next and Prev step the page count of 6 up to 2 and back to 1, each after a 0.5 s wait
		// for the turn.
		Assert.Contains("label m_LabelCount: 2/6", game.Do("tap Button Next", "wait 0.5", "screen"));
		Assert.Contains("label m_LabelCount: 1/6", game.Do("tap Button Prev", "wait 0.5", "screen"));
		game.Do("tap Button Close");
		Assert.Equal("Setting", game.Scenes()[0]);
		// The terms open in a web view, and TermClose removes both the view and its close button.
		Assert.Contains("web m_WebView: http://terms.example/terms_android", game.Do("tap Button Term", "screen"));
		game.Do("tap Button TermClose");
		string screen = game.Do("screen");
		Assert.DoesNotContain("web ", screen);
		Assert.DoesNotContain("TermClose", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ARecommendedAppGivesItsGemsOnceAndAlwaysOpensItsStorePage()
	{
		string save = Launch.NewSave(played: true);
		var game = OpenSetting(save);
		string screen = game.Do("screen");
		// The list holds Sample Diary as its third entry and leaves Sample Camera out.
		Assert.Contains("Item_002/m_LabelName: Sample Diary", screen);
		Assert.DoesNotContain("Sample Camera", screen);
		Assert.Contains("OpenURL: https://example.com/puzzle-android", game.Printed("tap Item_001"));
		screen = game.Do("wait 1.2", "screen");
		// After 1.2 s the bonus arrives: 3 gems, 10 to 13, and the row's bonus drops to 0.
		Assert.Contains("label m_Label: You got 3 Nyan Coins!", screen);
		Assert.Contains("label m_LabelGem: 13", screen);
		Assert.Contains("Item_001/m_LabelBonus: 0", screen);
		game.Do("tap Button Ok");

		// Taken already: nothing more, and the store page still opens.
		Assert.Contains("OpenURL: https://example.com/puzzle-android", game.Printed("tap Item_001"));
		// A second tap opens the page again but pays nothing: Setting stays on top and the gems
		// stay at 13.
		game.Do("wait 1.2");
		Assert.Equal("Setting", game.Scenes()[0]);
		Assert.Equal(13, game.Gem);
		Assert.Empty(game.Errors);
		game.Do("quit");
		// A relaunch from the same save still reports the bonus as taken.
		Assert.True((bool)new Launch(save).Call("SelfSettingLogic", "IsGotBonus", "1"));
	}

	[Fact]
	public void TheGemStoreListsTheProductsByPriceAndTheStoreRefusesToSell()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Store", "tap Button GemBuy");
		// Every label line of every item matches, gem and price alike, giving 10 lines. items[0]
		// holds the first gem count and items[9] a price.
		string[] items = game.Do("screen").Split('\n').Where(l => l.Contains("GemStoreItem(Clone)/m_Label")).ToArray();
		Assert.Equal(10, items.Length);
		Assert.Contains("m_LabelGem: Nyan Coins × 10", items[0]);
		Assert.Contains("m_LabelPrice: $5.99", items[9]);
		// Purchases fail unless the flag below is set, so an alert prints and the gems stay at 10.
		Assert.Contains("[Alert] The purchase failed.\n6 [OK]", game.Printed("tap GemStoreItem(Clone)"));
		Assert.Equal(10, game.Gem);
		Assert.Equal("GemStore", game.Scenes()[0]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void APurchaseThatSucceedsIsCreditedSavedAndConsumed()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save);
		game.Do("tap Button Start", "tap Tab Store", "tap Button GemBuy");
		// Setting testPurchaseSucceeds makes the purchases that follow succeed.
		SetStatic(game, "Prime31.GoogleIAB", "testPurchaseSucceeds", true);
		// Consumed, the same product can be bought again.
		game.Do("tap GemStoreItem(Clone)", "tap GemStoreItem(Clone)");
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: You got 10 Nyan Coins!", screen);
		// Two buys of 10 gems, starting from 10, give 30.
		Assert.Contains("label m_LabelGem: 30", screen);
		// The product's pref is empty once the purchase is consumed.
		Assert.Equal("", game.Call("UnityEngine.PlayerPrefs", "GetString", "gem_010", ""));
		// The gem total is read from PlayerPrefs.json on disk, showing the credit was saved and
		// not only shown.
		string common = (string)JsonNode.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")))["common_data"]["string"];
		Assert.Contains("\"gem\":30", common);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheThirdProductBoughtCreditsItsOwnGems()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Store", "tap Button GemBuy");
		SetStatic(game, "Prime31.GoogleIAB", "testPurchaseSucceeds", true);
		// The #3 suffix picks the third item, worth 60 gems: 10 plus 60 gives 70.
		Assert.Contains("label m_Label: You got 60 Nyan Coins!", game.Do("tap GemStoreItem(Clone) #3", "screen"));
		Assert.Equal(70, game.Gem);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AFailingProductListShowsTheNetworkErrorAndClosesTheStore()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Store");
		SetStatic(game, "BillingLoader", "billingSupported", false);
		// Billing is marked unsupported and the product list cleared, so GemBuy shows the
		// connection error instead of opening the store.
		game.Get("BillingLoader", "Instance").productList = null;
		string screen = game.Do("tap Button GemBuy", "screen");
		Assert.Contains("Notify\n  sprite m_Image: img-error\n  label m_Label: Could not connect.", screen);
		Assert.DoesNotContain("GemStore", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void APendingPurchaseFoundAtLaunchIsCreditedOnce()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save);
		// Bought, then the game stopped before crediting it: owned and marked pending.
		SetStatic(game, "Prime31.GoogleIAB", "testPurchaseSucceeds", true);
		// The purchase goes through and gem_030 is marked Pending, then the game quits before
		// crediting it.
		game.Call("Prime31.GoogleIAB", "purchaseProduct", "gem_030");
		game.Call("UnityEngine.PlayerPrefs", "SetString", "gem_030", "Pending");
		game.Do("quit");

		game = new Launch(save);
		// On relaunch the pending 30 gems are credited, 10 to 40, and the mark is cleared.
		Assert.Equal(40, game.Gem);
		Assert.Equal("", game.Call("UnityEngine.PlayerPrefs", "GetString", "gem_030", ""));
		game.Do("quit");
		// A further relaunch stays at 40, so the credit is not paid twice.
		Assert.Equal(40, new Launch(save).Gem);
	}
}
