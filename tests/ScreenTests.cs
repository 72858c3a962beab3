/*
 * Checks the screens around the garden: the kid's growth, the background garden, results, credits,
 * the mother screen, the journal, the escape popup, editor shortcuts, letterboxing and
 * decorations. Clicks are screen pixels of a 1024x768 window unless a test sets another size.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	/// <summary>Ends the round at once with the editor's E key, with scores from the digit keys.</summary>
	static Game Results(string keys)
	{
		// Each character of keys becomes one Alpha key press after E ends the round, and the
		// results are read 3 seconds later.
		return new Game(true).Do("key E\n" + string.Join("\n", keys.Select(k => "key Alpha" + k)) + "\nwait 3");
	}

	[Fact]
	public void TheKidCrawlsThenToddlesAndWearsAccessoriesForHighAttributes()
	{
		// The kid is a baby at 29 seconds, crawls by 32 and toddles by 56; Alpha7 then makes the
		// toddler wear the love accessory.
		var game = Game.Round().Do("wait 29");
		Assert.Contains("Baby/BabySprite [102,589 205,691] kidbaby a=1", game.Look());
		Assert.DoesNotContain("Crawl", game.Look());
		game.Do("wait 3");
		Assert.Contains("KidManager/Crawl", game.Look());
		game.Do("wait 24");
		Assert.Contains("KidManager/Toddle [102,589 205,691] kidtoddling", game.Look());
		Assert.DoesNotContain("Toddle/love", game.Look());
		game.Do("key Alpha7\nwait 1.5");
		Assert.Contains("Toddle/love", game.Look());
		Assert.Empty(Game.Get<Transform>("KidManager/Toddle/love").GetComponents<iTween>());
		Assert.DoesNotContain("Toddle/altruism", game.Look());
	}

	[Fact]
	public void BackgroundPlantsShowTheirRowAndBugsGlowPastThresholds()
	{
		// Two Alpha8 presses show Bug0 only; a third press shows Bug1 as well.
		var game = Game.Round().Do("key Alpha8\nkey Alpha8\nwait 0.5");
		Assert.DoesNotContain("Bug1/BugSprite", game.Look());
		Assert.Contains("Bug0/BugSprite", game.Look());
		var fadingOut = Game.Get<FakeIntensityGlowBug>("BackgroundGarden/Bug1/BugSprite/BugGlow");
		// A negative fadeAmount fades the glow out, to an alpha of at most 0.02 after 28 seconds.
		fadingOut.fadeAmount = -0.01f;
		fadingOut.Play();
		game.Do("key Alpha8\nwait 28");
		Assert.InRange(fadingOut.renderer.material.GetColor("_TintColor").a, 0f, 0.02f);
		Assert.InRange(Game.Get<Transform>("BackgroundGarden/Bug0/BugSprite").localPosition.y, -1f, 1f);
		Assert.Contains("Bug1/BugSprite", game.Look());
		Assert.Contains("GardenPlant1 [", game.Look());
		Assert.Contains("gardenplants@0.25,0.25", game.Look());
		Assert.DoesNotContain("GardenPlant2", game.Look());
		Assert.True(Game.Get<Renderer>("BackgroundGarden/Bug0/BugSprite/BugGlow").material.GetColor("_TintColor").a > 0);
	}

	[Fact]
	public void ResultsShowTheTopThreePortraitsAndDecorationsByTier()
	{
		// Digits 5, 1 and 2 are pressed 6, 4 and 1 times; at 30 points a press, as the editor test
		// finds, that is 180, 120 and 30, matching the frames' order of generosity, altruism and
		// ambition.
		var game = Results("55555511112");
		string look = game.Look();
		Assert.Contains("Frame1/Portrait [412,425 510,548] generosity", look);
		Assert.Contains("Frame2/Portrait [565,425 664,548] altruism", look);
		Assert.Contains("Frame3/Portrait [719,425 817,548] ambition", look);
		// Decoration tiers follow the same numbers: 180 gives tier 3, 120 tier 2 and 30 tier 1,
		// and love, at zero, gets none.
		Assert.Contains("KidDecorations/generosity [131,499 156,525] Generosity3", look);
		Assert.Contains("KidDecorations/altruism [223,346 248,371] Altruism2", look);
		Assert.Contains("KidDecorations/ambition [161,346 187,371] Ambition1", look);
		Assert.DoesNotContain("KidDecorations/love", look);
		Assert.True(GameObject.Find("Results/ToMomButton"));
	}

	[Fact]
	public void APortraitOpensItsPopupAndAZeroScoreHidesAFrame()
	{
		var game = Results("5");
		// With one press only one attribute scores, so the second frame is hidden and 614 486,
		// where it would be, opens nothing; 461 486 lies inside Frame1's rectangle [412,425
		// 510,548].
		Assert.DoesNotContain("Frame2", game.Look());
		game.Do("click 614 486\nwait 0.5");
		Assert.DoesNotContain("ResultsPopup", game.Look());
		game.Do("click 461 486\nwait 0.5");
		Assert.Contains("ResultsPopup/Text [236,220 788,548] momPopupText_generosity", game.Look());
		game.Do("click 900 700\nwait 0.5");
		Assert.DoesNotContain("ResultsPopup", game.Look());
	}

	[Fact]
	public void ReplayStartsANewRound()
	{
		var game = Results("5555").Do("click 205 128\nwait 0.1");
		var keeper = Game.Get<ScoreKeeper>("CloudStuff/CloudSoil");
		Assert.Equal(0, keeper.TotalScore);
		Assert.Equal(1f, Game.Energy.EnergyPercent);
		Assert.True(Game.Mom.movementEnabled);
		Assert.Equal(3, Game.Grid.soilTiles.Sum(row => row.Count(t => t.planted != null)));
		Assert.DoesNotContain("Results/", game.Look());
		Assert.DoesNotContain("Bug0", game.Look());
		Assert.True(Game.Get<GameTimer>("GameTimer").started);
	}

	[Fact]
	public void CreditsOpenLinksAndCloseBackToTheResults()
	{
		var game = Results("1").Do("click 410 128\nwait 0.3");
		Assert.Contains("Credits [0,0 1024,768] creditsscreen", game.Look());
		Assert.DoesNotContain("Results/", game.Look());
		var output = new StringWriter();
		// Standard output is captured to read the open url lines, then restored as an
		// auto-flushing writer over the real stdout so later output does not go into the
		// StringWriter.
		System.Console.SetOut(output);
		game.Do("click 358 384\nclick 666 384");
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Equal("open url: https://twitter.com/\nopen url: https://example.com/\n", output.ToString().Replace("\r", ""));
		game.Do("click 947 691\nwait 0.3");
		Assert.DoesNotContain("Credits [", game.Look());
		Assert.Contains("Results/ReplayButton", game.Look());
		Assert.DoesNotContain("Tooltip", game.Look());
	}

	[Fact]
	public void TheToMomScreenOpensAndCloses()
	{
		var game = Results("1").Do("click 819 128\nwait 0.3");
		Assert.Contains("ToMom [0,0 1024,768] tomomscreen", game.Look());
		Assert.DoesNotContain("Results/", game.Look());
		game.Do("click 947 691\nwait 0.3");
		Assert.DoesNotContain("ToMom [", game.Look());
		Assert.Contains("Results/ToMomButton", game.Look());
	}

	[Fact]
	public void TheJournalShowsFoundStagesTurnsItsPagesAndRemembersBetweenRuns()
	{
		// Both games use the same prefs file, so what the first round stores in PlayerPrefs is
		// there when the second starts.
		string prefs = Path.GetTempFileName();
		Game.Round(prefs).Clear();
		Game.Put("Generosity", 0, 0);
		var game = new Game(true, prefs).Do("key E\nwait 3\nclick 614 128\nwait 1\nclick 77 77");
		Assert.Null(Game.Mom.currentAction);
		game.Do("click 205 128\nwait 1");
		Assert.True(GameObject.Find("Results/ReplayButton"));
		string look = game.Look();
		// One entry is drawn untinted and another tinted black, rgb=0,0,0, depending on what the
		// prefs file holds.
		Assert.Contains("Entry8/Plant [829,190 911,284] plantSpritesNormal@0,0.875 a=1\n", look);
		Assert.Contains("Entry0/Plant [113,549 195,642] plantSpritesNormal@0.5,0.875 a=1 rgb=0,0,0", look);
		game.Do("mouse 870 230\nwait 0.1");
		Assert.Contains("Entry8/Name0", game.Look());
		game.Do("mouse 281 410\nwait 0.1");
		Assert.DoesNotContain("Name0", game.Look());
		// Two right turns reach page 2, where the turn-right control is gone and a third click
		// leaves the page number at 2.
		game.Do("click 947 77\nwait 2\nclick 947 77\nwait 2");
		Assert.Equal(2, journal().pageNumber);
		Assert.DoesNotContain("TurnRight", game.Look());
		Assert.DoesNotContain("Page2/Entry0", game.Look());
		game.Do("click 947 77\nwait 2");
		Assert.Equal(2, journal().pageNumber);
		game.Do("click 77 77\nwait 2");
		Assert.Equal(1, journal().pageNumber);
		journal().rightPage.GetComponent<FadeIn>().Play();
		game.Do("wait 2.5");
		Assert.InRange(Game.Get<Renderer>("PlantJournal/Page2Pivot/Page2/Entry0/Background").material.color.a, 0f, 0.02f);
		game.Do("click 973 717\nwait 1");
		Assert.DoesNotContain("Entry", game.Look());
	}

	static DisplayPlantJournal journal() { return Scene.journal.GetComponent<DisplayPlantJournal>(); }

	[Fact]
	public void EscapeOpensThePopupNoClosesItAndYesQuits()
	{
		// The popup's buttons are at 601 328, which closes it, and 423 328, which sets
		// Engine.QuitRequested.
		var game = new Game().Do("key Escape\nwait 0.5");
		Assert.Contains("EscapePopup [289,243 735,525] escapepopup", game.Look());
		game.Do("click 601 328\nwait 0.5");
		Assert.DoesNotContain("EscapePopup", game.Look());
		Assert.False(Engine.QuitRequested);
		game.Do("key Escape\nwait 0.5\nclick 423 328");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void EditorShortcutsWorkOnlyInTheEditor()
	{
		// In player mode P, Alpha1 and C do nothing: the intro stays and the score stays 0.
		var player = new Game().Do("key P\nkey Alpha1\nkey C\nwait 0.1");
		Assert.Contains("Intro/Bird", player.Look());
		Assert.Equal(0, Game.Get<ScoreKeeper>("CloudStuff/CloudSoil").TotalScore);

		var editor = new Game(true).Do("key S");
		Assert.False(GameObject.Find("BlockingBox"));
		Assert.Contains("Intro/Bird", editor.Look());
		editor.Do("key I\nwait 2.1");
		Assert.Equal(MomAnimationController.AnimationState.Flying, Scene.mom.GetComponent<MomAnimationController>().momState);
		editor = new Game(true).Do("key P\nwait 0.1");
		var keeper = Game.Get<ScoreKeeper>("CloudStuff/CloudSoil");
		// Ten keys, each adding 30 to a different attribute, make a total of 300; Equals then
		// brings it to 1300.
		editor.Do("key Alpha1\nkey Alpha2\nkey Alpha3\nkey Alpha4\nkey Alpha5\nkey Alpha6\nkey Alpha7\nkey Alpha8\nkey Alpha9\nkey BackQuote");
		Assert.True(keeper.totals.Values.All(v => v == 30));
		editor.Do("key Equals");
		Assert.Equal(1300, keeper.TotalScore);
		editor.Do("key Alpha0");
		// Alpha0 moves the butterfly to -0.54, away from the -3.25 it rests at in the butterfly
		// test.
		Assert.Equal(-0.54f, Scene.butterfly.transform.localPosition.x);
		// Only one of these -1 keys needs to be set, hence the OR; after C none of them may
		// remain.
		Assert.True(PlayerPrefs.HasKey("Generosity-1") || PlayerPrefs.HasKey("Patience-1") || PlayerPrefs.HasKey("Creativity-1") || PlayerPrefs.HasKey("Spirituality-1"));
		editor.Do("key C");
		Assert.False(PlayerPrefs.HasKey("Generosity-1") || PlayerPrefs.HasKey("Patience-1") || PlayerPrefs.HasKey("Creativity-1") || PlayerPrefs.HasKey("Spirituality-1"));
		Game.Get<GameTimer>("GameTimer").AddTime(30);
		editor.Do("key E\nwait 2.5");
		Assert.True(GameObject.Find("Results/ReplayButton"));
	}

	[Fact]
	public void CamerasKeepAFourByThreeViewWithBars()
	{
		var game = new Game(false, null, 1280, 720);
		// At 1280x720 the 4:3 view is 720 high and 960 wide, leaving 160-pixel bars at each side;
		// at 800x800 it is 800 by 600 with 100-pixel bars above and below.
		Assert.Contains("camera Main Camera: viewport 160,0 960x720", game.Look());
		Assert.Contains("camera HUD Camera: viewport 160,0 960x720", game.Look());
		// The click at 755 576 is 595 across inside the bars; scaled by 1024/960 and 768/720 that
		// is about 635, 614, inside the bird's rectangle [614,563 717,666].
		game.Do("click 755 576");
		Assert.True(Game.Get<BirdAnimationController>("Intro/Bird").Clicked);
		Assert.Contains("camera Main Camera: viewport 0,100 800x600", new Game(false, null, 800, 800).Look());
	}

	[Fact]
	public void DecorationsTurnScrollFlickerGlowAndFade()
	{
		var game = Game.Round().Do("wait 0.1");
		var glow = Game.Get<Renderer>("CloudStuff/CloudGlow").material.GetColor("_TintColor").a;
		var light = Game.Get<Light>("CloudStuff/CloudLight").intensity;
		var cloud = GameObject.Find("CloudStuff").transform.position.y;
		game.Do("wait 2.5");
		Assert.NotEqual(glow, Game.Get<Renderer>("CloudStuff/CloudGlow").material.GetColor("_TintColor").a);
		Assert.NotEqual(light, Game.Get<Light>("CloudStuff/CloudLight").intensity);
		Assert.NotEqual(cloud, GameObject.Find("CloudStuff").transform.position.y);
		Assert.Contains("CloudStuff/Sun [38,678 115,755] sun a=1 turned", game.Look());
		Assert.NotEqual(0f, Game.Get<Renderer>("Seasons/Parallaxnear").material.GetTextureOffset("_TexMat1").x);
		var stars = Game.Get<Renderer>("CloudStuff/Stars").material;
		var star = stars.mainTexture;
		// The star texture must change within 0.12 seconds.
		game.Do("wait 0.12");
		Assert.NotEqual(star, stars.mainTexture);
		game.Do("wait 3");
		Assert.False(GameObject.Find("Sparkle"));
		game = new Game().Do("click 665 614\nwait 7");
		var bgm = Game.Get<BGMController>("BGM");
		// SwitchThemes brings the other theme to full volume within 1.5 seconds; after switching
		// back and 194.5 seconds both themes are listed with the main one below full volume, and a
		// third switch restores it to volume 1.
		bgm.SwitchThemes();
		game.Do("wait 1.5");
		Assert.Contains("sound: secondtheme (SecondTheme) volume 1", game.Look());
		bgm.SwitchThemes();
		game.Do("wait 194.5");
		Assert.Contains("sound: maintheme (MainTheme) volume 0.", game.Look());
		Assert.Contains("sound: secondtheme", game.Look());
		game.Do("wait 9");
		bgm.SwitchThemes();
		game.Do("wait 1.5");
		Assert.Contains("sound: maintheme (MainTheme) volume 1", game.Look());
	}
}
