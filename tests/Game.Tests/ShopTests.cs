// The selling jobs of the Shop screen, played as a returning player whose truck holds foods: each
// test starts the game as host/ does, types the player's commands and reads what `screen` shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test starts from a returning player's save with foods loaded into the truck before Start.
/// Hidden buttons carry an " (off)" suffix, which Count uses to tell shown coins from waiting ones.
/// </summary>
public class ShopTests
{
	// A returning player with 10 Grilled Fish (food 1) and 5 Rice Puddings (food 2) in the truck, in the Shop.
	static Launch Shop()
	{
		var game = new Launch(Launch.NewSave(played: true));
		// The truck is filled before Start so the Shop opens with these foods.
		game.Call("SelfTruckLogic", "AddFood", "1", 10, false);
		game.Call("SelfTruckLogic", "AddFood", "2", 5, false);
		game.Do("tap Button Start");
		return game;
	}

	// The slot's first portion is ready and a live tick of the shop's timer sends its customer.
	static void Customer(Launch game)
	{
		// This needs food "1" already on the slot; otherwise the ListFood lookup fails.
		game.Get("SelfShopLogic", "Shop").ListFood["1"].RemainTime[0] = 0;
		DateTime now = DateTime.Now;
		// The call is a single one-second tick from now, which gives the timer its chance to send
		// a customer.
		game.Call("SelfShopLogic", "NextSeconds", now, now.AddSeconds(1));
	}

	// A random source whose fractions all come out the same: at 0.01 every customer is the business man (3 in 100), at 0.99 none is.
	class Fixed : Random
	{
		readonly double m_Fraction;
		public Fixed(double fraction) { m_Fraction = fraction; }
		/// <summary>
		/// Only NextDouble is overridden; every other Random method keeps its normal behavior.
		/// </summary>
		public override double NextDouble() => m_Fraction;
	}

	/// <summary>
	/// This finds UnityEngine.Random in the same assembly as the shop object and replaces its
	/// private static s_Rng. The cast to object keeps the reflection chain statically typed instead
	/// of dynamic.
	/// </summary>
	static void Rig(Launch game, double fraction) => ((object)game.Get("SelfShopLogic", "Shop")).GetType().Assembly.GetType("UnityEngine.Random")
		.GetField("s_Rng", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Fixed(fraction));

	/// <summary>
	/// This takes the single button line that lists ShopSlot1 and strips " #n" suffixes such as
	/// "m_CoinPrefab(Clone) #2". It then counts names that end with the given text. A name ending
	/// in " (off)" does not end with "m_CoinPrefab(Clone)", so only shown coins are counted unless
	/// the caller asks for the "(off)" form. Single throws if no such line exists, or if more than
	/// one does.
	/// </summary>
	static int Count(string screen, string button) => screen.Split('\n').Single(l => l.Contains("buttons:") && l.Contains("ShopSlot1")).Split(", ").Count(b => Regex.Replace(b, " #[0-9]+", "").EndsWith(button));

	[Fact]
	public void LineUpPutsTheTrucksFoodOnTheSlotAndAFoodNoLongerThereClosesThePopup()
	{
		var game = Shop();
		string screen = game.Do("tap ShopSlot1", "screen");
		// The line-up popup shows the truck's quantities: 10 and 5.
		Assert.Contains("label m_Grid/LineUpFood1/m_LabelQuantity: 10", screen);
		Assert.Contains("label m_Grid/LineUpFood2/m_LabelQuantity: 5", screen);
		// Food 2 is removed while the popup is open. Tapping it then closes the popup and places
		// nothing on the slot.
		game.Call("SelfTruckLogic", "RemoveFood", "2", 5);
		game.Do("tap LineUpFood2");
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.DoesNotContain("ShopSlot1/m_Quantity", game.Do("screen"));

		game.Do("tap ShopSlot1", "tap LineUpFood1");
		// The half-second of frames lets the slot show the food placed on it.
		game.Frames(0.5f);
		screen = game.Do("screen");
		Assert.Contains("label m_ShopTable/ShopSlot1/m_Quantity: 3", screen);
		Assert.Contains("ShopSlot1/m_FoodPrefab(Clone)/m_Sprite: img-food-01", screen);
		// Three portions moved from the truck to the slot: 10 − 3 = 7.
		Assert.Equal(7, (long)game.Call("SelfTruckLogic", "FoodQuantity", "1"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void CustomersBuyAtTheSlotAndTheirCoinsGoToTheWalletWhenTapped()
	{
		var game = Shop();
		game.Do("tap ShopSlot1", "tap LineUpFood1");
		// At 0.99 the customer is an ordinary one. The rig is set before Customer draws.
		Rig(game, 0.99);
		Customer(game);
		string screen = game.Do("screen");
		Assert.Contains("m_CustomerContainer/m_CustomerPrefab(Clone)/m_Sprite: img-customer-0", screen);
		// At first the customer is shown but cannot be tapped.
		Assert.Contains("m_CustomerPrefab(Clone) (off)", screen);
		// After 3.7 s the customer has bought one portion: the slot drops from 3 to 2, TotalGold
		// is 20 and two coins are shown.
		game.Frames(3.7f);
		screen = game.Do("screen");
		Assert.Contains("label m_ShopTable/ShopSlot1/m_Quantity: 2", screen);
		Assert.Equal(2, Count(screen, "m_CoinPrefab(Clone)"));
		Assert.Contains("m_CoinContainer/m_CoinPrefab(Clone)/m_Sprite: cash-2", screen);
		Assert.Equal(20, game.Get("SelfShopLogic", "Shop").TotalGold);
		Assert.Equal(1, game.Get("SelfTruckLogic", "Truck").ListFoodSoldNeko["1"]);

		// Tapping a coin and waiting 0.4 s moves it to the wallet, 100 to 110, and leaves one
		// coin.
		game.Do("tap m_CoinPrefab(Clone)");
		game.Frames(0.4f);
		screen = game.Do("screen");
		Assert.Contains("label m_LabelGold: 110\n", screen);
		Assert.Equal(1, Count(screen, "m_CoinPrefab(Clone)"));
		Assert.Empty(game.Errors);
	}

	// The game goes to the background and comes back the given seconds later.
	static void Away(Launch game, int seconds)
	{
		game.Do("pause");
		// The time is written in the invariant culture so the game can read it back. It must be
		// written between pause and resume so that resume measures the gap.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "ShopManager_last_time", DateTime.Now.AddSeconds(-seconds).ToString(CultureInfo.InvariantCulture));
		game.Do("resume");
	}

	[Fact]
	public void FoodsSoldWhileTheGameWasAwayShowTheSoldNoticeSummedAndItsOkMakesTheCoins()
	{
		var game = Shop();
		game.Do("tap ShopSlot1", "tap LineUpFood1");
		// The third portion is set to need 100 s. After 60 s away only the first two sell, at 20 G
		// each, so the notice reads 40G.
		game.Get("SelfShopLogic", "Shop").ListFood["1"].RemainTime[2] = 100;
		Away(game, 60);
		Assert.Equal("NotifySold", game.Scenes()[0]);
		Assert.Contains("label m_Label: You sold food for 40G!", game.Do("screen"));
		// Another 200 s away sells the third portion as well, and the notice sums all three to
		// 60G.
		Away(game, 200);
		Assert.Contains("label m_Label: You sold food for 60G!", game.Do("screen"));
		// Coins appear only after Ok. Before it none are shown; after it six wait hidden, and
		// WaitingGold is 60.
		Assert.Equal(0, Count(game.Do("screen"), "m_CoinPrefab(Clone)"));
		game.Do("tap Button Ok");
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.Equal(6, Count(game.Do("screen"), "m_CoinPrefab(Clone) (off)"));
		Assert.Equal(60, game.Get("SelfShopLogic", "Shop").WaitingGold);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SalesMadeWhileTheGameWasClosedShowTheirNoticeAfterAWaitOnTheTitle()
	{
		string save = Launch.NewSave(played: true);
		var game = new Launch(save);
		game.Call("SelfTruckLogic", "AddFood", "1", 10, false);
		game.Do("tap Button Start", "tap ShopSlot1", "tap LineUpFood1", "quit");
		// Closed moves the saved time of ShopManager 60 s back, as if the game had stayed closed
		// that long.
		Launch.Closed(save, "ShopManager", TimeSpan.FromSeconds(60));

		game = new Launch(save);
		// Three seconds pass on the title before Start. The notice is expected once Start has been
		// followed by 0.3 s of frames.
		game.Frames(3);
		game.Do("tap Button Start");
		game.Frames(0.3f);
		Assert.Equal("NotifySold", game.Scenes()[0]);
		Assert.Contains("label m_Label: You sold food for 60G!", game.Do("screen"));
		game.Do("tap Button Ok");
		Assert.Equal(6, Count(game.Do("screen"), "m_CoinPrefab(Clone) (off)"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void InstantSellSpendsGemsAndSellsEverythingAndWithoutGemsOffersTheGemStore()
	{
		var game = Shop();
		// There is no Instant button until the slot holds food.
		Assert.DoesNotContain("Button Instant", game.Do("screen"));
		game.Do("tap ShopSlot1", "tap LineUpFood1", "tap Button Instant");
		Assert.Contains("label m_Label: Use 1 Nyan Coins to finish now?", game.Do("screen"));
		game.Do("tap Button Ok");
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: You sold food for 60G!", screen);
		// Finishing now costs 1 gem: 10 − 1 = 9.
		Assert.Contains("label m_LabelGem: 9\n", screen);
		Assert.DoesNotContain("Button Instant", screen);

		game.Do("tap Button Ok", "tap ShopSlot1", "tap LineUpFood1");
		// This takes the gem count from 9 to 0, so the next instant sell cannot be paid.
		game.Call("SelfCommonLogic", "UpdateGem", -9);
		game.Do("tap Button Instant", "tap Button Ok");
		screen = game.Do("screen");
		Assert.Contains("sprite m_Image: img-proc-no-coin", screen);
		Assert.Contains("label m_Label: Not enough Nyan Coins.", screen);
		Assert.Contains("label m_LabelGem: 0\n", screen);
		// A refused instant sell leaves the food on the slot.
		Assert.NotNull(game.Get("SelfShopLogic", "Shop").ListFood["1"]);
		game.Do("tap Button Ok");
		Assert.Equal("GemStore", game.Scenes()[0]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheBusinessManAtTheCounterSellsEverythingForAVideo()
	{
		var game = Shop();
		game.Do("tap ShopSlot1", "tap LineUpFood1");
		// At 0.01 the customer is the business man.
		Rig(game, 0.01);
		Customer(game);
		Assert.DoesNotContain("sprite tapNotify", game.Do("screen"));
		// The tap notice appears only after 2.2 s of frames, not right after the customer is sent.
		game.Frames(2.2f);
		string screen = game.Do("screen");
		Assert.Contains("sprite tapNotify: img-tap-notify", screen);
		Assert.Contains("m_CustomerPrefab(Clone)/m_Sprite: img-customer-19", screen);
		game.Do("tap m_CustomerPrefab(Clone)");
		Assert.Contains("label m_Label: A businessman wants to buy all your food! Watch a short video to sell it?", game.Do("screen"));
		Assert.Contains("[Unity Ads] video shown", game.Printed("tap Button Ok"));
		Assert.Contains("label m_Label: You sold food for 60G!", game.Do("screen"));
		// The video sale clears the slot's entry for food "1" and pays 60G for all three portions.
		Assert.Null(game.Get("SelfShopLogic", "Shop").ListFood["1"]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheAdOrderShowsAfterThreeHoursAndItsTapGivesMirosLevelTimesAHundredGold()
	{
		var game = new Launch(Launch.NewSave(played: true));
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// AdOrderLastTimeGet holds Unix seconds, not ticks. One hour ago (3600 s) keeps the ad
		// order hidden.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "AdOrderLastTimeGet", (now - 3600).ToString());
		string screen = game.Do("tap Button Start", "screen");
		Assert.DoesNotContain("sprite adOrder", screen);
		Assert.Contains("adOrder (off)", screen);

		// Three hours ago (10800 s) shows it once the Shop tab is opened again.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "AdOrderLastTimeGet", (now - 10800).ToString());
		game.Do("tap Tab Store", "tap Tab Shop");
		Assert.Contains("sprite adOrder: img-ad-order", game.Do("screen"));
		// The first tap plays the ad and the second collects it. The result is one hidden cash-3
		// coin and 100 TotalGold, which the test name ties to Miro's level times a hundred.
		game.Do("tap adOrder", "tap adOrder");
		screen = game.Do("screen");
		Assert.DoesNotContain("sprite adOrder", screen);
		Assert.Contains("m_CoinPrefab(Clone)/m_Sprite: cash-3", screen);
		Assert.Equal(1, Count(screen, "m_CoinPrefab(Clone) (off)"));
		Assert.Equal(100, game.Get("SelfShopLogic", "Shop").TotalGold);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AnOrderIsPaidWithTheTrucksFoodsOrRefusedWhenTheyAreTooFewOrGivenUp()
	{
		var game = Shop();
		// This creates two orders for food "1".
		game.Call("SelfOrderLogic", "NextOrder", 2);
		Assert.Equal(2, Count(game.Do("screen"), "m_OrderPrefab(Clone)"));
		game.Do("tap m_OrderPrefab(Clone)");
		string screen = game.Do("screen");
		// Each order asks for 2 or 3 of food "1", paying 60 or 90 G.
		Assert.Matches("label m_Grid/m_OrderItemPrefab\\(Clone\\)/m_LabelQuantity: 10/[23]\n", screen);
		Assert.Matches("label m_LabelGet: (60|90) G earned", screen);
		game.Do("tap Button Ok");
		Assert.Contains("label m_Label: Order delivered!", game.Do("screen"));
		game.Do("tap Button Ok");
		screen = game.Do("screen");
		Assert.Equal(1, Count(screen, "m_OrderPrefab(Clone)"));
		// After delivering 2 or 3, the truck holds 8 or 7.
		Assert.True((long)game.Call("SelfTruckLogic", "FoodQuantity", "1") <= 8);
		Assert.True(game.Get("SelfShopLogic", "Shop").WaitingGold >= 60);
		// The delivered order waits in its slot a while; it cannot be delivered again.
		long waiting = game.Get("SelfShopLogic", "Shop").WaitingGold;
		int refused = 0;
		foreach (dynamic order in game.Get("SelfOrderLogic", "Orders").ListOrder)
			if (order.Value.FinishTime.Year < 9999 && game.Call("SelfOrderLogic", "FinishOrder", (string)order.Key).ToString() == "ORDER_NOT_EXIST") refused++;
		Assert.Equal(1, refused);
		Assert.Equal(waiting, game.Get("SelfShopLogic", "Shop").WaitingGold);

		// This empties food "1" from the truck by removing its current quantity.
		game.Call("SelfTruckLogic", "RemoveFood", "1", (int)(long)game.Call("SelfTruckLogic", "FoodQuantity", "1"));
		game.Do("tap m_OrderPrefab(Clone)", "tap Button Ok");
		screen = game.Do("screen");
		Assert.Contains("sprite m_Image: img-shop-no-food", screen);
		Assert.Contains("label m_Label: Not enough food for this order.", screen);
		game.Do("tap Button Ok", "tap m_OrderPrefab(Clone)", "tap Button GiveUp");
		Assert.Contains("label m_Label: Give up this order?", game.Do("screen"));
		game.Do("tap Button Ok");
		// Giving up removes the last order.
		Assert.Equal(0, Count(game.Do("screen"), "m_OrderPrefab(Clone)"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AfterEnoughOrdersThePhoneRingsAndTheSpecialOrderIsPaidInTime()
	{
		var game = Shop();
		// One order is already counted as finished, so delivering one more rings the phone.
		game.Get("SelfOrderLogic", "Orders").TotalCurrentFinish = 1;
		game.Call("SelfOrderLogic", "NextOrder", 1);
		game.Do("tap m_OrderPrefab(Clone)", "tap Button Ok", "tap Button Ok", "tap Tab Store");
		// The phone rings during the 15.2 s spent on the Store tab.
		game.Frames(15.2f);
		Assert.Equal("SpecialPhone", game.Scenes()[0]);
		Assert.Contains("label m_Label: A special order has arrived! Go to the shop?", game.Do("screen"));
		game.Do("tap Button Ok");
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.Contains("m_SpecialPrefab(Clone)/textureFood: img-food-01", game.Do("screen"));

		game.Do("tap m_SpecialPrefab(Clone)");
		string screen = game.Do("screen");
		Assert.Contains("label m_LabelGet: 200 G earned", screen);
		// The special order needs 4 of food "1". The truck holds 8 or 7, depending on whether the
		// earlier order took 2 or 3.
		Assert.Matches("label m_Grid/m_OrderItemPrefab\\(Clone\\)/m_LabelQuantity: [78]/4\n", screen);
		game.Do("tap Button Ok");
		Assert.Contains("label m_Label: Order delivered!", game.Do("screen"));
		Assert.Equal(1, game.Get("SelfOrderLogic", "Orders").TotalSpecialFinish);
		// Finishing the special order also sets the Note's new flag at index 5.
		Assert.True(game.Get("SelfNoteLogic", "Note").ListNew[5]);
		Assert.DoesNotContain("m_SpecialPrefab(Clone)", game.Do("screen"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ASpecialOrderIsRefusedWithTooFewFoodsAndGoesWhenItsTimeRunsOut()
	{
		var game = Shop();
		// This leaves 2 of food "1", fewer than the special order's 4.
		game.Call("SelfTruckLogic", "RemoveFood", "1", 8);
		game.Call("SelfOrderLogic", "CreateSpecial");
		game.Do("tap m_SpecialPrefab(Clone)", "tap Button Ok");
		Assert.Contains("label m_Label: Not enough food for this order.", game.Do("screen"));

		game.Do("tap Button Ok", "tap m_SpecialPrefab(Clone)");
		Assert.Equal("OrderSpecial", game.Scenes()[0]);
		// One second left with a 1.5 s wait lets the order run out while its popup is open. The
		// popup closes and OrderSpecial becomes null.
		game.Get("SelfOrderLogic", "Orders").OrderSpecial.RemainTime = 1;
		game.Do("wait 1.5");
		Assert.Equal(new[] { "Menu", "Shop" }, game.Scenes());
		Assert.DoesNotContain("m_SpecialPrefab(Clone)", game.Do("screen"));
		Assert.Null(game.Get("SelfOrderLogic", "Orders").OrderSpecial);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MiroShowsWhatHeStillNeedsToSellAndLevelsUpWhenItIsSold()
	{
		var game = Shop();
		game.Do("tap Button Miro");
		string screen = game.Do("screen");
		Assert.Contains("label m_NekoStatus/m_NekoName: Miro", screen);
		Assert.Contains("label m_Grid/m_StatusItemPrefab(Clone)/m_LabelQuantity: 0/4", screen);
		game.Do("tap Button Ok");

		// Four sold of food "1" meets the 0/4 shown, so the level-up popup follows within 0.2 s
		// and the level becomes 2.
		game.Call("SelfTruckLogic", "AddFoodSoldTotal", "1", 4);
		game.Frames(0.2f);
		Assert.Equal("NekoLevelUp", game.Scenes()[0]);
		Assert.Equal(2, game.Get("SelfShopLogic", "Shop").NekoLevel);
		Assert.Empty(game.Errors);
	}
}
