/*
 * Plays each part of the game end to end through the Play base's helpers. A test may first seed
 * saved progress with Saved or PlayerPrefsPro, then starts the scene with Start and drives it with
 * Run lines and the helpers Feed, Poke and At. It checks script fields, saved preferences and
 * printed Output. Waits are in game seconds at 30 frames each, chosen to fall just before and just
 * after a scripted moment. Within a test, state carries on: later lines see what earlier ones
 * left, and a second Start reads what the first one saved.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the example's scene and commands.</summary>
public class JobTests : Play
{
	[Fact]
	public void NewGameOpensTheBookOnLevelOneWithFoodMusicAndAds()
	{
		Start(debug: false);
		Run("wait 0.1");
		Assert.True(Menu.menuOpened);
		Assert.Equal("LV1", Menu.textCurrentViewLevel.GetComponent<SpriteText>().Text);
		Assert.Equal("Level 1: a tiny pet has hatched. Drag food into its mouth.", Text);
		// moveBound is left, right, bottom, top, as the x checks use elements 0 and 1 and the y
		// checks 2 and 3.
		float[] bound = Level.moveBound;
		Assert.Equal(15, Foods.Length);
		Assert.All(Foods, f => Assert.InRange(f.transform.position.x, bound[0], bound[1]));
		Assert.All(Foods, f => Assert.InRange(f.transform.position.y, bound[2], bound[3]));
		Assert.Equal(0, Background.backgroundSprite.CurAnimIndex);
		Assert.Equal("BGMPart1", Background.sndBGM.clip.name);
		Assert.True(Background.sndBGM.isPlaying);
		Assert.Equal(0f, Bar);
		Assert.Contains("[ads] init", Output);
		Assert.Contains("[ads] cache interstitial", Output);
	}

	[Fact]
	public void FoodDraggedIntoTheMouthIsEaten()
	{
		Start(debug: false);
		// A new game opens the book, so exit closes it before feeding.
		Run("tap exit");
		Feed();
		Run("wait 0.2");
		Assert.Equal(1, Level.currentExp);
		Assert.Equal(14, Foods.Length);
		Assert.Equal(2, Pet.stateIndex);
		Assert.Equal("eat1", Pet.SpriteAnimal.playing);
		Assert.Contains("[sound] sndEat plays eat", Output);
		Assert.Equal(Level.expRatio(), Bar);
		// stateIndex 2 is eating and 1 is walking. After the feed, the pet still eats at 0.2 + 2.6
		// s and has moved on 0.3 s later.
		Run("wait 2.6");
		Assert.Equal(2, Pet.stateIndex);
		Run("wait 0.3");
		Assert.Equal(1, Pet.stateIndex);
	}

	[Fact]
	public void FoodDroppedElsewhereInAMenuOrWhileEatingIsNotEaten()
	{
		Start(debug: false);
		Run("tap exit");
		// This takes a food with no other food within 80 units (6400 is 80 squared), so the drag
		// picks up only that food.
		scriptPrefabFood food = Outside().First(f => Foods.All(o => o == f || (o.transform.position - f.transform.position).sqrMagnitude > 6400));
		Run("drag " + At(food.gameObject) + " 320 900");
		Assert.Equal("prefabFoodRelease", food.animation.playing);

		// A touch held while the book opens and released afterwards should leave the food at its
		// holder's origin.
		Run("touch " + At(food.gameObject), "tap book", "touch 300 800", "release");
		Assert.Equal(0f, food.transform.localPosition.x);
		Assert.Equal(0f, food.transform.localPosition.y);
		Run("tap exit");

		// The second feed lands while the pet still eats the first, so experience stays at 1 and
		// only one food is gone.
		Feed();
		Feed();
		Assert.Equal(1, Level.currentExp);
		Assert.Equal(14, Foods.Length);
	}

	[Fact]
	public void PastTheNeedTheAnimalLevelsUpAndGrows()
	{
		// From level 6 with 2 experience, one feed levels up to 7 with experience 0, clears the
		// floor and saves level 7 at once.
		Saved(6, 2);
		Start();
		Feed();
		Assert.Equal(7, Level.currentLevel);
		Assert.Equal(0, Level.currentExp);
		Assert.Empty(Foods);
		Assert.Equal(7, PlayerPrefsPro.GetInt("level"));
		Run("wait 0.1");
		// sprites[5] is level 6 and sprites[6] is level 7; the growth swaps them within 2 s, and
		// the book opens on LV7 by 4.4 s.
		Assert.Equal(1, Background.backgroundSprite.CurAnimIndex);
		Assert.Equal("BGMPart2", Background.sndBGM.clip.name);
		Assert.True(Scene.sprites[5].active);
		Run("wait 2");
		Assert.False(Scene.sprites[5].active);
		Assert.True(Scene.sprites[6].active);
		Run("wait 2.3");
		Assert.True(Menu.menuOpened);
		Assert.Equal("LV7", Menu.textCurrentViewLevel.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void FoodAppearsAtTheIncubationPaceUpToEighteen()
	{
		Start();
		// A sixteenth food appears between 0.9 s (27 frames) and 1.1 s (33 frames), and the count
		// stops at 18.
		Run("wait 0.9");
		Assert.Equal(15, Foods.Length);
		Run("wait 0.2");
		Assert.Equal(16, Foods.Length);
		Run("wait 5");
		Assert.Equal(18, Foods.Length);
	}

	[Fact]
	public void TheAnimalWaitsThenWalksToASpotWithinTheBounds()
	{
		Start(debug: false);
		Run("tap exit", "wait 2.9");
		// This polls every 0.2 s, for up to 4 s, until the walk begins.
		for (int i = 0; i < 20 && Pet.stateIndex != 1; i++)
			Run("wait 0.2");
		Assert.Equal(1, Pet.stateIndex);
		Vector3 dest = Pet.dest;
		float[] bound = Level.moveBound;
		Assert.InRange(dest.x, bound[0], bound[1]);
		Assert.InRange(dest.y, bound[2], bound[3]);
		// direction is -1 when the destination lies to the right of the animal, and 1 otherwise.
		Assert.Equal(dest.x > Scene.animal.transform.position.x ? -1 : 1, Scene.body.GetComponent<scriptScaleAndDirection>().direction);
		for (int i = 0; i < 60 && Pet.stateIndex == 1; i++)
			Run("wait 1");
		Vector3 at = Scene.animal.transform.position;
		Assert.Equal(dest.x, at.x, 2);
		Assert.Equal(dest.y, at.y, 2);
		// z follows y as (y - 480) / 10, so y -240 gives z -72.
		Assert.Equal((at.y - 480) / 10, at.z, 2);
		Assert.Equal(1.13f, Pet.shadowAnimal.transform.localScale.x);
		PackedSprite sprite = Scene.sprites[0].GetComponent<PackedSprite>();
		Assert.Equal(Scene.sprites[0].GetComponent<scriptAnimalSpritePosFix>().fixAmount[sprite.CurAnimIndex], Scene.sprites[0].transform.localPosition.y);
	}

	[Fact]
	public void FromLevelNineTheAnimalStaysOnItsSpot()
	{
		// From level 9 the animal should stay at its start (0, -240) and its shadow should shrink
		// to 0 in x.
		Saved(9);
		Start(debug: false);
		Run("wait 50");
		Assert.Equal(0f, Scene.animal.transform.position.x);
		Assert.Equal(-240f, Scene.animal.transform.position.y);
		Assert.Equal(0f, Pet.shadowAnimal.transform.localScale.x);
	}

	[Fact]
	public void PokesStopTheAnimalAndEightMakeItRun()
	{
		Start(debug: false);
		Run("tap exit", "wait 2.9");
		for (int i = 0; i < 20 && Pet.stateIndex != 1; i++)
			Run("wait 0.2");
		// One poke during a walk stops it (state 0); seven more, eight in all, set turbowling, and
		// the next walk has moveSpeedPlus 100 until it wears off within 9 s.
		Poke();
		Run("wait 0.1");
		Assert.Equal(0, Pet.stateIndex);
		for (int i = 0; i < 7; i++)
			Poke();
		Run("wait 0.1");
		Assert.True(Pet.turbowling);
		for (int i = 0; i < 10 && Pet.stateIndex != 1; i++)
			Run("wait 0.5");
		Run("wait 0.1");
		Assert.Equal(100, Pet.moveSpeedPlus);
		Run("wait 9");
		Assert.False(Pet.turbowling);
	}

	[Fact]
	public void TheBookPagesThroughSeenPagesAndShowsClearedEndings()
	{
		Saved(9);
		// One flag per level: levels 1, 7, 9, 10 and 11 are seen. clearedList has one flag per
		// ending.
		PlayerPrefsPro.SetBoolArray("viewedList", new[] { true, false, false, false, false, false, true, false, true, true, true, false });
		PlayerPrefsPro.SetBoolArray("clearedList", new[] { true, false, false });
		Start(debug: false);
		Run("tap book", "wait 0.1");
		Assert.Equal(9, Menu.currentViewLevel);
		Assert.Equal(-200f, Menu.menuBackground.transform.position.z);
		// Left skips unseen level 8 to reach 7, then right goes 9 and 10.
		Run("tap left");
		Assert.Equal(7, Menu.currentViewLevel);
		Run("tap right", "tap right");
		Assert.Equal(10, Menu.currentViewLevel);
		// Level 10 shows ending 1, cleared, with its page at z -201; level 11's ending 2 is not
		// cleared, so its image goes to the hiding depth 5.
		Assert.Equal("Ending 1: it walked away into the world.", Text);
		Assert.Equal("LV10", Menu.levelImage.GetComponent<SuperSprite>().playing);
		Assert.Equal(-201f, Menu.levelImage.transform.position.z);
		Run("tap right", "wait 0.1");
		Assert.Equal("Ending 2: not reached yet.", Text);
		Assert.Equal(5f, Menu.levelImage.transform.position.z);
		Run("tap exit");
		Assert.Equal(5f, Menu.menuBackground.transform.position.z);
	}

	[Theory]
	[InlineData(7, new[] { 0 })]
	[InlineData(9, new[] { 1, 2, 3 })]
	public void ReachingTheNeedExactlyLaysSpecialFood(int level, int[] foodTypes)
	{
		// With experience 1, one feed reaches the need exactly: level 7 lays one type 0 food,
		// level 9 lays types 1, 2 and 3, and the level stays.
		Saved(level, 1);
		Start();
		Feed();
		Run("wait 2");
		Assert.Equal(level, Level.currentLevel);
		Assert.True(FoodCtrl.spFoodOnCourt);
		Assert.Equal(foodTypes, Foods.Select(f => f.foodType).OrderBy(t => t));
	}

	[Theory]
	[InlineData(10, "move10", "Ending 1: it walked away into the world.")]
	[InlineData(11, "grow11", "Ending 2: it grew into a giant.")]
	[InlineData(12, "grow12", "Ending 3: it rose up into the sky.")]
	public void AnEndingPlaysItsAnimationOpensTheBookAndStartsAgain(int level, string animation, string ending)
	{
		// Levels 10, 11 and 12 are the three endings: 10 walks left with move10, 11 grows in
		// place, 12 rises with grow12; clearedList marks only that ending.
		Saved(level, 1);
		Start();
		Feed();
		Vector3 from = Scene.animal.transform.position;
		Run("wait 1");
		Assert.True(Level.gameOver);
		Assert.Equal(animation, Pet.SpriteAnimal.playing);
		Assert.Equal(level == 10, Scene.animal.transform.position.x < from.x);
		Assert.Equal(level == 12, Scene.animal.transform.position.y > from.y);
		Assert.Equal(new[] { level == 10, level == 11, level == 12 }, PlayerPrefsPro.GetBoolArray("clearedList"));
		Run("wait 9");
		Assert.Empty(Foods);
		Assert.True(Menu.menuOpened);
		Assert.Equal(ending, Text);
		// Closing the ending's page brings the start-again dialog, and ok restarts at level 1.
		Run("tap exit", "wait 0.1");
		Assert.Equal("An ending is reached. Two more wait for you. Start again?", Text);
		Run("tap ok", "wait 0.1");
		Assert.Equal(1, Level.currentLevel);
		Assert.False(Level.gameOver);
	}

	[Fact]
	public void SevenDaysAwayAtLevelTenKillTheAnimal()
	{
		// The last save is 604800 s, seven days, back at level 10, so the animal dies at start,
		// showing sprites[12] with die over background frame 6.
		Saved(10, 1, 7 * 86400);
		Start();
		Run("wait 0.2");
		Assert.True(Level.died);
		Assert.Equal("die", Pet.SpriteAnimal.playing);
		Assert.True(Scene.sprites[12].active);
		Assert.Contains("[sound] sndDied plays died", Output);
		Assert.Equal(6, Background.backgroundSprite.CurAnimIndex);
		Assert.Equal("Your pet was left alone too long and died. Try again?", Text);
		// ok keeps level 10 but resets experience and clears the death, both in play and in the
		// saved flag.
		Run("tap ok", "wait 0.1");
		Assert.Equal(10, Level.currentLevel);
		Assert.Equal(0, Level.currentExp);
		Assert.False(Level.died);
		Assert.False(PlayerPrefsPro.GetBool("died"));
	}

	[Fact]
	public void PauseSavesAndResumeOrANewStartRestores()
	{
		Start(debug: false);
		Run("tap exit");
		Feed();
		Run("wait 0.1", "pause");
		// Pausing should save experience 1, fourteen foods not yet placed, and level 1 as viewed.
		Assert.Equal(1, PlayerPrefsPro.GetInt("exp"));
		Assert.Equal(14, PlayerPrefsPro.GetInt("unPlacedFood"));
		Assert.True(PlayerPrefsPro.GetBoolArray("viewedList")[0]);
		Run("resume");
		Assert.Contains("didFinishInterstitialEvent", Output);
		Assert.False(FoodCtrl.MCL.isAdsing);
		// After resume the music starts muted and its volume rises again within 3 s.
		Assert.Equal(0f, Background.sndBGM.volume);
		Run("wait 3");
		Assert.True(Background.sndBGM.volume > 0);
		Run("quit");

		int[] time = PlayerPrefsPro.GetIntArray("timeLastSaved");
		// timeLastSaved[2] is seconds of the day, so this puts the last save 200 s back; two full
		// 90 s periods make 14 + 2 = 16 foods, with a second interstitial shown.
		PlayerPrefsPro.SetIntArray("timeLastSaved", new[] { time[0], time[1], time[2] - 200 });
		Start(debug: false);
		Run("wait 0.1");
		Assert.Equal(1, Level.currentExp);
		Assert.Equal(16, Foods.Length);
		Assert.Equal(2, Output.Split("[ads] show interstitial").Length - 1);
	}

	[Fact]
	public void ClosingTheBookFromLevelFourAsksForARating()
	{
		Saved(4);
		Start(debug: false);
		// From level 4, the rating dialog arrives between 1.9 and 2.1 s after the book closes; yes
		// saves rated and returns the button to depth 5.
		Run("tap book", "tap exit", "wait 1.9");
		Assert.Equal(5f, Menu.dialogAskBtnYes.transform.position.z);
		Run("wait 0.2");
		Assert.Equal(-210f, Menu.dialogAskBtnYes.transform.position.z);
		Assert.Equal("Do you like your pet? Would you rate the game?", Text);
		Run("tap yes");
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", Output);
		Assert.True(PlayerPrefsPro.GetBool("rated"));
		Assert.Equal(5f, Menu.dialogAskBtnYes.transform.position.z);
	}

	[Fact]
	public void FreeGamesOpensTheSiteAndMoreGamesTheAdPage()
	{
		Start(debug: false);
		// free opens exactly one URL, not the rating one, and more shows the more-apps ad.
		Run("tap exit", "tap free", "tap more");
		Assert.Single(Output.Split('\n'), l => l.StartsWith("[open url] "));
		Assert.DoesNotContain("[open url] https://play.google.com/store/apps/details?id=", Output);
		Assert.Contains("[ads] show more apps", Output);
	}

	[Fact]
	public void TheDeviceLocalePicksTheTexts()
	{
		CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
		Start(debug: false);
		Assert.Equal("第1級：小寵物出生了。把食物拖進牠的嘴裡。", Text);
		Assert.Equal("不要", Menu.dialogAskBtnNo.GetComponent<UIButton>().Text);
	}

	[Fact]
	public void TheScreenAspectPlacesTheCamerasButtonsAndBounds()
	{
		Screen.width = 768;
		Screen.height = 1024;
		Start(debug: false);
		// At 768 × 1024 the main camera's size is half the height, 512.
		Assert.Equal(512f, Menu.mainCamera.orthographicSize);
		Assert.Equal(420f, Menu.backgroundCamera.orthographicSize);
		Assert.Equal(new Vector3(339, 467, -200), Menu.btnBookForegroundPos);
		Assert.Equal(new Vector3(259, -472, -200), Menu.btnFreeGamePos);
		Assert.Equal(new Vector3(-169, 492, -200), Menu.expBar.transform.position);
		Assert.Equal(new float[] { -320, 320, -422, 256 }, Level.moveBound);
	}

	[Fact]
	public void TheBackKeyQuitsOneSecondLaterAndSaves()
	{
		Start(debug: false);
		// back ends the game between 0.9 and 1.1 s later, and the saved flags show the state was
		// stored on the way out.
		Run("tap exit", "back", "wait 0.9");
		Assert.False(Engine.ended);
		Run("wait 0.2");
		Assert.True(Engine.ended);
		Assert.True(PlayerPrefsPro.GetBool("gameStarted"));
		Assert.Equal(15, PlayerPrefsPro.GetInt("unPlacedFood"));
	}

	[Fact]
	public void TheBarRisesAtMostOneASecondAndDropsAtOnce()
	{
		// From level 2 with experience 1, the bar is near 0.2 after 0.2 s and full 4.5 s after the
		// next feed; a further feed levels up to 3 and the bar reads 0 one frame later.
		Saved(2, 1);
		Start();
		Run("wait 0.2");
		Assert.InRange(Bar, 0.15f, 0.25f);
		Run("wait 1");
		Feed();
		Run("wait 4.5");
		Assert.Equal(1f, Bar);
		Feed();
		Assert.Equal(3, Level.currentLevel);
		Run("wait 0.04");
		Assert.Equal(0f, Bar);
	}
}
