// The map's travel jobs, played from `dotnet run --project host`: checking in and driving, the fever
// trip and the way home, the tweet bubble and sharing it.
using System;
using System.Globalization;
using System.Reflection;
using Xunit;

public class MapTravelTests
{
	// A returning player on the map.
	static Launch Map()
	{
		var game = new Launch(Launch.NewSave(played: true));
		game.Do("tap Button Start", "tap Tab Map");
		return game;
	}

	/// <summary>
	/// Takes the text after the tweet label up to the end of its line. With no tweet label on
	/// screen, the [1] index throws.
	/// </summary>
	static string Tweet(Launch game) => game.Do("screen").Split("label Tweet/Label Tweet: ")[1].Split('\n')[0];

	/// <summary>
	/// Reflects on the runtime type of the named type's Instance object to reach a static field,
	/// public or not. GetField gives null when no such field exists.
	/// </summary>
	static FieldInfo Static(Launch game, string type, string field) =>
		((object)game.Get(type, "Instance")).GetType().GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

	[Fact]
	public void CheckInShowsTheCityAndADriveFillsTheGaugeThenUnlocksTheSouvenirThere()
	{
		var game = Map();
		// The location is set before CheckIn, and the 0.5 s wait lets the check-in's result reach
		// the screen.
		string screen = game.Do("location 35.68 139.76", "tap Button CheckIn", "wait 0.5", "screen");
		Assert.Contains("label m_LabelCity: 東京都千代田区", screen);
		Assert.Contains("texture mapTileNear: mapimage", screen);
		Assert.Equal(1, game.Get("SelfMapLogic", "Map").ListCity["東京都千代田区"]);
		object image = game.Get("MapSceneController", "Instance").mapTileNear.mainTexture;

		// A second check-in 6.4 km away starts a drive: the Anime scene is on top, +6.4km is shown
		// and the trip is Moving.
		screen = game.Do("location 35.658 139.70", "tap Button CheckIn", "wait 0.5", "screen");
		Assert.Equal("Anime", game.Scenes()[0]);
		Assert.Contains("label m_Container/Moving(Clone)/m_LabelPlus: +6.4km", screen);
		Assert.Equal("Moving", game.Get("SelfMoveLogic", "Moving").Type);
		Assert.True((bool)game.Call("SelfMoveLogic", "IsMovingNow"));

		// Once the drive animation has run, the new city's souvenir cat is unlocked and shared, as
		// collection_neko1 and the Share scene show.
		game.Frames(3.5f, 0.25f);
		screen = game.Do("wait 0.5", "screen");
		Assert.Equal("Share", game.Scenes()[0]);
		Assert.Contains("label m_Label: I found the Shibuya cat!", screen);
		Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "collection_neko1", 0));
		Assert.Contains("label m_LabelCity: 東京都渋谷区", screen);
		Assert.Contains("label m_LabelKm: 6.4km", screen);
		Assert.NotSame(image, game.Get("MapSceneController", "Instance").mapTileNear.mainTexture);
		Assert.Empty(game.Errors);
	}

	// A device in German checks in, and the trip it saves loads after a switch to US English.
	[Fact]
	public void ATripSavedInOneLanguageLoadsInAnother()
	{
		// The culture is restored in finally, so a failing assert cannot leave German formatting
		// for the tests that follow.
		CultureInfo was = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			string save = Launch.NewSave(played: true);
			var game = new Launch(save);
			game.Do("tap Button Start", "tap Tab Map");
			Assert.Contains("label m_LabelCity: 東京都千代田区", game.Do("location 35.68 139.76", "tap Button CheckIn", "wait 0.5", "screen"));
			game.Call("SelfMoveLogic", "SetMoving");
			DateTime finish = game.Get("SelfMoveLogic", "Moving").FinishTime;
			game.Do("quit");

			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			game = new Launch(save);
			// Both times are compared in the sortable "s" format, which checks the same instant to
			// the second, free of either culture's date layout.
			Assert.Equal(finish.ToString("s"), game.Get("SelfMoveLogic", "Moving").FinishTime.ToString("s"));
		}
		finally
		{
			CultureInfo.CurrentCulture = was;
		}
	}

	[Fact]
	public void CheckInWithoutAFixOrAKeyTimesOutOnceAndOneTooNearDoesNotCount()
	{
		var game = Map();
		game.Do("tap Button CheckIn");
		Assert.Contains("Button CheckIn (off)", game.Do("screen"));
		game.Frames(12, 0.25f);
		string screen = game.Do("screen");
		Assert.Contains("label m_Label: The map did not answer in time. Please try again.", screen);
		// The comma shows the button listed without "(off)", so it is usable again after the
		// timeout.
		Assert.Contains("Button CheckIn,", screen);
		game.Do("tap Button Ok");
		Assert.Equal("Menu", game.Scenes()[0]);

		// Blanking the static map key makes the check-in fail at once even with a location,
		// leaving CurrentCity empty. The key is put back afterwards.
		FieldInfo key = Static(game, "MapSceneController", "Key");
		string mapKey = (string)key.GetValue(null);
		key.SetValue(null, "");
		screen = game.Do("location 35.68 139.76", "tap Button CheckIn", "screen");
		Assert.Contains("label m_Label: The map did not answer in time. Please try again.", screen);
		Assert.Equal("", game.Get("SelfMapLogic", "Map").CurrentCity);
		key.SetValue(null, mapKey);
		game.Frames(7.5f, 0.25f);

		// The second check-in is under a hundred metres from the first, too near to count, so a
		// Notify shows and the trip stays Normal.
		game.Do("tap Button Ok", "tap Button CheckIn", "wait 0.5", "location 35.6805 139.7605", "tap Button CheckIn", "wait 0.5");
		Assert.Equal("Notify", game.Scenes()[0]);
		Assert.Contains("label m_Label: You have not moved far enough from your last check-in.", game.Do("screen"));
		Assert.Equal(0.001f, game.Get("SelfMapLogic", "Map").CurrentFever);
		Assert.Equal("Normal", game.Get("SelfMoveLogic", "Moving").Type);
	}

	[Fact]
	public void AFullGaugeStartsAFeverTripAndTheTruckComesHomeWithThePreviousMap()
	{
		var game = Map();
		game.Do("location 35.68 139.76", "tap Button CheckIn", "wait 0.5");
		Assert.Contains("label m_Label: Fever is not ready yet.", game.Do("tap Button Fever", "screen"));
		game.Do("tap Button Ok");

		// The gauge is set high enough to be ready. Leaving and reopening the map redraws it with
		// the ready sprite.
		game.Get("SelfMapLogic", "Map").CurrentFever = 10.001f;
		Assert.Contains("sprite Fever Ready: img-fever-ready", game.Do("tap Tab Shop", "tap Tab Map", "screen"));
		game.Do("tap Button Fever");
		Assert.Equal("Anime", game.Scenes()[0]);
		Assert.Equal("Fever", game.Get("SelfMoveLogic", "Moving").Type);
		// The fever trip ends with Menu on top, no Fever button, the fever map style and the fever
		// music.
		game.Frames(3.5f, 0.25f);
		string screen = game.Do("wait 0.5", "screen");
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.DoesNotContain("Button Fever", screen);
		Assert.Equal("rpg_pc", Static(game, "MapSceneController", "mapStyle").GetValue(null));
		Assert.Equal("bgmFever", Static(game, "SoundManager", "currentBGM").GetValue(null));

		// Moving the finish 0.2 s ahead lets the 0.5 s wait pass it and start the way home.
		game.Get("SelfMoveLogic", "Moving").FinishTime = DateTime.Now.AddSeconds(0.2);
		game.Do("wait 0.5");
		Assert.Equal("Anime", game.Scenes()[0]);
		game.Frames(3.5f, 0.25f);
		screen = game.Do("screen");
		// Home again: the merged tile, the Fever button back, a Normal trip and the map music.
		Assert.Contains("texture mapTileNear: MapMerge", screen);
		Assert.Contains("Button Fever,", screen);
		Assert.Equal("Normal", game.Get("SelfMoveLogic", "Moving").Type);
		Assert.Equal("bgmMap", Static(game, "SoundManager", "currentBGM").GetValue(null));

		// The third trip is the special one.
		game.Get("SelfMoveLogic", "Moving").FeverCount = 2;
		game.Get("SelfMapLogic", "Map").CurrentFever = 10.001f;
		game.Do("tap Button Fever");
		game.Frames(3.5f, 0.25f);
		game.Do("screen");
		Assert.Equal("FeverSpecial", game.Get("SelfMoveLogic", "Moving").Type);
		Assert.Equal("bgmFeverSp", Static(game, "SoundManager", "currentBGM").GetValue(null));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SharingTheTweetGivesAGemOnceAnEightHourWindow()
	{
		var game = Map();
		// Tw opens a text input titled Twitter, filled with one of two tweets and a link.
		string screen = game.Do("tap Button Tw", "screen");
		Assert.Contains("TextInput (input ok [text] | input cancel)\n  title: Twitter\n", screen);
		Assert.Matches("text: (Let's go for a drive!|Where shall we sell today\\?) / http", screen);
		Assert.Contains("sprite Tweet/Button Tw: btn-twitter2", screen);

		// Posting gives 1 gem, 10 to 11, and changes the button's sprite.
		screen = game.Do("input ok", "screen");
		Assert.Contains("label m_Label: 1にゃんコバンゲット！！！", screen);
		Assert.Contains("label m_LabelGem: 11\n", screen);
		Assert.Contains("sprite Tweet/Button Tw: btn-twitter\n", screen);

		screen = game.Do("tap Button Ok", "tap Button Tw", "input ok My truck", "screen");
		Assert.Equal("Menu", game.Scenes()[0]);
		Assert.Contains("label m_LabelGem: 11\n", screen);

		// Fb still pays its own gem, 11 to 12, after the tweet was rewarded.
		screen = game.Do("tap Button Fb", "screen");
		Assert.Contains("label m_LabelGem: 12\n", screen);
		Assert.Contains("sprite Tweet/Button Fb: btn-facebook\n", screen);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheTweetBubbleChangesEveryTweetDelay()
	{
		var game = Map();
		string tweet = Tweet(game);
		game.Do("pause");
		// Between pause and resume, the last tweet time is set 31 s back in the invariant format,
		// so the bubble is due for new text on resume.
		game.Call("UnityEngine.PlayerPrefs", "SetString", "TweetManager_last_time", DateTime.Now.AddSeconds(-31).ToString(CultureInfo.InvariantCulture));
		game.Do("resume");
		// With only two texts allowed by the match below, a changed bubble must show the other
		// one.
		Assert.NotEqual(tweet, Tweet(game));
		Assert.Matches("^(Let's go for a drive!|Where shall we sell today\\?)$", Tweet(game));
	}
}
