using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene from player/, built anew, driven with the player's own commands.
/// </summary>
public class Game
{
	public Game(bool editor = false, string prefs = null, int width = 1024, int height = 768)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs ?? Path.GetTempFileName());
		Engine.Reset();
		Screen.SetResolution(width, height, false);
		Application.isEditor = editor;
		Scene.Build();
		Engine.Begin();
		Engine.Frame();
	}

	/// <summary>Runs the commands, one a line, as typed into the player.</summary>
	public Game Do(string commands)
	{
		foreach (var line in commands.Split('\n'))
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) Assert.True(Program.Run(words), line);
		}
		return this;
	}

	public string Look() { return Engine.Render(); }

	public static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	/// <summary>Skips the intro and the tutorial with the editor's P key.</summary>
	public static Game Round(string prefs = null)
	{
		return new Game(true, prefs).Do("key P\nwait 0.5");
	}

	public static SoilGrid Grid { get { return Game.Get<SoilGrid>("CloudStuff/CloudSoil"); } }
	public static GardenController Garden { get { return Game.Get<GardenController>("CloudStuff/CloudSoil"); } }
	public static EnergyMeter Energy { get { return Game.Get<EnergyMeter>("EnergyMeter"); } }
	public static CharController Mom { get { return Scene.mom.GetComponent<CharController>(); } }
	public static int EnergyLeft { get { return Mathf.RoundToInt(Energy.EnergyPercent * 50); } }

	/// <summary>Takes the seeded plants away, as the round's end does.</summary>
	public Game Clear()
	{
		foreach (var row in Grid.soilTiles)
			foreach (var tile in row)
			{
				if (tile.planted != null) tile.planted.Remove();
				tile.planted = null;
			}
		return Do("wait 0.02");
	}

	/// <summary>Plants one, as the seasons' planters do.</summary>
	public static Plant Put(string name, int i, int j)
	{
		Garden.AddPlant(Garden.plantDictionary.GetPlantDefinitionByName(name), i, j);
		return Grid.soilTiles[i][j].planted;
	}

	/// <summary>Picks the tool by its hotkey, uses it on the tile, and puts it down again.</summary>
	public Game Use(string key, int i, int j, float seconds = 3)
	{
		return Do(string.Format("key {0}\nclick {1}\nwait {2}\nkey {0}", key, Tile(i, j), seconds));
	}

	/// <summary>Where a tile's plant is on screen, in the main garden.</summary>
	public static string Tile(int i, int j)
	{
		return string.Format("{0} {1}", 205 + 102 * j, 196 + 136 * i);
	}
}
