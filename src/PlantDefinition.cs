/*
 * Holds per-species data that Plant reads by level: sprite column, stage counts, grow and decay
 * times, score rates, the score type it yields, the types it benefits from and, for weeds, the
 * type it converts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlantDefinition : MonoBehaviour {
	public string plantName;
	public Material plantGridMaterial;
	public float plantSpritesheetXPosition {
		get {
			// With an x scale of 0.125 and column 3, the offset is 0.375.
			return plantGridMaterial.mainTextureScale.x * plantGridXPosition;
		}
	}
	public int plantGridXPosition;
	public int totalStages;
	public int maturityLevel;
	public string genusSpecies;
	/// <summary>
	/// Indexed by stages past maturity: entry 0 is for the first mature stage.
	/// </summary>
	public float[] attributesPerSecond;
	public ScoreKeeper.ScoreType attributeType;
	/// <summary>
	/// Indexed by Plant's current level, so there should be an entry for each reachable level; the
	/// same holds for levelDecayTimes.
	/// </summary>
	public List<int> levelGrowTimes;
	public List<int> levelDecayTimes;

	public Texture2D score1Texture;
	public Texture2D score2Texture;
	public Texture2D score3Texture;

	public bool isWeed;
	public ScoreKeeper.ScoreType antiType;

	public List<ScoreKeeper.ScoreType> plantInfluences = new List<ScoreKeeper.ScoreType>();
}
