/*
 * Gathers the PlantDefinition components under this object in Awake and finds one by score type or
 * by name.
 */
using System.Linq;
using UnityEngine;

public class PlantDictionary : MonoBehaviour {

	private void Awake ()
	{
		plants = GetComponentsInChildren<PlantDefinition>();
	}

	public PlantDefinition[] plants;

	public PlantDefinition GetPlantDefinitionByType (ScoreKeeper.ScoreType type)		{
		// First throws InvalidOperationException when nothing matches; when several match, it
		// returns the earliest child.
		return plants.First(p => p.attributeType == type);
	}

	public PlantDefinition GetPlantDefinitionByName (string name)
	{
		return plants.ToList().First(p => p.plantName == name);
	}
}
