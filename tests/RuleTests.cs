/*
 * Pins down the single rules that play rests on, mostly through seeded saves and direct calls: the
 * level-up threshold, the walking bounds, the seven-day death, food earned while away, the screen
 * aspect buckets, locale to language, the placeholder text, the book's paging limits, the end
 * dialog's wording, and the restart after quitting an ending.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
	const string Placeholder = "[This string has either not been implemented or needs to be translated.]";

	[Fact]
	public void ExperienceLevelsUpOnlyStrictlyPastTheNeed()
	{
		Start();
		// The first call returns false at level 1; the second returns true, moves to level 2 and
		// resets experience to 0.
		Assert.False(Level.expAdd(0));
		Assert.Equal(1, Level.currentLevel);
		Assert.True(Level.expAdd(0));
		Assert.Equal(2, Level.currentLevel);
		Assert.Equal(0, Level.currentExp);
	}

	[Theory]
	[InlineData(1, 240f)]
	[InlineData(8, 0f)]
	[InlineData(9, -185f)]
	[InlineData(10, -355f)]
	public void TheWalkingAreaNarrowsWithTheLevel(int level, float top)
	{
		Saved(level);
		Start();
		// Only the top changes with level, from 240 at level 1 down to -355 at level 10.
		Assert.Equal(new[] { -320f, 320f, -390f, top }, Level.moveBound);
	}

	[Theory]
	[InlineData(0, 0, 7, 0, true)]
	[InlineData(0, 0, 7, -5, false)]
	[InlineData(3 * 86400, 0, 4, 0, true)]
	[InlineData(0, 1, -1, 0, true)]
	public void SevenDaysAwayInAllKillFromLevelTen(int countDown, int yearsBack, int daysBack, int secondsBack, bool died)
	{
		DateTime now = DateTime.UtcNow;
		Saved(10);
		PlayerPrefsPro.SetInt("countDown", countDown);
		// timeLastSaved is year, day of year and seconds of day. Seven days back dies, seven days
		// less 5 s does not, four days plus a countDown of 259200 s dies, and a year back less one
		// day dies.
		PlayerPrefsPro.SetIntArray("timeLastSaved", new[] { now.Year - yearsBack, now.DayOfYear - daysBack, (int)now.TimeOfDay.TotalSeconds - secondsBack });
		Start();
		Assert.Equal(died, Level.died);
	}

	[Theory]
	[InlineData(0, 200, 2)]
	[InlineData(0, 86400, 18)]
	[InlineData(16, 400, 18)]
	public void TimeAwayBringsOneFoodPerFullNinetySecondsAtMostEighteen(int onGround, int secondsAway, int food)
	{
		// Each full 90 s away adds one food, capped at 18: 200 s gives 2, 86400 s would give 960,
		// and 16 on the ground plus 4 from 400 s is 20.
		Saved(1, 0, secondsAway);
		PlayerPrefsPro.SetInt("unPlacedFood", onGround);
		Start(debug: false);
		Run("wait 0.1");
		Assert.Equal(food, Foods.Length);
	}

	[Fact]
	public void NoFoodAppearsWhileTheAnimalEats()
	{
		Start();
		Run("tap exit");
		Feed();
		// The count holds at 14 through 2.8 s of eating and reaches 15 by 4.3 s.
		Run("wait 2.8");
		Assert.Equal(14, Foods.Length);
		Run("wait 1.5");
		Assert.Equal(15, Foods.Length);
	}

	[Theory]
	[InlineData(768, 1024, 1)]
	[InlineData(1024, 768, 1)]
	[InlineData(768, 1025, 2)]
	[InlineData(640, 960, 2)]
	[InlineData(640, 961, 3)]
	[InlineData(800, 1280, 3)]
	[InlineData(800, 1281, 4)]
	public void TheScreenAspectFallsIntoItsBucket(int width, int height, int bucket)
	{
		// 4:3 in either orientation is bucket 1, up to 3:2 is 2 and up to 16:10 is 3; one pixel
		// past each limit moves to the next bucket.
		Screen.width = width;
		Screen.height = height;
		Assert.Equal(bucket, ScreenRatio.scrnRatio());
	}

	[Theory]
	[InlineData("en-US", "en")]
	[InlineData("zh-TW", "tw")]
	[InlineData("zh-CN", "cn")]
	[InlineData("en-GB", "en")]
	[InlineData("zh-HK", "en")]
	public void TheLocaleMapsToALanguage(string culture, string lang)
	{
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		// Only zh-TW and zh-CN pick Chinese; every other culture, zh-HK included, gives en.
		Assert.Equal(lang, DeviceLanguage.CurrentLanguage());
	}

	[Fact]
	public void AMissingTextShowsThePlaceholder()
	{
		Start(debug: false);
		scriptTextIntro intro = Menu.textField.GetComponent<scriptTextIntro>();
		// An unknown key (LV13) or language (fr) gives the placeholder, from the intro and from a
		// fresh reader alike.
		Assert.Equal(Placeholder, intro.GetText("LV13", "en"));
		Assert.Equal(Placeholder, intro.GetText("LV1", "fr"));
		XMLStringReader reader = new GameObject("reader").AddComponent<XMLStringReader>();
		reader.SetXML("localizedStrings.xml");
		SpriteText label = new GameObject("label").AddComponent<SpriteText>();
		reader.SetText(label, "Nop", "cn");
		Assert.Equal("不要", label.Text);
		Assert.Equal(Placeholder, reader.GetText("Nop", "fr"));
		Assert.Equal(Placeholder, reader.GetText("LV13", "en"));
	}

	[Fact]
	public void TheBookSkipsAtMostTwoUnseenPagesAndStopsAtBothEnds()
	{
		Saved(5);
		PlayerPrefsPro.SetBoolArray("viewedList", new[] { true, false, false, true, true, false, false, false, false, false, false, true });
		Start(debug: false);
		// Levels 1, 4, 5 and 12 are seen. Left goes 5 to 4, then past unseen 3 and 2 to 1, then
		// stays; right goes 4, 5, then stays, with six unseen pages beyond.
		Run("tap book", "wait 0.1", "tap left");
		Assert.Equal(4, Menu.currentViewLevel);
		Run("tap left");
		Assert.Equal(1, Menu.currentViewLevel);
		Run("tap left");
		Assert.Equal(1, Menu.currentViewLevel);
		Run("tap right", "tap right", "tap right");
		Assert.Equal(5, Menu.currentViewLevel);
		Menu.currentViewLevel = 12;
		Run("tap right");
		Assert.Equal(12, Menu.currentViewLevel);
	}

	[Theory]
	[InlineData(true, false, "You have seen all three endings. Start again?")]
	[InlineData(false, false, "An ending is reached. Two more wait for you. Start again?")]
	[InlineData(true, true, "Your pet was left alone too long and died. Try again?")]
	public void TheDialogTellsOfTheEndingsOrTheDeath(bool allCleared, bool died, string text)
	{
		Saved(10, 0, died ? 7 * 86400 : 0);
		// gameReseted is set only in the cases without a death.
		PlayerPrefsPro.SetBoolArray("clearedList", new[] { true, allCleared, allCleared });
		PlayerPrefsPro.SetBool("gameReseted", !died);
		Start();
		Run("wait 0.1");
		Assert.Equal(text, Text);
	}

	[Fact]
	public void QuittingAfterAnEndingStartsAgainOnTheDialogAtLevelOne()
	{
		Saved(10, 1);
		Start();
		Feed();
		// Quitting right after an ending's feed saves level 1 and gameReseted, and the next start
		// opens the dialog with no food.
		Run("quit");
		Assert.Equal(1, PlayerPrefsPro.GetInt("level"));
		Assert.True(PlayerPrefsPro.GetBool("gameReseted"));
		Start();
		Run("wait 2");
		Assert.True(Menu.dialogOpened);
		Assert.Equal(1, Level.currentLevel);
		Assert.Empty(Foods);
	}
}
