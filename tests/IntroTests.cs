/*
 * Plays the intro in a fresh player-mode game: birdsong first, then a chirp and highlight with the
 * pointer on the bird at 665 614; clicking the bird clears the intro and starts the main theme
 * within 7 seconds.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void ClickingTheBirdStartsTheThemeAndClearsTheIntro()
	{
		var game = new Game();
		Assert.Contains("sound: birdsong", game.Look());
		game.Do("click 154 665\nwait 1.5");
		Assert.True(Game.Get<HUDButton>("WaterButton").Disabled);
		game.Do("mouse 665 614\nwait 0.1");
		Assert.Contains("sound: birdchirp", game.Look());
		Assert.Contains("Intro/Bird [614,563 717,666] birdidlehighlight", game.Look());
		game.Do("click 665 614\nwait 7");
		string look = game.Look();
		Assert.DoesNotContain("Intro/Bird", look);
		Assert.DoesNotContain("Intro/Background", look);
		Assert.Contains("sound: maintheme", look);
		Assert.False(GameObject.Find("BlockingBox"));
		Assert.Equal(0, Engine.Errors);
	}
}
