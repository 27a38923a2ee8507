// The Store's jobs, played from `dotnet run --project host` by a returning player: the bag,
// telescope, processor and car upgrades, the special telescope and its hourly offer, the panels,
// the ads of sold-out items and the partner coupons; the map shows each purchase.
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts from a save that has already played the tutorial, enters the Store, and checks
/// both the screen dump and the game objects it reads through Launch.
/// </summary>
public class StoreTests
{
	// A returning player with gold to spend, in the Store.
	static Launch Store(int gold = 2000, string save = null)
	{
		// Unless a save folder is given, a fresh one marked as already played is used, so the
		// launch skips the tutorial.
		var game = new Launch(save ?? Launch.NewSave(played: true));
		// Gold is set before any tap, so the Store's labels are built with this amount.
		game.Call("SelfCommonLogic", "UpdateGold", gold);
		// The Start tap leads past the title, and the Store tab is only tapped after it.
		game.Do("tap Button Start", "tap Tab Store");
		return game;
	}

	/// <summary>
	/// Indented lines of the screen dump are the contents of a scene, so only the unindented,
	/// non-empty lines are kept, and these name the open scenes. For example, "Menu\n  label
	/// x\nMap" gives ["Menu", "Map"].
	/// </summary>
	static string[] Scenes(string screen) => screen.Split('\n').Where(l => l.Length > 0 && l[0] != ' ').ToArray();

	/// <summary>
	/// Finds the type by its full name in the game's own assembly, taken from the GameManager
	/// instance's type, and builds it with the given constructor arguments. An unknown name makes
	/// GetType return null, and CreateInstance then throws.
	/// </summary>
	static object New(Launch game, string type, params object[] args) =>
		Activator.CreateInstance(((object)game.Get("GameManager", "Instance")).GetType().Assembly.GetType(type), args);

	[Fact]
	public void ABiggerBagShowsOnTheMapAndItsSharePopupFollowsTheAd()
	{
		// With the default 2000 gold, the 1,950 label below shows that the bag costs 50.
		var game = Store();
		game.Do("tap Button BuyBagButton", "tap Button Ok");
		string screen = game.Do("screen");
		Assert.Equal(new[] { "Menu", "Map" }, Scenes(screen));
		Assert.Contains("label m_LabelBag: 0/5", screen);
		Assert.Contains("label m_LabelGold: 1,950", screen);
		// The level is read from the map's data, not only from the screen.
		Assert.Equal(2, game.Get("SelfMapLogic", "Map").BagLevel);

		// The ad's close brings the share, whose first post gives a gem.
		Assert.Contains("[Adfurikun] interstitial 0 shown", game.Printed("wait 2.3"));
		// The screen is read again after the ad wait, so the popup on top is the share.
		screen = game.Do("screen");
		Assert.Equal("Share", Scenes(screen)[0]);
		Assert.Contains("texture m_Image: img-bag-2", screen);
		Assert.Contains("label m_Label: My food truck just got an upgrade!", screen);
		game.Do("tap Button Tw", "input ok");
		Assert.Equal(11, game.Gem);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ABetterTelescopeShowsOnTheMapAndRefusesOnceAtTheTop()
	{
		var game = Store();
		// The confirming Ok is needed before the purchase shows on the map.
		string screen = game.Do("tap Button BuyTelescopeButton", "tap Button Ok", "screen");
		Assert.Contains("sprite m_TelescopeSprite: img-telescope-2", screen);
		Assert.Equal(2, game.Get("SelfMapLogic", "Map").TelescopeLevel);

		// The second buy is made at level 2, so level 2 is the top and the item's description
		// switches to sold out.
		screen = game.Do("tap Tab Store", "tap OnBuyTelescopeButtonTap", "tap Button Ok", "screen");
		Assert.Contains("label m_Label: Your telescope is already at the top level.", screen);
		Assert.Contains("m_Telescope/LabelDescription: Sold out. You have the best one!", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ANewProcessorOpensTheKitchenWithIt()
	{
		var game = Store();
		game.Do("tap Button BuyProcButton", "tap Button Ok");
		string screen = game.Do("screen");
		Assert.Equal(new[] { "Menu", "Proc" }, Scenes(screen));
		Assert.Contains("Processor03", screen);
		// A second processor buy is refused with the kitchen text, so one purchase gives every
		// kitchen.
		Assert.Contains("label m_Label: You already have every kitchen.", game.Do("tap Tab Store", "tap OnBuyProcButtonTap", "tap Button Ok", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ABiggerCarShowsOnTheMapAddsAShopSlotAndAStoryChapter()
	{
		var game = Store();
		// Bag, telescope and kitchen are raised by direct calls, which meets the three level-2
		// needs named in the truck refusal, so the car buy goes through.
		foreach (var (type, buy) in new[] { ("SelfMapLogic", "LevelBagUp"), ("SelfMapLogic", "LevelTelescopeUp"), ("SelfProcLogic", "BuyNewProc") }) game.Call(type, buy);
		string screen = game.Do("tap Button BuyCarButton", "tap Button Ok", "screen");
		Assert.Contains("sprite m_CarSprite: img-map-car-2", screen);
		Assert.Contains("ShopSlot2", game.Do("tap Tab Shop", "screen"));
		Assert.Contains("m_Label: 2.A bigger truck", game.Do("tap Button Setting", "tap Button Story", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheSpecialTelescopeShowsOnTheMapWithItsTimeLeft()
	{
		var game = Store();
		// The 0.8 second wait lets the switch to the special panel finish before the dump.
		string screen = game.Do("tap Button BtnSpecial", "wait 0.8", "screen");
		Assert.Contains("m_SpecialTelescope/LabelDescription: Fish Scope / Finds more fish for 2 minutes. 120 gold", screen);

		screen = game.Do("tap Button BuySpecialTelescopeButton", "tap Button Ok", "screen");
		Assert.Contains("sprite m_SpecialTeleSprite: telescope-0001", screen);
		// Either time left is accepted, since a second may pass between the buy and the dump.
		Assert.Matches("label m_LabelSpecialTele: 0(2:00|1:59)", screen);
		Assert.Contains("label m_LabelGold: 1,980", screen);
		// The enabled state is checked on the manager itself, not only on the label.
		Assert.True(game.Get("SpecialTelescopeManager", "Instance").IsSpecialTeleEnabled());
		Assert.Contains("texture m_Image: telescope-0001", game.Do("wait 0.6", "screen"));
		// Once the telescope is bought, the offer's buy button is gone from the Store.
		Assert.DoesNotContain("BuySpecialTelescopeButton", game.Do("tap Button Ok", "tap Tab Store", "screen"));
		// The coupons log that the map has had no check-in.
		Assert.Empty(game.Errors.Where(e => !e.StartsWith("Need update current location")));
	}

	[Fact]
	public void TheButtonsAndAVerticalFlickSwitchThePanels()
	{
		var game = Store();
		Assert.Contains("m_SpecialTelescope", game.Do("tap Button BtnSpecial", "wait 0.8", "screen"));
		Assert.Contains("m_Bag", game.Do("tap Button BtnNormal", "wait 0.8", "screen"));

		// An upward flick of 2000 moves from the normal panel to the special one, and a downward
		// flick moves back.
		string screen = game.Do("drag Drag 0 -2000", "wait 0.8", "screen");
		Assert.Contains("m_SpecialTelescope", screen);
		Assert.DoesNotContain("m_Bag", screen);
		Assert.Contains("m_Bag", game.Do("drag Drag 0 2000", "wait 0.8", "screen"));
	}

	[Fact]
	public void ASoldOutItemOffersAnAd()
	{
		var game = Store();
		// Nothing is sold out at first, so no ad button is shown.
		Assert.DoesNotContain("Button ShowAd", game.Do("screen"));
		game.Call("SelfMapLogic", "LevelBagUp");
		// Leaving the Store and coming back rebuilds its buttons after the bag reaches the top.
		game.Do("tap Tab Shop", "tap Tab Store");
		Assert.Contains("buttons: Button BtnSpecial, Button BuyTelescopeButton, Button ShowAd,", game.Do("screen"));
		Assert.Contains("[Adfurikun] interstitial", game.Printed("tap Button ShowAd"));
	}

	[Fact]
	public void ACouponNearAPartnerStoreBuysItsTelescopeAndTheMapShowsIt()
	{
		var game = Store();
		// The check-in puts the map's location at these coordinates, which are close enough to the
		// partner store for its coupon to be bought.
		game.Call("SelfMapLogic", "SetCurrentCity", "Harbour", New(game, "SelfLoc", 35.666f, 139.771f));
		string screen = game.Do("tap Tab Map", "tap Tab Store", "tap Button BtnSpecial", "wait 0.8", "screen");
		Assert.Contains("texture Panels/Group Special/Coupons/couponItems 0/txtrImage: store-fish-market", screen);

		screen = game.Do("tap couponItems 0", "screen");
		Assert.Contains("label lblLocationName: Harbour Fish Market, Pier 3", screen);
		Assert.Contains("label sTeleDescription: Market Fish Scope / Finds more fish for 2 minutes. 60 gold", screen);
		Assert.Contains("buttons: Button Ok, Button BuySpecialTelescopeButton, Button CouponImage", screen);
		Assert.Contains("OpenURL: https://fish-market.example/coupon", game.Printed("tap Button CouponImage"));

		screen = game.Do("tap Button BuySpecialTelescopeButton", "tap Button Ok", "screen");
		Assert.Contains("texture m_SpecialTeleImage: spscope-fish-market", screen);
		Assert.Contains("label m_LabelGold: 2,040", screen);
		// The coupon purchase is recorded in PlayerPrefs as 1.
		Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "UseCouponScope", 0));
		Assert.Contains("label m_Label: I got the Market Fish Scope at the Harbour Fish Market!", game.Do("wait 0.6", "screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ACouponCannotBeBoughtFarFromItsStoresOrBeforeAnyCheckIn()
	{
		foreach (bool checkedIn in new[] { true, false })
		{
			var game = Store();
			// These coordinates are only slightly off from the working ones, yet they are too far
			// for the coupon.
			if (checkedIn) game.Call("SelfMapLogic", "SetCurrentCity", "Harbour", New(game, "SelfLoc", 35.66f, 139.78f));
			// Each run uses a new game, so errors from the first run do not count in the second.
			string screen = game.Do("tap Tab Map", "tap Tab Store", "tap Button BtnSpecial", "wait 0.8", "tap couponItems 0", "screen");
			Assert.Contains("label lblLocationName: This coupon cannot be bought here.", screen);
			Assert.Contains("Button BuySpecialTelescopeButton (off)", screen);
			// Without a check-in, the location error is logged three times, and after a check-in
			// it is not logged at all.
			Assert.Equal(checkedIn ? 0 : 3, game.Errors.Count(e => e.StartsWith("Need update current location")));
		}
	}

	[Fact]
	public void TheRefusalsSayWhatIsMissing()
	{
		// With no gold, the bag buy fails on gold before any level check.
		var game = Store(gold: 0);
		Assert.Contains("label m_Label: Not enough gold.", game.Do("tap Button BuyBagButton", "tap Button Ok", "screen"));
		// The first Ok closes the gold refusal before the truck is tried.
		string screen = game.Do("tap Button Ok", "tap Button BuyCarButton", "tap Button Ok", "screen");
		Assert.Contains("label m_Label: To upgrade the truck you need bag level 2, telescope level 2 and kitchen level 2.", screen);

		// Setting the bag level straight to 2 makes it top level, and the tab round trip refreshes
		// the sold-out text.
		game.Get("SelfMapLogic", "Map").BagLevel = 2;
		screen = game.Do("tap Button Ok", "tap Tab Shop", "tap Tab Store", "tap OnBuyBagButtonTap", "tap Button Ok", "screen");
		Assert.Contains("label m_Label: Your bag is already at the top level.", screen);
		Assert.Contains("m_Bag/LabelDescription: Sold out. You have the best one!", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheOfferedSpecialTelescopeChangesAfterAnHour()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Launch game = null;
		// A change older than an hour (3700 seconds) replaces the saved offer 2 with offer 1,
		// while one made 100 seconds ago keeps offer 2.
		foreach (var (ago, offered) in new[] { (3700, 1), (100, 2) })
		{
			string save = Launch.NewSave();
			// The prefs file is written before the launch, so the saved offer id and its change
			// time are read at start.
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"played_tutorial\":{\"int\":1},\"is_first_play\":{\"int\":0},\"current_special_tele_id\":{\"int\":2},"
				+ $"\"last_change_special_tele\":{{\"string\":\"{now - ago}\"}}}}");
			game = new Launch(save);
			Assert.Equal(offered, game.Get("SpecialTelescopeManager", "Instance").currentSpecialTele.Id);
		}

		// The hour passes with the game in the background.
		game.Do("pause");
		game.Call("UnityEngine.PlayerPrefs", "SetString", "last_change_special_tele", (now - 3700).ToString());
		game.Do("resume");
		// About a second of frames after the resume is enough for the offer to change to 1.
		game.Frames(1.1f);
		Assert.Equal(1, game.Get("SpecialTelescopeManager", "Instance").currentSpecialTele.Id);
	}
}
