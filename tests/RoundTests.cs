/*
 * Checks what happens over time in a round: plant influence, weeds, scoring, seasons, new plants,
 * energy, the butterfly and the timer. Each test starts from Game.Round, often followed by Clear
 * for an empty grid, then lets time pass with wait commands or calls the components directly and
 * reads their fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void AMaturePlantBesideAWantedHelperGainsALevelAndLosesItWithTheHelper()
	{
		var game = Game.Round().Clear();
		var patience = Game.Put("Patience", 1, 2);
		var generosity = Game.Put("Generosity", 1, 3);
		// Patience reaches level 2 after two waterings and Generosity matures after one, so both
		// are mature after this line, and Generosity's bonus then takes Patience from 2 to 3
		// within 5.5 seconds.
		game.Use("W", 1, 2, 4.5f).Use("W", 1, 3, 4.5f).Use("W", 1, 2, 4.5f);
		Assert.True(patience.mature && generosity.mature);
		Assert.Equal(2, patience.CurrentLevel);
		Assert.NotNull(patience.transform.GetComponentInChildren<PlantTimer>());
		Assert.NotNull(generosity.transform.Find("GoodInfluenceLeft(Clone)"));
		game.Do("wait 5.5");
		Assert.Equal(3, patience.CurrentLevel);
		Assert.True(patience.maxed);
		game.Use("R", 1, 3, 2);
		Assert.Equal(2, patience.CurrentLevel);
	}

	[Fact]
	public void AMatureWeedKillsItsNeighbourOrTurnsItsAntiTypeIntoAWeed()
	{
		var game = Game.Round().Clear();
		var love = Game.Put("Love", 0, 0);
		var generosity = Game.Put("Generosity", 0, 2);
		Game.Garden.AddWeed(ScoreKeeper.ScoreType.generosity, 0, 1);
		var greed = Game.Grid.soilTiles[0][1].planted;
		game.Do("wait 3.5");
		Assert.True(greed.mature);
		// Love beside the weed is alive 22.5 seconds after the weed appears and dead by 23.5,
		// while the Generosity plant, whose type the weed was made for, is replaced by a Greed
		// weed.
		game.Do("wait 19");
		Assert.False(love.Dead);
		game.Do("wait 1");
		Assert.True(love.Dead);
		Assert.False(generosity);
		Assert.Equal("Greed", Game.Grid.soilTiles[0][2].planted.PlantDefinition.plantName);
	}

	[Fact]
	public void WeedsGrowByThemselvesGreyThenSpiked()
	{
		var game = Game.Round().Clear();
		Game.Garden.AddWeed(ScoreKeeper.ScoreType.love, 2, 2);
		var hate = Game.Grid.soilTiles[2][2].planted;
		// The weed reaches level 1 within 3.1 seconds with grey shadows, and by 7.1 seconds it is
		// maxed with spikes in place of the grey shadows.
		game.Do("wait 3.1");
		Assert.Equal(1, hate.CurrentLevel);
		Assert.NotNull(hate.transform.Find("BadInfluenceShadowsGray"));
		game.Do("wait 4");
		Assert.True(hate.maxed);
		Assert.Null(hate.transform.Find("BadInfluenceShadowsGray"));
		Assert.NotNull(hate.transform.Find("BadInfluenceSpikes(Clone)"));
		Assert.NotNull(hate.transform.Find("BadInfluenceShadows(Clone)"));
	}

	[Fact]
	public void MaturePlantsScoreEachSecondAndTheTotalBringsTheSeasons()
	{
		var game = Game.Round().Clear();
		var keeper = Game.Get<ScoreKeeper>("CloudStuff/CloudSoil");
		var plant = Game.Put("Generosity", 0, 0);
		game.Use("W", 0, 0, 6);
		float score = keeper.GetScoreFor(ScoreKeeper.ScoreType.generosity);
		Assert.True(score > 0);
		// Forcing mature and waiting 2 seconds must add 4 to the generosity score, 2 a second.
		plant.mature = true;
		game.Do("wait 2");
		Assert.Equal(score + 4, keeper.GetScoreFor(ScoreKeeper.ScoreType.generosity), 1);

		// Adds exactly what brings the total to 60, so the single point after the refill makes it
		// 61, past the first threshold, and the meter then reads 80/120, two thirds.
		keeper.AddAttribute(ScoreKeeper.ScoreType.love, 60 - keeper.TotalScore);
		Game.Energy.RefillAllEnergy();
		keeper.AddAttribute(ScoreKeeper.ScoreType.love, 1);
		Assert.Equal(80f / 120f, Game.Energy.EnergyPercent, 3);
		game.Do("wait 9");
		Assert.Contains("camera Main Camera: viewport 0,0 1024x768, background 0.4,0.7,1", game.Look());
	}

	[Fact]
	public void SeasonsChangePastEachThresholdAndSpringReturns()
	{
		Game.Round();
		var keeper = Game.Get<ScoreKeeper>("CloudStuff/CloudSoil");
		var ground = Game.Get<GroundLayer>("Ground");
		string[] parallax = { "summer", "autumn", "winter", "spring" };
		// Each total is one above a threshold of 60, 900, 2400 or 8000; adding the difference sets
		// TotalScore to it exactly.
		float[] totals = { 61, 901, 2401, 8001 };
		for (int i = 0; i < 4; i++)
		{
			keeper.AddAttribute(ScoreKeeper.ScoreType.wisdom, totals[i] - keeper.TotalScore);
			string texture = Game.Get<Renderer>("Seasons/Parallaxnear").material.GetTexture("_TexMat2").name;
			Assert.Equal(parallax[i] + "parallaxnear", texture);
		}
		Assert.True(keeper.NearSeasonChange == false);
		// Drops the total from 8001 to 45, where NearSeasonChange must be true after being false
		// at 8001.
		keeper.AddAttribute(ScoreKeeper.ScoreType.wisdom, -8001 + 45);
		Assert.True(keeper.NearSeasonChange);
	}

	[Fact]
	public void ARoundStartsWithThreePlantsAndMoreKeepComing()
	{
		var game = Game.Round();
		int Count() { return Game.Grid.soilTiles.Sum(row => row.Count(t => t.planted != null)); }
		Assert.Equal(3, Count());
		game.Do("wait 89");
		Assert.Equal(4, Count());
	}

	[Fact]
	public void EnergyRefillsAndTheBarTakesTheColourOfWhatIsLeft()
	{
		var game = Game.Round();
		// From a full 50 units this leaves 10; 4.5 seconds later the meter has refilled to 13.
		Game.Energy.TryDecreaseEnergy(40);
		game.Do("wait 0.5");
		Assert.Contains("energybar a=1 rgb=0.9,0.1,0.1", game.Look());
		game.Do("wait 4");
		Assert.Equal(13, Game.EnergyLeft);
		Game.Energy.AddPercent(0.2f);
		game.Do("wait 0.5");
		Assert.Contains("energybar a=1 rgb=0.9,0.8,0.1", game.Look());
		Game.Energy.AddPercent(0.4f);
		game.Do("wait 0.5");
		Assert.Contains("energybar a=1 rgb=0.2,0.8,0.2", game.Look());
	}

	[Fact]
	public void TheButterflyComesWhenEnergyIsLowAndClickingItGivesEnergy()
	{
		var game = Game.Round().Clear();
		Game.Put("Creativity", 0, 0);
		var butterfly = Scene.butterfly.GetComponent<ButterflyAnimationController>();
		Game.Energy.TryDecreaseEnergy(40);
		game.Use("W", 0, 0, 2.5f);
		Assert.True(butterfly.Flying);
		game.Do("wait 3");
		// The butterfly's world position is projected through the HUD camera, and {0:0} below
		// rounds it to whole pixels for the click command.
		var at = Game.Get<Camera>("HUD Camera").WorldToScreenPoint(Scene.butterfly.transform.position);
		int before = Game.EnergyLeft;
		game.Do(string.Format("click {0:0} {1:0}\nwait 0.1", at.x, at.y));
		Assert.False(butterfly.Flying);
		Assert.Equal(before + 20, Game.EnergyLeft);
		game.Do("wait 1");
		// Fly is refused 1.1 seconds after the click and accepted 11 seconds later, so the wait
		// before it can fly again ends within that span.
		Assert.Equal(-3.25f, Scene.butterfly.transform.localPosition.x);
		butterfly.Fly();
		Assert.False(butterfly.Flying);
		game.Do("wait 11");
		butterfly.Fly();
		Assert.True(butterfly.Flying);
	}

	[Fact]
	public void TheTimerSweepsItsQuartersAndEndsTheRound()
	{
		var game = Game.Round();
		Assert.Contains("TopLeftWedge [809,666 870,727] timerforegroundcolorwedge", game.Look());
		// Each wedge changes at a 30-second step; the tick is heard by 114 seconds, by 120 the
		// round has ended with plants gone and movement off, and the replay button shows 1.5
		// seconds later.
		game.Do("wait 31");
		Assert.Contains("TopRightWedge [870,666 932,727] timerbackgroundcolorwedge", game.Look());
		Assert.True(GameObject.Find("TimerWedges/BottomRightWedge"));
		game.Do("wait 30");
		Assert.False(GameObject.Find("TimerWedges/BottomRightWedge"));
		game.Do("wait 30");
		Assert.False(GameObject.Find("TimerWedges/BottomLeftWedge"));
		game.Do("wait 23");
		Assert.Contains("sound: timertick", game.Look());
		game.Do("wait 6");
		Assert.True(Game.Grid.soilTiles.All(row => row.All(t => t.planted == null)));
		Assert.False(Game.Mom.movementEnabled);
		Assert.False(GameObject.Find("TimerWedges"));
		game.Do("wait 1.5");
		Assert.True(GameObject.Find("Results/ReplayButton"));
	}
}
