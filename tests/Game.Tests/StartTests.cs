// The jobs of the start, played as a new user would from `dotnet run --project host`: each test
// starts the game as host/ does and types the same commands.
using System;
using System.Linq;
using Xunit;

public class StartTests
{
	/// <summary>
	/// The 0.3 s of frames lets the scenes that Start opens appear before the screen is read.
	/// </summary>
	static string Start(Launch game)
	{
		game.Do("tap Button Start");
		game.Frames(0.3f);
		return game.Do("screen");
	}

	[Fact]
	public void FirstLaunchShowsTheStoryUntilTheTutorialIsPlayed()
	{
		string save = Launch.NewSave();
		// A save that has not played opens on the Story.
		var game = new Launch(save);
		Assert.Equal(new[] { "Story" }, game.Scenes());
		Assert.Contains("texture m_Now: img-story-001", game.Do("wait 2.5", "screen"));
		Assert.Contains("texture m_Now: img-story-002", game.Do("tap Button Next", "wait 2.5", "screen"));
		// Skipping the story leads to Top but does not mark the tutorial as played.
		game.Do("tap Button Skip");
		Assert.Equal(new[] { "Top" }, game.Scenes());
		Assert.Empty(game.Errors);
		game.Do("quit");

		game = new Launch(save);
		// So the same save reopens on the Story.
		Assert.Equal(new[] { "Story" }, game.Scenes());
		// Setting the flag on the running GameManager is enough for a new Launch over the save to
		// open at Top.
		game.Get("GameManager", "Instance").PlayedTutorial = true;
		Assert.Equal(new[] { "Top" }, new Launch(save).Scenes());
	}

	[Fact]
	public void TitleShowsNewsAndStartsMapForANewPlayerAndShopForAReturningOne()
	{
		var game = new Launch(Launch.NewSave());
		game.Do("tap Button Skip");
		// A new player's title shows the news page after 1.5 s, and Close removes it.
		Assert.Contains("web m_WebView: http://info.example/app-info-android", game.Do("wait 1.5", "screen"));
		Assert.DoesNotContain("web ", game.Do("tap Button Close", "screen"));
		Start(game);
		Assert.Equal(new[] { "Tutorial", "Menu", "Map" }, game.Scenes());
		// Starting the tutorial also creates the "Res" object.
		Assert.NotNull(game.Call("UnityEngine.GameObject", "Find", "Res"));
		Assert.Empty(game.Errors);

		game = new Launch(Launch.NewSave(played: true));
		Assert.Equal(new[] { "Top" }, game.Scenes());
		Assert.DoesNotContain("web ", game.Do("tap Button Close", "wait 1.5", "screen"));
		Start(game);
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MenuTabsSwitchScreensAndLabelsFollowGoldAndGems()
	{
		var game = new Launch(Launch.NewSave(played: true));
		string screen = Start(game);
		// A played save starts with 100 gold and 10 gems.
		Assert.Contains("label m_LabelGold: 100\n", screen);
		Assert.Contains("label m_LabelGem: 10\n", screen);
		foreach (string tab in new[] { "Map", "Proc", "Store", "Note", "Shop" })
		{
			game.Do("tap Tab " + tab);
			Assert.Equal(tab, game.Scenes().Last());
			// The tab line marks the shown tab with "(off)". Splitting on "(off)" and skipping the
			// first piece leaves exactly one piece when exactly one tab is off.
			string tabs = game.Do("screen").Split('\n').First(l => l.Contains("Tab Map"));
			Assert.Contains($"Tab {tab} (off)", tabs);
			Assert.Single(tabs.Split("(off)").Skip(1));
		}
		game.Call("SelfCommonLogic", "UpdateGold", 1234);
		game.Call("SelfCommonLogic", "UpdateGem", 5);
		screen = game.Do("screen");
		// 1234 + 100 = 1,334, with the thousands separator; 5 + 10 = 15.
		Assert.Contains("label m_LabelGold: 1,334\n", screen);
		Assert.Contains("label m_LabelGem: 15\n", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void PopupsShowRunTheirCallbacksAndCloseTopFirst()
	{
		var game = new Launch(Launch.NewSave(played: true));
		Start(game);
		game.Do("tap Tab Store", "tap Button BuyCarButton");
		Assert.Equal("Confirm", game.Scenes()[0]);
		Assert.Contains("sprite m_Image: img-shop-register", game.Do("screen"));
		game.Do("tap Button Cancel");
		Assert.Equal(new[] { "Menu", "Store" }, game.Scenes());
		game.Do("tap Button BuyCarButton", "tap Button Ok");
		Assert.Equal(new[] { "Notify", "Menu", "Store" }, game.Scenes());

		// Asked for while a Notify is open, the next one opens when that one closes.
		bool called = false;
		// Asked for while a Notify is open, this popup waits; its callback runs only when it is
		// closed.
		game.Call("PopUp", "Notify", "Hello cat", "img-note-jem-get", (Action)(() => called = true));
		game.Do("tap Button Ok");
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: Hello cat", screen);
		Assert.Contains("sprite m_Image: img-note-jem-get", screen);
		Assert.False(called);
		game.Do("tap Button Ok");
		Assert.True(called);
		Assert.Equal(new[] { "Menu", "Store" }, game.Scenes());

		game.Do("tap Button Setting", "tap Button Help");
		// Help opens over Setting, and Close shuts only the top one.
		Assert.Equal(new[] { "Help", "Setting", "Menu", "Store" }, game.Scenes());
		game.Do("tap Button Close");
		Assert.Equal(new[] { "Setting", "Menu", "Store" }, game.Scenes());
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void PauseAndQuitSaveAndARestartShowsTheSameGoldGemsAndLevels()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save);
		game.Call("SelfCommonLogic", "UpdateGold", 1000);
		game.Call("SelfCommonLogic", "UpdateGem", 5);
		// Pausing saves the 1100 gold and 15 gems for the next Launch.
		game.Do("pause");

		game = new Launch(save);
		string screen = Start(game);
		Assert.Contains("label m_LabelGold: 1,100\n", screen);
		Assert.Contains("label m_LabelGem: 15\n", screen);
		game.Do("tap Tab Store", "tap Button BuyBagButton", "tap Button Ok");
		// 1100 − 150 for the bag + 7 = 957 after the quit below.
		game.Call("SelfCommonLogic", "UpdateGold", 7);
		Assert.Empty(game.Errors);
		game.Do("quit");

		game = new Launch(save);
		screen = Start(game);
		Assert.Contains("label m_LabelGold: 957\n", screen);
		Assert.Contains("label m_LabelGem: 15\n", screen);
		Assert.Equal(2, game.Get("SelfMapLogic", "Map").BagLevel);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TimeManagersCatchUpTheTimeThatPassedWhileClosed()
	{
		string save = Launch.NewSave(played: true);
		new Launch(save).Do("tap Button Start", "quit");
		// Closed moves the order manager's saved time 10 minutes back.
		Launch.Closed(save, "ShopOrderManager", TimeSpan.FromMinutes(10));

		var game = new Launch(save);
		// No orders exist before Start; the catch-up runs once Start is tapped and brings two.
		Assert.Equal(0, game.Get("SelfOrderLogic", "Orders").ListOrder.Count);
		string screen = Start(game);
		Assert.Equal(2, game.Get("SelfOrderLogic", "Orders").ListOrder.Count);
		// This counts order buttons as occurrences in the ShopSlot1 button line, so a button name
		// repeated on that line still counts.
		Assert.Equal(2, screen.Split('\n').Single(l => l.Contains("buttons:") && l.Contains("ShopSlot1")).Split("m_OrderPrefab(Clone)").Length - 1);
		Assert.Empty(game.Errors);
	}
}
