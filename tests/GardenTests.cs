/*
 * Checks the garden tools end to end by typing the player's commands into a freshly built scene
 * through Game. Most tests start with Game.Round, which presses the editor's P key, and then call
 * Clear to empty the grid. Put seeds plants on chosen tiles, and Use picks a tool by hotkey,
 * clicks a tile, waits and puts the tool down. Results are read from component fields and from the
 * text that Look returns, with energy in EnergyLeft units: the meter's fraction times 50.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GardenTests
{
	/// <summary>
	/// Clicks the intro bird and waits 7 seconds, which IntroTests shows is enough for the intro to
	/// clear; tests built with new Game rather than Game.Round start with it.
	/// </summary>
	const string Bird = "click 665 614\nwait 7\n";

	[Fact]
	public void ATutorialToolFliesToItsButtonAndEnablesIt()
	{
		var game = new Game().Do(Bird + "key W");
		Assert.Null(Game.Mom.currentAction);
		game.Do("click 154 665\nwait 1.2");
		// The button's rectangle is missing 1.2 seconds after the pickup click and present 0.5
		// seconds later, so the tool's flight must end inside that window.
		Assert.DoesNotContain("WaterButton [61,36 143,118]", game.Look());
		game.Do("wait 0.5");
		Assert.Contains("WaterButton [61,36 143,118]", game.Look());
		Assert.False(GameObject.Find("WateringCan"));
		Assert.False(Game.Get<HUDButton>("WaterButton").Disabled);
		Assert.True(Game.Get<HUDButton>("MoveButton").Disabled);
		Assert.Contains("sound: watercollected", game.Look());
	}

	[Fact]
	public void TheTutorialEndsWithTheMotherCarriedToTheRound()
	{
		// The tutorial tools lie along y 665 at x 154, 256 and 358, 102 pixels apart; this takes
		// the water tool and waters the plant at 205 196, the same point as Game.Tile(0, 0).
		var game = new Game().Do(Bird + "click 154 665\nwait 1.5\nkey W\nclick 205 196\nwait 8\nkey W");
		var tutorial = Game.Get<GardenController>("TutorialCloud/CloudSoilTutorial");
		Assert.True(tutorial.GenerosityTutorialPlant.mature);
		Assert.NotNull(tutorial.PatienceTutorialPlant);
		game.Do("click 256 665\nwait 1.5\nkey M\nclick 410 196\nwait 2\nclick 307 196\nwait 2\nkey M");
		game.Do("key W\nclick 307 196\nwait 6\nclick 307 196\nwait 12\nkey W");
		Assert.True(tutorial.PatienceTutorialPlant.maxed);
		Assert.NotNull(tutorial.GreedTutorialPlant);
		game.Do("click 358 665\nwait 1.5\nkey R\nclick 410 196\nwait 16");
		Assert.True(Game.Get<GameTimer>("GameTimer").started);
		Assert.False(tutorial.tutorialMode);
		Assert.Equal("CloudStuff", Scene.mom.transform.parent.name);
		Assert.Equal(40f, Camera.main.transform.position.z, 2);
		Assert.False(GameObject.Find("BirdMomTransport"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void HudButtonsSelectAndDeselectTheirAction()
	{
		var game = Game.Round().Do("mouse 100 77\nwait 0.4\nkey W");
		var water = Game.Get<HUDButton>("WaterButton");
		Assert.Equal(water, Game.Mom.currentAction);
		Assert.Contains("WaterTooltip", game.Look());
		Assert.Contains("gui: waterPointer", game.Look());
		Assert.Contains("WaterButton [61,36 143,118] waterbuttonactive", game.Look());
		game.Do("click 100 77");
		Assert.Null(Game.Mom.currentAction);
		game.Do("click 205 77");
		Assert.Equal("move", Game.Mom.currentAction.m_actionType);
		Assert.Contains("gui: movePointer", game.Look());
	}

	[Fact]
	public void TheCursorOverAPlantSaysWhyTheActionCannotBeDone()
	{
		var game = Game.Round().Clear();
		Game.Put("Generosity", 0, 0);
		// Six seconds of watering makes Generosity mature, so after W picks the tool again,
		// hovering over the plant shows the disabled pointer.
		game.Use("W", 0, 0, 6).Do("key W\nmouse " + Game.Tile(0, 0) + "\nwait 0.1");
		Assert.Contains("gui: waterPointerDisabled", game.Look());
		// Leaves exactly one unit, while removing a mature Generosity costs 2 in the removal test
		// below, so the remove pointer reports no energy.
		Game.Energy.TryDecreaseEnergy(Game.EnergyLeft - 1);
		game.Do("key W\nkey R\nwait 0.1");
		Assert.Contains("gui: removePointerNoEnergy", game.Look());
	}

	[Fact]
	public void ClickingSoilWalksTheMotherThere()
	{
		// Game.Tile(1, 0) is 205 332, one 136-pixel row below row 0; the mother's first step
		// towards it plays the Left animation.
		var game = Game.Round().Clear().Do("click " + Game.Tile(1, 0) + "\nwait 0.2");
		var anims = Scene.mom.GetComponent<MomAnimationController>();
		Assert.Equal(MomAnimationController.AnimationState.Left, anims.momState);
		Assert.Contains("sound: footstep", game.Look());
		Assert.Contains("CloudSoilMarker", game.Look());
		game.Do("wait 2");
		Vector3 spot = Game.Grid.soilTiles[1][0].spawnPoint;
		Assert.Equal(spot.x, Scene.mom.transform.position.x, 2);
		Assert.Equal(spot.z + 2, Scene.mom.transform.position.z, 2);
		Assert.Equal(MomAnimationController.AnimationState.Idle, anims.momState);
		game.Do("click " + Game.Tile(0, 0) + "\nwait 0.1");
		Assert.Equal(MomAnimationController.AnimationState.Forward, anims.momState);
	}

	[Fact]
	public void WateringCostsEnergyAndGrowsAPlantALevel()
	{
		var game = Game.Round().Clear();
		var plant = Game.Put("Patience", 0, 3);
		game.Do("click " + Game.Tile(0, 3) + "\nwait 1.5");
		int before = Game.EnergyLeft;
		game.Use("W", 0, 3, 0.1f);
		// Watering a level-0 Patience plant costs 4 units; at level 1 the cost checked below is 8.
		Assert.Equal(before - 4, Game.EnergyLeft);
		Assert.True(plant.watering);
		game.Do("wait 3");
		Assert.Equal(1, plant.CurrentLevel);
		game.Do("wait 2");
		before = Game.EnergyLeft;
		game.Use("W", 0, 3, 0.1f);
		Assert.Equal(before - 8, Game.EnergyLeft);
	}

	[Fact]
	public void WateringIsRefusedForMaturePlantsWeedsAndWithoutEnergy()
	{
		var game = Game.Round().Clear();
		var generosity = Game.Put("Generosity", 0, 0);
		game.Use("W", 0, 0, 6);
		Assert.True(generosity.mature);
		int before = Game.EnergyLeft;
		game.Use("W", 0, 0, 1);
		Assert.Equal(1, generosity.CurrentLevel);
		// Checked with >= because energy may refill during the wait; only a charge would break it.
		Assert.True(Game.EnergyLeft >= before);

		Game.Garden.AddWeed(ScoreKeeper.ScoreType.love, 2, 6);
		before = Game.EnergyLeft;
		game.Use("W", 2, 6, 2);
		Assert.True(Game.EnergyLeft >= before);

		var patience = Game.Put("Patience", 1, 3);
		game.Do("click " + Game.Tile(1, 3) + "\nwait 1.5");
		// Leaves 3 units, one short of the 4 that watering a fresh Patience costs, so the watering
		// is refused and the lightning flashes red (red 1, green starting with 0) before it is
		// white again 0.6 seconds after the click.
		Game.Energy.TryDecreaseEnergy(Game.EnergyLeft - 3);
		game.Do("key W\nclick " + Game.Tile(1, 3) + "\nwait 0.3");
		Assert.False(patience.watering);
		Assert.Equal(3, Game.EnergyLeft);
		Assert.Contains("energylightning a=1 rgb=1,0.", game.Look());
		game.Do("wait 0.3");
		Assert.Equal(Color.white, Game.Get<Renderer>("EnergyMeter/EnergyLightning").material.color);
	}

	[Fact]
	public void MovingAPlantTakesItToAnEmptyTileOrSwapsItWithAnother()
	{
		var game = Game.Round().Clear();
		var a = Game.Put("Creativity", 0, 0);
		var b = Game.Put("Love", 0, 1);
		int before = Game.EnergyLeft;
		game.Do("key M\nclick " + Game.Tile(0, 0) + "\nwait 2");
		// Picking the plant up halves its alpha; 120 196 lies left of Tile(0, 0) at x 205, off the
		// grid, and clicking there must log no error.
		Assert.Equal(0.5f, a.renderer.material.color.a);
		game.Do("click 120 196\nwait 0.1");
		Assert.Equal(0, Engine.Errors);
		game.Do("mouse " + Game.Tile(2, 4) + "\nwait 0.1");
		var ghost = GameObject.Find("GhostPlant");
		Assert.True(ghost);
		Assert.Equal(Game.Grid.soilTiles[2][4].spawnPoint.x, ghost.transform.position.x, 2);
		before = Game.EnergyLeft;
		// Game.Tile(2, 4) is 613 468; the 2-unit cost is charged at the click, before the plant
		// arrives 2 seconds later.
		game.Do("click " + Game.Tile(2, 4));
		Assert.Equal(before - 2, Game.EnergyLeft);
		game.Do("wait 2");
		Assert.Equal(a, Game.Grid.soilTiles[2][4].planted);
		Assert.Null(Game.Grid.soilTiles[0][0].planted);
		Assert.Equal(Game.Grid.soilTiles[2][4].spawnPoint.x, a.transform.position.x, 2);
		Assert.Equal(1f, a.renderer.material.color.a);
		game.Do("click " + Game.Tile(2, 4) + "\nwait 2\nclick " + Game.Tile(0, 1) + "\nwait 2");
		Assert.Equal(a, Game.Grid.soilTiles[0][1].planted);
		Assert.Equal(b, Game.Grid.soilTiles[2][4].planted);
		// After the swap b sits in row 2, the value cloudGridXPosition holds.
		Assert.Equal(2, b.cloudGridXPosition);
	}

	[Fact]
	public void RemovingAPlantPaysForItsLevelAndFreesItsTile()
	{
		var game = Game.Round().Clear();
		var plant = Game.Put("Generosity", 1, 1);
		game.Use("W", 1, 1, 6);
		int before = Game.EnergyLeft;
		game.Use("R", 1, 1, 1);
		// Assert.False relies on Unity's conversion of a destroyed object to false.
		Assert.False(plant);
		Assert.Null(Game.Grid.soilTiles[1][1].planted);
		Assert.Equal(before - 2, Game.EnergyLeft);
	}
}
