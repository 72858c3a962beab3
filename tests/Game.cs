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
	public Game(bool editor = false, string prefs = null)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs ?? Path.GetTempFileName());
		Engine.Reset();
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

	/// <summary>Where a tile's plant is on screen, in the main garden.</summary>
	public static string Tile(int i, int j)
	{
		return string.Format("{0} {1}", 205 + 102 * j, 196 + 136 * i);
	}
}
