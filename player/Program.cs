using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs it on the engine stand-in and reads commands, one a line,
/// from standard input. Options: --editor runs it as the editor does; --screen WxH sets the
/// screen's size.
/// </summary>
public static class Program
{
	const string Help = "commands: wait S | mouse X Y | click X Y | key NAME | look   (pixels, origin bottom left)";

	public static int Main(string[] args)
	{
		Engine.Reset();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--editor") Application.isEditor = true;
			else if (args[i] == "--screen" && i + 1 < args.Length)
			{
				var size = args[++i].Split('x');
				UnityEngine.Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), false);
			}
			else
			{
				Console.Error.WriteLine("usage: player [--editor] [--screen WxH]");
				return 2;
			}
		}
		Scene.Build();
		Engine.Begin();
		Engine.Frame();
		Console.WriteLine(Help);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			if (!Run(words)) Console.WriteLine("? " + line.Trim() + "   " + Help);
		}
		if (Engine.QuitRequested) Console.WriteLine("quit");
		return 0;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false if it isn't one.</summary>
	public static bool Run(string[] words)
	{
		try
		{
			switch (words[0])
			{
				case "wait": Engine.Run(Number(words[1])); return true;
				case "mouse": Engine.MoveMouse(Number(words[1]), Number(words[2])); Engine.Frame(); return true;
				case "click": Engine.Click(Number(words[1]), Number(words[2])); return true;
				case "key":
					// Names only: Enum.Parse would take a number as the key's value.
					if (!char.IsLetter(words[1][0])) return false;
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					return true;
				case "look": Console.Write(Engine.Render()); return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
		}
		return false;
	}
}
