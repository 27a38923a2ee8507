// The sharing and account jobs, played from `dotnet run --project host`: the Share popup and its
// bonus, the Setting screen's account switches, app share, ranking, profile and member login, the
// score sent to the ranking and the bonus of a link that opens the game.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Each test builds a fresh Launch over a save from Launch.NewSave and reads the screen dump, the
/// printed log, the gem count and the scene stack. These saves start with 10 gems, so 10 means no
/// bonus was paid and 11, 15 or more means one was.
/// </summary>
public class SharingTests
{
	// The game's own link scheme (SchemeManager's SCHEME).
	static readonly string Scheme = (string)typeof(SchemeManager).GetField("SCHEME", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	// RankingManager logs each reply to a score it sends as an error.
	static void NoErrors(Launch game) => Assert.Empty(game.Errors.Where(e => !e.StartsWith("message : ")));

	// The Share popup of the first grilled fish taken from the Proc screen.
	static Launch Share()
	{
		// A played save skips the story, so "tap Button Start" leads straight to the menu.
		var game = new Launch(Launch.NewSave(played: true));
		// This puts one portion of food "1" in the processed list before the taps, so the Proc
		// screen has a Food to tap.
		game.Get("SelfProcLogic", "Procs").ListFood["1"] = 1;
		// The 1.2 s wait lets the popup finish opening before the caller reads the screen.
		game.Do("tap Button Start", "tap Tab Proc", "tap Food", "wait 1.2");
		return game;
	}

	/// <summary>
	/// A caller that passes a save folder reopens that same save, as the restart test does. Passing
	/// null makes a fresh played save.
	/// </summary>
	static Launch Setting(string save = null)
	{
		var game = new Launch(save ?? Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Button Setting");
		return game;
	}

	[Fact]
	public void TheFirstShareOfThePopupGivesAGemAndTurnsItsButtons()
	{
		var game = Share();
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: A whole fish, grilled on a stick.", screen);
		Assert.Contains("texture m_Image: img-food-01", screen);
		Assert.Contains("sprite shareButtonGroup/Button Tw: btn-twitter2", screen);

		// The tweet text is the food's description followed directly by the share link. Nothing is
		// posted until "input ok" confirms the input.
		Assert.Contains("text: A whole fish, grilled on a stick.http://share.example/", game.Do("tap Button Tw", "screen"));
		Assert.Contains("[Twitter] post: A whole fish, grilled on a stick.", game.Printed("input ok"));
		screen = game.Do("screen");
		// The first successful share pays one gem, taking the count from 10 to 11.
		Assert.Contains("label m_Label: 1にゃんコバンゲット！！！", screen);
		// After the first share the buttons swap their "2" sprites for plain ones. The trailing \n
		// makes the match exact, so "btn-facebook2" cannot pass.
		Assert.Contains("sprite shareButtonGroup/Button Fb: btn-facebook\n", screen);
		Assert.Contains("sprite shareButtonGroup/Button Tw: btn-twitter\n", screen);
		Assert.Equal(11, game.Gem);

		// Later shares from the same popup still go out, but the gem count stays at 11, so the
		// bonus is paid once per popup.
		string printed = game.Printed("tap Button Ok", "tap Button Fb", "tap Button Line");
		Assert.Contains("[Facebook] share: title=Cat Food Truck, description=A whole fish", printed);
		Assert.Contains("publicFiles/img-food-01.jpg", printed);
		Assert.Contains("OpenURL: http://line.naver.jp/R/msg/text/?A+whole+fish", printed);
		Assert.Equal("Share", game.Scenes()[0]);
		Assert.Equal(11, game.Gem);
		NoErrors(game);
	}

	[Fact]
	public void AFailedShareShowsFailedAndACancelledLoginPostsNothing()
	{
		var game = Share();
		// "social cancel" makes the next login cancel, so no post is printed and the popup stays
		// on top.
		string printed = game.Printed("social cancel", "tap Button Tw", "input ok");
		Assert.Contains("[Twitter] login cancelled", printed);
		Assert.DoesNotContain("post", printed);
		Assert.Equal("Share", game.Scenes()[0]);

		// "social fail" makes the next share fail. The label joins "Failed." with the error text,
		// the button keeps its "2" sprite and no gem is paid.
		string screen = game.Do("social fail", "tap Button Fb", "screen");
		Assert.Contains("label m_Label: Failed.the connection was lost", screen);
		Assert.Contains("sprite shareButtonGroup/Button Fb: btn-facebook2", screen);
		Assert.Equal(10, game.Gem);

		// A popup closed after a cancelled login pays nothing for a later tweet from Setting.
		game.Do("tap Button Ok", "social cancel", "tap Button Tw", "tap Button Ok", "tap Button Setting", "tap Button Tw", "input ok");
		Assert.Equal("Setting", game.Scenes()[0]);
		Assert.Equal(10, game.Gem);
	}

	[Fact]
	public void SettingSwitchesLogTheNetworksInAndOut()
	{
		var game = Setting();
		Assert.Contains("m_SwitchFb_Android/m_Sprite: switch-off", game.Do("screen"));
		// With no fault queued, each tap logs in and turns its switch on.
		string screen = game.Do("tap m_SwitchFb_Android", "tap m_SwitchTw_Android", "screen");
		Assert.Contains("m_SwitchFb_Android/m_Sprite: switch-on", screen);
		Assert.Contains("m_SwitchTw_Android/m_Sprite: switch-on", screen);
		// This reads the login state straight from the plugin class, not from the switch sprite.
		Assert.True((bool)game.Call("Prime31.TwitterAndroid", "isLoggedIn"));

		// The first tap logs out. The queued cancel then makes the second tap's login fail, so the
		// switch stays off and the session is invalid.
		screen = game.Do("tap m_SwitchFb_Android", "social cancel", "tap m_SwitchFb_Android", "screen");
		Assert.Contains("m_SwitchFb_Android/m_Sprite: switch-off", screen);
		Assert.False((bool)game.Call("Prime31.FacebookAndroid", "isSessionValid"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SettingShareButtonsPostTheAppWithoutABonus()
	{
		var game = Setting();
		// From Setting the three buttons share the app's own text and store link instead of a
		// food.
		string printed = game.Printed("tap Button Tw", "input ok", "tap Button Fb", "tap Button Line");
		Assert.Contains("[Twitter] post: I'm running a cat food truck! #CatFoodTruck https://example.com/app/android\n", printed);
		Assert.Contains("[Facebook] share: title=Cat Food Truck, description=I'm running a cat food truck! #CatFoodTruck https://example.com/app/android\n", printed);
		// The text is form-encoded: spaces become + and the apostrophe becomes %27.
		Assert.Contains("OpenURL: http://line.naver.jp/R/msg/text/?I%27m+running+a+cat+food+truck!", printed);
		Assert.Equal("Setting", game.Scenes()[0]);
		// Shares from Setting pay no bonus; the count stays at 10.
		Assert.Equal(10, game.Gem);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SalesReachTheRankingTenSecondsLater()
	{
		var game = new Launch(Launch.NewSave(played: true));
		// Adding 3 of food "1" to the truck, placing it on slot "1" and selling at once makes
		// TotalGold positive without waiting for customers.
		game.Call("SelfTruckLogic", "AddFood", "1", 3, false);
		game.Call("SelfShopLogic", "BringToSell", "1", "1");
		game.Call("SelfShopLogic", "SellAllNow");
		long gold = game.Get("SelfShopLogic", "Shop").TotalGold;
		Assert.True(gold > 0);

		// After 9 seconds the score has not been sent, so the ranking has no "(you)" row yet.
		// Another 1.5 s passes the ten-second mark.
		game.Frames(9, 0.25f);
		Assert.DoesNotContain("(you)", game.Printed("tap Button Start", "tap Button Setting", "tap Button Ranking"));
		game.Frames(1.5f, 0.25f);
		string printed = game.Printed("tap Button Ranking");
		Assert.Contains($": {gold} (you)", printed);
		// The other players' entries are still listed beside the player's own row.
		Assert.Contains("[Lobi ranking] 1. Hana: 1200", printed);
		NoErrors(game);
	}

	[Fact]
	public void TheProfileSendsANameAndAnAvatarToTheRanking()
	{
		var game = Setting();
		// On the first opening the name is empty and no Cancel button is shown, because no profile
		// has been saved yet.
		string screen = game.Do("tap Button Avatar", "wait 0.2", "screen");
		Assert.Contains("texture Avatars/m_Container/Avatar1/Texture: avatar2", screen);
		Assert.Contains("  input Name: \n", screen);
		Assert.DoesNotContain("Button Cancel", screen);

		// Choosing an avatar, typing a name and tapping Ok saves the profile and returns to
		// Setting.
		screen = game.Do("tap Avatar1", "input Name Tama", "tap Button Ok", "wait 0.2", "screen");
		Assert.Equal("Setting", game.Scenes()[0]);
		screen = game.Do("tap Button Avatar", "wait 0.2", "screen");
		Assert.Contains("  input Name: Tama\n", screen);
		// On the second opening the saved name and avatar are filled in, and Cancel is now
		// offered.
		Assert.Contains("texture avata: avatar", screen);
		Assert.Contains("Button Cancel", screen);

		game.Do("tap Button Camera", "input Name Tora", "tap Button Ok", "wait 0.2");
		Assert.Equal("Setting", game.Scenes()[0]);
		// The new name reaches the ranking with a score of 0, as no sale was made.
		Assert.Contains("[Lobi ranking] 4. Tora: 0 (you)", game.Printed("tap Button Ranking"));
		Assert.Contains("texture avata: camera", game.Do("tap Button Avatar", "wait 0.2", "screen"));
		NoErrors(game);
	}

	[Fact]
	public void TheProfileAndTheTwitterLoginOutliveARestart()
	{
		string save = Launch.NewSave(played: true);
		// The first run saves a profile, turns on the Twitter switch and quits. The second Setting
		// call reads the same folder.
		Setting(save).Do("tap Button Avatar", "wait 0.2", "tap Avatar1", "input Name Tama", "tap Button Ok", "wait 0.2", "tap m_SwitchTw_Android", "quit");
		var game = Setting(save);
		Assert.Contains("m_SwitchTw_Android/m_Sprite: switch-on", game.Do("screen"));
		string screen = game.Do("tap Button Avatar", "wait 0.2", "screen");
		Assert.Contains("  input Name: Tama\n", screen);
		Assert.Contains("texture avata: avatar", screen);
		NoErrors(game);
	}

	[Fact]
	public void AProfileWithoutANameOrAnAvatarIsNotSent()
	{
		var game = Setting();
		game.Do("tap Button Avatar", "wait 0.2");
		// Ok with an empty name raises an alert. With a name but no avatar, a second alert
		// follows, and the popup stays open after both.
		Assert.Contains("[Alert] Please enter a name. [ok]", game.Printed("tap Button Ok"));
		Assert.Contains("[Alert] Please choose an avatar. [ok]", game.Printed("input Name Tama", "tap Button Ok"));
		Assert.Equal("ProfileSetting", game.Scenes()[0]);
		// A refused profile never reaches the ranking.
		Assert.DoesNotContain("Tama", game.Printed("tap Button Ranking"));
	}

	[Fact]
	public void TheMemberLoginIsRefusedWithItsReasonAndGivesNoBonus()
	{
		var game = Setting();
		// The server refuses the credentials. The label shows the reply's code and message.
		string screen = game.Do("tap Button ShowLogIn", "input inputUsername alice", "input inputPassword secret", "tap Button LogIn", "screen");
		Assert.Contains("label m_Label: しっぱい・・・ / もう一度確認してほしいのら! / 5001: MapFan Web会員認証・認証失敗", screen);
		// An input command with no value empties the password, and the reply changes to code 1001.
		screen = game.Do("tap Button Ok", "input inputPassword", "tap Button LogIn", "screen");
		Assert.Contains("/ 1001: 入力パラメータエラー", screen);
		// The first Ok closes the notice and the second closes the login popup.
		screen = game.Do("tap Button Ok", "tap Button Ok", "screen");
		Assert.Equal("Setting", game.Scenes()[0]);
		Assert.Contains("sprite Button ShowLogIn: btn_lanvarex-01", screen);
		// The login button is still in the button list, so it can be tapped again.
		Assert.Contains("Button ShowLogIn,", screen);
		Assert.Equal(10, game.Gem);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void APremiumLoginOlderThan29DaysSignsInAgainAndIsRefused()
	{
		string save = Launch.NewSave(played: true);
		// PlayerPrefs.json stores each pref as an object holding a "string" member. The values are
		// written straight into the file before the game opens.
		string file = Path.Combine(save, "PlayerPrefs.json");
		JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
		// This is a Unix time in seconds from 30 days ago, past the 29-day limit in the test's
		// name.
		long old = DateTimeOffset.UtcNow.AddDays(-30).ToUnixTimeSeconds();
		foreach (var (key, value) in new[] { ("loginState", "premium"), ("lastLoginTime", old.ToString()), ("test", "alice"), ("session", "secret") })
			prefs[key] = new JsonObject { ["string"] = value };
		File.WriteAllText(file, prefs.ToJsonString());

		// Opening Setting signs in again with the stored credentials, and the refusal is shown on
		// screen.
		var game = Setting(save);
		Assert.Contains("5001: MapFan Web会員認証・認証失敗", game.Do("screen"));
		// After the refusal, loginState reads back as empty.
		Assert.Equal("", game.Call("UnityEngine.PlayerPrefs", "GetString", "loginState", ""));
		Assert.Equal(10, game.Gem);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ALinkOfTheGamesSchemeGivesItsGemsOnce()
	{
		var game = new Launch(Launch.NewSave(played: true));
		// The link arrives while the game is paused.
		game.Do("tap Button Start", "pause");
		// A link with the game's scheme pays its 5 gems: 10 + 5 = 15.
		Assert.Contains("label m_Label: 5にゃんコバンゲット！！！", game.Do($"link {Scheme}://onetime/5#friendapp", "wait 0.3", "screen"));
		Assert.Equal(15, game.Gem);
		// A link with any other scheme is ignored: no popup opens and the count stays at 15.
		game.Do("tap Button Ok", "link otherapp://onetime/5#friendapp", "wait 0.3");
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.Equal(15, game.Gem);
		NoErrors(game);
	}

	[Fact]
	public void ALinkBonusTakenTwiceInItsPeriodIsRefused()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start");
		// The same onetime link taken a second time is refused with a message.
		string screen = game.Do($"link {Scheme}://onetime/5#friendapp", "wait 0.3", "tap Button Ok", $"link {Scheme}://onetime/5#friendapp", "wait 0.3", "screen");
		Assert.Contains("label m_Label: このボーナスは1度しかもらえませんよ。", screen);
		screen = game.Do("tap Button Ok", $"link {Scheme}://everyday/50#friendapp", "wait 0.3", "tap Button Ok", $"link {Scheme}://everyday/50#friendapp", "wait 0.3", "screen");
		Assert.Contains("label m_Label: このボーナスは1日1度までです。", screen);
		// The expected total of 35 counts the onetime and everyday bonuses taken above.
		Assert.Equal(35, game.Gem);

		// The key joins the period name with the link's fragment. The time is local DateTime ticks
		// from 8 hours ago.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "each8hoursfriendapp", DateTime.Now.AddHours(-8).Ticks.ToString());
		// With the last each8hours claim 8 hours back, the link pays 2 gems: 35 + 2 = 37.
		game.Do("tap Button Ok", $"link {Scheme}://each8hours/2#friendapp", "wait 0.3", "tap Button Ok");
		Assert.Equal(37, game.Gem);
		// The next claim, right after, is refused and the count stays at 37.
		Assert.Contains("このボーナスは1日3度までです。", game.Do($"link {Scheme}://each8hours/2#friendapp", "wait 0.3", "screen"));
		Assert.Equal(37, game.Gem);
	}
}
