/*
 * Runs one plant or weed on the garden's soil grid: its level, sprite cell, sounds, particle
 * effects and score. A PlantDefinition supplies the per-level data. Setting it picks the material
 * and, for a weed, starts the timed growth that LevelUp keeps restarting until the weed is maxed.
 * CheckNeighbors compares the surrounding cells with the last known set. It starts timer children
 * for new neighbours, and for lost ones it cancels their timers or levels the plant down.
 * CountdownComplete turns a finished influence into a level-up, death or conversion to a weed. The
 * copy named GhostPlant skips audio lookups, journal records and weed growth, and while a plant is
 * moving a due level-up waits for EndMove or CancelMove.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TorviVia.NaturalLanguage;

public class Plant : MonoBehaviour {
	public GameObject TimerPrefab;

	private PlantDefinition plantDefinition;
	public PlantDefinition PlantDefinition {
		get {
			return plantDefinition;
		}
		set {
			plantDefinition = value;

			// Each plant gets its own copy of the grid material, so its texture offset and alpha
			// do not change other plants that share the asset.
			renderer.material = Instantiate(PlantDefinition.plantGridMaterial) as Material;
			// The offset picks the sprite cell for the definition's column and the current level's
			// row.
			renderer.material.SetTextureOffset("_MainTex",
				new Vector2(PlantSpritesheetXPosition, PlantSpritesheetYPosition));

			// The ghost copy must not grow or be counted, so only real plants start weed growth
			// and journal records.
			if(PlantDefinition.isWeed && !m_ghostPlant) {
				StartCoroutine(WateringProcess());
			}

			if (!m_ghostPlant)
			{
				RecordInJournal();
			}
		}
	}
	private ScoreKeeper m_scorekeeper;
	public ScoreKeeper scorekeeper {
		get {
			return m_scorekeeper;
		}
		set {
			m_scorekeeper = value;
		}
	}
	private int m_cloudGridXPosition = -1;
	public int cloudGridXPosition {
		get {
			return m_cloudGridXPosition;
		}
		set {
			m_cloudGridXPosition = value;
		}
	}
	private int m_cloudGridYPosition = -1;
	public int cloudGridYPosition {
		get {
			return m_cloudGridYPosition;
		}
		set {
			// The pan follows the column: Y 0 maps to -0.8 and Y 6 maps to 0.8.
			soundPan = ((float)value).MapToRange(0f, 6f, -0.8f, 0.8f);
			m_cloudGridYPosition = value;
		}
	}
	private GardenController m_gardenController;
	public GardenController gardenController {
		get {
			return m_gardenController;
		}
		set {
			m_gardenController = value;
			// The soil grid comes from the garden controller, so this setter must run before
			// GetNeighbors, Obstructing or any level change uses soilGrid.
			soilGrid = m_gardenController.GetComponent<SoilGrid>();
		}
	}
	private bool obstructing = false;
	public bool Obstructing {
		get {
			return obstructing;
		}

		set {
			obstructing = value;
			
			// Fading grows with distance from the last row and with level. For example, with 5
			// rows, X 3 and level 1, the alpha is 1 - (0.15 * 2 + 0.075) = 0.625.
			var transparency = obstructing ? 1f - (.15f * (soilGrid.rows - cloudGridXPosition) +.075f * CurrentLevel) : 1f;
			renderer.material.color = new Color(1f, 1f, 1f, transparency);
		}
   
	}

	protected int m_currentLevel = 0;
	public int CurrentLevel {
		get {
			return m_currentLevel;
		}
		set {
			m_currentLevel = value;
		}
	}
	protected bool m_maxed = false;
	public bool maxed {
		get {
			return m_maxed;
		}
		set {
			m_maxed = value;
		}
	}
	protected bool m_mature = false;
	public bool mature {
		get {
			return m_mature;
		}
		set {
			m_mature = value;
			// The IsInvoking check keeps a second repeat from doubling the score. The repeat is
			// not cancelled when the plant becomes immature; AddToScore checks m_mature itself.
			if (m_mature && !IsInvoking("AddToScore")) {
				InvokeRepeating("AddToScore", 0f, 1f);
			}
		}
	}
	private bool m_plantMoving = false;
	public bool plantMoving {
		get {
			return m_plantMoving;
		}
		set {
			m_plantMoving = value;
		}
	}

	private bool m_plantJustMoved = false;

	private bool tutorialPlant = false;
	public bool TutorialPlant {
		get {
			return tutorialPlant;
		}
		set {
			tutorialPlant = true;
		}
	}

	public float PlantSpritesheetXPosition {
		get {
			return PlantDefinition.plantSpritesheetXPosition;
		}
	}
	public float PlantSpritesheetYPosition {
		get {
			// Rows count down from the top of the sheet. With a y scale of 0.125, level 0 gives
			// 0.875 and level 2 gives 0.625.
			return 1 - (PlantDefinition.plantGridMaterial.mainTextureScale.y * (m_currentLevel + 1));
		}
	}

	private bool dead = false;
	public bool Dead {
		get {
			return dead;
		}
	}

	public bool watering;
	private List<Plant> neighbors = new List<Plant>();
	private Dictionary<ScoreKeeper.ScoreType, int> plantInfluencesFulfilled = new Dictionary<ScoreKeeper.ScoreType, int>();
	private SoilGrid soilGrid;
	private AudioSource levelUpSound;
	private AudioSource levelDownSound;
	private GameObject rainAndGlow;
	private bool levelUpFlag = false;
	private bool m_ghostPlant = false;
    private bool weedInitialized = false;

	public AudioSource fullGrowth1;
	public AudioSource fullGrowth2;
	public AudioSource fullGrowth3;
	private AudioSource plantRain;

	private float soundPan = 0f;

	void Awake()
	{
		// The ghost is recognised only by its object name. Its early return leaves the audio
		// sources null, so the ghost must not reach code that plays them.
		m_ghostPlant = name == "GhostPlant";
		if (m_ghostPlant)
		{
			return;
		}
		levelUpSound = transform.FindChild("Plant Level Up").GetComponent<AudioSource>();
		levelDownSound = transform.FindChild("Plant Level Down").GetComponent<AudioSource>();
		plantRain = GameObject.FindWithTag("ParticleRainSFX").GetComponent<AudioSource>();
	}

    List<Plant> GetNeighbors ()
    {
        List<Plant> results = new List<Plant> ();
        for (int i = -1; i < 2; i++) {
            for (int j = -1; j < 2; j++) {
                if (i != 0 || j != 0) {
                    // X indexes rows and Y indexes columns. The loop skips the centre cell and any
                    // cell off the grid.
                    bool isWithinBounds = cloudGridXPosition + i >= 0 && cloudGridXPosition + i < soilGrid.rows && cloudGridYPosition + j >= 0 && cloudGridYPosition + j < soilGrid.cols;
                    Plant plant = isWithinBounds ? soilGrid.soilTiles[cloudGridXPosition + i] [cloudGridYPosition + j].planted : null;
                    if(plant != null) {
						// Weeds always count as neighbours. Other plants count only when both they
						// and this plant are mature.
						if(plant.PlantDefinition.isWeed || (plant.mature && m_mature)) {
                        	results.Add(plant);
						}
                    }
                }
            }
        }
        return results;
    }

	GameObject CreateInfluence(Plant newNeighbor)
	{
		string influencePrefabToLoad = string.Empty;
		GameObject influenceGameObject = null;

		bool directional = false;
		float xPos = 0;
		float yRot = 0;
		float zRot = 0;

		// A neighbour that is being dragged is measured at the ghost's cell, not at its old one.
		var newNeighborsCloudGridXPosition = newNeighbor.plantMoving ? gardenController.ghostPlant.GetComponent<Plant>().cloudGridXPosition : newNeighbor.cloudGridXPosition;
		var newNeighborsCloudGridYPosition = newNeighbor.plantMoving ? gardenController.ghostPlant.GetComponent<Plant>().cloudGridYPosition : newNeighbor.cloudGridYPosition;
		// A neighbour in a lower-numbered row gets the Up effect. For diagonal neighbours, fixed
		// values replace the mapped position and angles.
		if(cloudGridXPosition > newNeighborsCloudGridXPosition)
		{
			influencePrefabToLoad = "GoodInfluenceUp";
			directional = true;
			// With 7 columns, neighbour column 0 gives x 1, column 3 gives -0.125 and column 6
			// gives -1.25.
			xPos = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 1, -1.25f);
			yRot = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 220, 150);
			zRot = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 20, -20);
			if(cloudGridYPosition < newNeighborsCloudGridYPosition)
			{
				xPos = 3;
				yRot = 135;
				zRot = -45;
			}
			else if(cloudGridYPosition > newNeighborsCloudGridYPosition)
			{
				xPos = -3;
				yRot = 225;
				zRot = 45;
			}
		}
		else if(cloudGridXPosition < newNeighborsCloudGridXPosition)
		{
			influencePrefabToLoad = "GoodInfluenceDown";
			directional = true;
			xPos = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 0.75f, -1.25f);
			yRot = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 220, 150);
			// Mapping 40 to 0 and then subtracting 20 gives the same 20 to -20 range as the Up
			// branch.
			zRot = ((float)newNeighborsCloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 40, 0) - 20;
			if(cloudGridYPosition < newNeighborsCloudGridYPosition)
			{
				xPos = 3;
				yRot = 225;
				zRot = 45;
			}
			else if(cloudGridYPosition > newNeighborsCloudGridYPosition)
			{
				xPos = -3;
				yRot = 135;
				zRot = -45;
			}
		}
		else if(cloudGridYPosition > newNeighborsCloudGridYPosition)
		{
			influencePrefabToLoad = "GoodInfluenceRight";
		}
		else if(cloudGridYPosition < newNeighborsCloudGridYPosition)
		{
			influencePrefabToLoad = "GoodInfluenceLeft";
		}

		if(tutorialPlant) {
			influencePrefabToLoad = influencePrefabToLoad + "Tutorial";
		}

		if(influencePrefabToLoad != null)
		{
			// The prefab is loaded from Resources by name and attached to the neighbour, not to
			// this plant.
			influenceGameObject = Instantiate(Resources.Load(influencePrefabToLoad)) as GameObject;
			influenceGameObject.transform.parent = newNeighbor.transform;
			if(directional)
			{
				// Parenting keeps the world position, so position still holds the prefab's own
				// values. Those are reused as the offset from the neighbour, with only x replaced.
				influenceGameObject.transform.localPosition = new Vector3(xPos, influenceGameObject.transform.position.y, influenceGameObject.transform.position.z);
				influenceGameObject.transform.localEulerAngles = new Vector3(influenceGameObject.transform.eulerAngles.x, yRot, influenceGameObject.transform.eulerAngles.z);
				// startRotation takes radians, so the degree angle is converted.
				influenceGameObject.GetComponent<ParticleSystem>().startRotation = zRot * Mathf.Deg2Rad;
				// lossyScale is still the prefab's own scale, so assigning it as the local scale
				// makes that scale relative to the neighbour.
				influenceGameObject.transform.localScale = influenceGameObject.transform.lossyScale;
			}
			else
			{
				influenceGameObject.transform.localPosition = influenceGameObject.transform.position;
				influenceGameObject.transform.localEulerAngles = influenceGameObject.transform.eulerAngles;
				influenceGameObject.transform.localScale = influenceGameObject.transform.lossyScale;
			}
		}

		return influenceGameObject;
	}

	public void CheckNeighbors ()
    {
        if(dead) {
            return;
        }

        // The neighbour set is rebuilt on every call and compared with the previous one, both by
        // GameObject instance id.
        List<Plant> tempNeighbors = GetNeighbors();
        GameObject createdInfluence = null;
        foreach(Plant plant in tempNeighbors) {
            bool neighborExists = false;
            foreach(Plant neighbor in neighbors) {
                if (neighbor.gameObject.GetInstanceID() == plant.gameObject.GetInstanceID()) {
                    neighborExists = true;

					foreach(var plantTimer in transform.GetComponentsInChildren<PlantTimer>())
					{
						// Timers are matched by definition and by the neighbour's Plant component
						// id, the values passed to Initialize. A paused weed timer resumes once
						// that weed is mature.
						if(plantTimer.plant == neighbor.PlantDefinition 
							&& plantTimer.instanceId == neighbor.GetInstanceID()
							&& neighbor.PlantDefinition.isWeed
							&& neighbor.mature
							&& !plantTimer.Active)
						{
							plantTimer.Active = true;
						}
					}
                }
            }
            if(!neighborExists) {
                // A lifespan of -1 means this neighbour gets no timer.
                float lifespan = -1;
				bool affectsScore = true;
                // A weed's timer lasts this plant's decay time at its current level. A weed that
                // is not yet mature starts a timer that does not affect the score.
                if(plant.PlantDefinition.isWeed) {
					if(!plant.mature) {
						affectsScore = false;
					}

                    lifespan = PlantDefinition.levelDecayTimes[m_currentLevel];
                }
                else if(PlantDefinition.plantInfluences.Contains(plant.PlantDefinition.attributeType)) {
                    // Only types that are already counted are incremented here. The first
                    // neighbour of a type is added by CountdownComplete when its timer ends.
                    if (plantInfluencesFulfilled.ContainsKey(plant.plantDefinition.attributeType)) {
                        plantInfluencesFulfilled [plant.plantDefinition.attributeType]++;
                    }
                    // A growth timer starts only when both plants are mature and this one is below
                    // its top stage. It runs for this plant's grow time at the current level.
                    if (mature && !maxed && plant.mature) {
						lifespan = PlantDefinition.levelGrowTimes[m_currentLevel];

						createdInfluence = CreateInfluence(plant);
                    }
                }
                if (lifespan > -1) {
                    GameObject counter = Instantiate (TimerPrefab) as GameObject;
                    counter.transform.parent = transform;
                    counter.name = plant.PlantDefinition.name+"Timer";
                    counter.GetComponent<PlantTimer>().Initialize(lifespan, plant.GetInstanceID(), plant.PlantDefinition, createdInfluence, affectsScore);
				}
			}
        }

        // The code below runs only for neighbours that have gone.
        foreach(Plant neighbor in neighbors) {
            bool neighborRemains = false;
            foreach(Plant plant in tempNeighbors) {
                if (neighbor.gameObject.GetInstanceID() == plant.gameObject.GetInstanceID()) {
                    neighborRemains = true;
                }
            }
            if(!neighborRemains) {
                // This stays true only if no timer was still pending for the lost neighbour,
                // meaning its influence had already been counted.
                bool receivedInfluence = true;
                foreach(PlantTimer counter in transform.GetComponentsInChildren<PlantTimer>()) {
                    if(counter.plant == neighbor.PlantDefinition && counter.instanceId == neighbor.GetInstanceID()) {
                        counter.StopAllCoroutines();
                        Destroy(counter.gameObject);
                        receivedInfluence = false;
                    }
                }
                if(receivedInfluence && plantInfluencesFulfilled.ContainsKey(neighbor.PlantDefinition.attributeType)) {
                    plantInfluencesFulfilled[neighbor.PlantDefinition.attributeType]--;
                    // Two suppliers of one type count 2. Losing one leaves 1 and changes nothing;
                    // losing both removes the type and drops one level.
                    if(plantInfluencesFulfilled[neighbor.PlantDefinition.attributeType] == 0) {
                        plantInfluencesFulfilled.Remove(neighbor.PlantDefinition.attributeType);
                        LevelDown();
                    }
                }
            }
        }

        // Stored so the next call compares against this set.
        neighbors = tempNeighbors;
    }

	public void CountdownComplete(PlantDefinition plant, int instanceId)
	{
		if(dead) {
			return;
		}
		
		if (plant.isWeed)
		{
			// When this plant's type equals the weed's antiType, the garden puts a weed on this
			// cell and this plant is destroyed. Otherwise the plant dies in place.
			if (this.PlantDefinition.attributeType == plant.antiType) {
                m_gardenController.AddWeed(plant.antiType, cloudGridXPosition, cloudGridYPosition);
				Remove();
			}
			else 
				Die();
		}
		else if (plantInfluencesFulfilled.ContainsKey(plant.attributeType))
		{
			plantInfluencesFulfilled[plant.attributeType]++;
		}
		else
		{
			plantInfluencesFulfilled.Add(plant.attributeType, 1);
			LevelUp();
		}
	}

    /// <summary>
    /// The dead plant stays in the scene, and CheckNeighbors, CountdownComplete and both level
    /// changes return early for it.
    /// </summary>
    void Die ()
    {
		dead = true;
		if(!tutorialPlant)
		{
        	// Tutorial plants keep their default pan.
        	levelDownSound.pan = soundPan;
		}
		levelDownSound.Play();
		if(rainAndGlow != null)
		{
			Destroy(rainAndGlow);
		}
		if(tutorialPlant)
		{
			foreach(Transform child in this.transform)
			{
				if(child.gameObject.name.Contains("Patience") || child.gameObject.name.Contains("Generosity"))
				{
					child.gameObject.SetActiveRecursively(false);
				}
			}
		}
		// Shows the cell in column 8 and in the row the level formula gives for level 5.
		gameObject.renderer.material.mainTextureOffset = new Vector2(
			PlantDefinition.plantGridMaterial.mainTextureScale.x * 8, 
			1 - PlantDefinition.plantGridMaterial.mainTextureScale.y * 6);

    }

    void AddToScore ()
    {
		// The rate index counts stages past maturity. With maturityLevel 3, level 2 reads index 0
		// and level 4 reads index 2.
		if(!m_ghostPlant && m_mature && !dead && !tutorialPlant && !PlantDefinition.isWeed)
			scorekeeper.AddAttribute(PlantDefinition.attributeType, PlantDefinition.attributesPerSecond[CurrentLevel + 1 - PlantDefinition.maturityLevel]);
    }

    /// <summary>
    /// While plantMoving is set, WateringProcess defers its level-up and CreateInfluence measures
    /// from the ghost's cell.
    /// </summary>
    public void BeginMove ()
    {
        var color = gameObject.renderer.material.color;
        gameObject.renderer.material.color = new Color(color.r, color.g, color.b, .5f);
        m_plantMoving = true;
    }

    public void CancelMove ()
    {
        var color = gameObject.renderer.material.color;
        gameObject.renderer.material.color = new Color(color.r, color.g, color.b, 1f);
        m_plantMoving = false;
		// Hides the ghost that marked the drop cell.
		m_gardenController.m_ghostPlant.active = false;

		// Applies a level-up that came due during the drag.
		if(levelUpFlag)
		{
			LevelUp();
			levelUpFlag = false;
		}
    }

    public void EndMove (int newGridX, int newGridY)
    {
        var color = gameObject.renderer.material.color;
        gameObject.renderer.material.color = new Color(color.r, color.g, color.b, 1f);
        // Setting the column also re-derives the sound pan.
        cloudGridXPosition = newGridX;
        cloudGridYPosition = newGridY;
        m_plantMoving = false;

		if(levelUpFlag)
		{
			LevelUp();
			levelUpFlag = false;
		}
    }

    /// <summary>
    /// Copies p's sprite cell and shows it at half opacity.
    /// </summary>
    public void SetPlantState (Plant p)
    {
        var color = gameObject.renderer.material.color;
        gameObject.renderer.material.color = new Color(color.r, color.g, color.b, .5f);
        renderer.material.mainTextureOffset = new Vector2(p.PlantSpritesheetXPosition, p.PlantSpritesheetYPosition);
    }

	public void Remove() 
	{
		if(m_gardenController.tutorialMode && m_gardenController.GreedTutorialPlant == this)
		{
			m_gardenController.GreedTutorialPlantRemoved = true;
		}
		Destroy(gameObject);
	}

	public void Water() {
		StartCoroutine(WateringProcess());
	}

	/// <summary>
	/// Waits the grow time of the level current at the start, and watering stays true during the
	/// wait. If the plant is moving when the wait ends, the level-up is stored in levelUpFlag.
	/// </summary>
	IEnumerator WateringProcess ()
    {
		watering = true;
        yield return new WaitForSeconds(PlantDefinition.levelGrowTimes[m_currentLevel]);
        if(!plantMoving)
		{
        	LevelUp();
		}
		else
		{
			levelUpFlag = true;
		}
		watering = false;
    }

	private void LevelDown()
    {
		if(dead) {
			return;
		}

        m_currentLevel--;
		if(!tutorialPlant)
		{
			levelDownSound.pan = soundPan;
		}
        levelDownSound.Play();
		// With maturityLevel 3 and totalStages 5, level 2 is mature and level 4 is maxed.
		mature = m_currentLevel + 1 >= PlantDefinition.maturityLevel;
		maxed = m_currentLevel + 1 == PlantDefinition.totalStages;
		if(rainAndGlow != null)
		{
			Destroy(rainAndGlow);
		}
		
		if (mature)
		{
			if(!PlantDefinition.isWeed)
			{
				if(tutorialPlant)
				{
					foreach(Transform child in this.transform)
					{
						if(child.gameObject.name.Contains("Patience") || child.gameObject.name.Contains("Generosity"))
						{
							child.gameObject.SetActiveRecursively(false);
						}
					}
					transform.FindChild(string.Format("{0}{1}", PlantDefinition.plantName, m_currentLevel - PlantDefinition.maturityLevel + 2)).gameObject.SetActiveRecursively(true);
				}
				else
				{
					// The prefab suffix is the number of stages past maturity plus one. With
					// maturityLevel 3, level 2 loads suffix 1.
					Object glowAndRain = Resources.Load(string.Format("Plants/GlowAndRainPrefabs/{0}{1}", PlantDefinition.plantName, m_currentLevel - PlantDefinition.maturityLevel + 2));
					rainAndGlow = Instantiate (glowAndRain,
				    	transform.position,
				    	transform.rotation) as GameObject;
					rainAndGlow.name = glowAndRain.name;
					rainAndGlow.transform.parent = transform;
					rainAndGlow.transform.localScale = Vector3.one;
				}
			}
			// Tells the soil grid that the layout has changed.
			soilGrid.OnConfigurationChanged ();
		}
		renderer.material.SetTextureOffset("_MainTex",
			new Vector2(PlantSpritesheetXPosition, PlantSpritesheetYPosition));
    }

	private void RecordInJournal()
	{
		// The key is plantName, a hyphen and the 1-based stage. Each call adds one to that stage's
		// stored count, starting at 1.
		var plantKeyName = string.Format("{0}-{1}", PlantDefinition.plantName, (m_currentLevel + 1));
		if (PlayerPrefs.HasKey(plantKeyName))
		{
			var plantCount = PlayerPrefs.GetInt(plantKeyName);
			PlayerPrefs.SetInt(plantKeyName, (plantCount + 1));
		}
		else
		{
			PlayerPrefs.SetInt(plantKeyName, 1);
		}
	}

    /// <summary>
    /// Raises the level by one, then refreshes the sound, the journal count, the mature and maxed
    /// flags, the glow and the sprite cell. For a weed it also advances its influence effects.
    /// </summary>
    protected virtual void LevelUp ()
    {
		if(dead) {
			return;
		}

        m_currentLevel++;
		iTweenEvent.GetEvent(gameObject, "LevelUp").Play();
		// Weeds play the level-down sound even when they grow.
		if (PlantDefinition.isWeed)
		{
			if(!tutorialPlant)
			{
				levelDownSound.pan = soundPan;
			}
			levelDownSound.Play();
		}
		else
		{
			// Stage 0 is the first mature stage and plays fullGrowth1; stages 1 and 2 play
			// fullGrowth2 and fullGrowth3. Any other value, such as a stage before maturity, plays
			// the plain level-up sound.
			switch (m_currentLevel + 1 - PlantDefinition.maturityLevel)
			{
			    case 2:
					if(!tutorialPlant)
					{
	                	fullGrowth3.pan = soundPan;
						plantRain.pan = soundPan;
					}
					fullGrowth3.Play();
					plantRain.Play();
	                break;
			    case 1:
					if(!tutorialPlant)
					{
	                	fullGrowth2.pan = soundPan;
						plantRain.pan = soundPan;
					}
					fullGrowth2.Play();
					plantRain.Play();
	                break;
			    case 0:
					if(!tutorialPlant)
					{
	                	fullGrowth1.pan = soundPan;
						plantRain.pan = soundPan;
					}
					fullGrowth1.Play();
					plantRain.Play();
	                break;
			    default:
					if(!tutorialPlant)
					{
	                	levelUpSound.pan = soundPan;
					}
					levelUpSound.Play();
	                break;
			}
		}

		if (!m_ghostPlant)
		{
			RecordInJournal();
		}
		mature = m_currentLevel + 1 >= PlantDefinition.maturityLevel;
		maxed = m_currentLevel + 1 == PlantDefinition.totalStages;
		if (mature)
		{
						
			if(!PlantDefinition.isWeed)
			{
				if(tutorialPlant)
				{
					foreach(Transform child in this.transform)
					{
						if(child.gameObject.name.Contains("Patience") || child.gameObject.name.Contains("Generosity"))
						{
							child.gameObject.SetActiveRecursively(false);
						}
					}
					transform.FindChild(string.Format("{0}{1}", PlantDefinition.plantName, m_currentLevel - PlantDefinition.maturityLevel + 2)).gameObject.SetActiveRecursively(true);
				}
				else
				{
					Object glowAndRain = Resources.Load(string.Format("Plants/GlowAndRainPrefabs/{0}{1}", PlantDefinition.plantName, m_currentLevel - PlantDefinition.maturityLevel + 2));
					// The previous glow is destroyed first, so at most one glow child exists.
					if(rainAndGlow != null)
					{
						Destroy(rainAndGlow);
					}
					rainAndGlow = Instantiate (glowAndRain,
					    transform.position,
					    transform.rotation) as GameObject;
					rainAndGlow.name = glowAndRain.name;
					rainAndGlow.transform.parent = transform;
					rainAndGlow.transform.localScale = Vector3.one;
				}
			}
			soilGrid.OnConfigurationChanged ();
		}
		renderer.material.SetTextureOffset("_MainTex",
			new Vector2(PlantSpritesheetXPosition, PlantSpritesheetYPosition));

		// Below its maximum, a weed restarts its timer here, so it climbs one level per grow time
		// until it is maxed.
		if(PlantDefinition.isWeed && !maxed) {
            // The gray shadow is added only once per weed.
            if(name != "GhostPlant" && !weedInitialized) {
                string leafPrefabName = string.Format("BadInfluenceShadowsGray{0}", tutorialPlant ? "Tutorial" : string.Empty);
                GameObject createdInfluence = Instantiate(Resources.Load(leafPrefabName)) as GameObject;
                createdInfluence.gameObject.name = leafPrefabName;
                createdInfluence.transform.parent = transform;
				if(tutorialPlant) {
					createdInfluence.transform.localPosition = createdInfluence.transform.position;
				} 
				else {
	                var val = ((float)cloudGridYPosition).MapToRange(0, soilGrid.cols - 1, tutorialPlant ? 5 : 3, tutorialPlant ? -5 : -3);
    	            createdInfluence.transform.localPosition = new Vector3(val, createdInfluence.transform.position.y, createdInfluence.transform.position.z);
				}

                createdInfluence.transform.localEulerAngles = createdInfluence.transform.eulerAngles;
                createdInfluence.transform.localScale = createdInfluence.transform.lossyScale;

                weedInitialized = true;
            }
			StartCoroutine(WateringProcess());
		}
		else if (PlantDefinition.isWeed)
		{
			// At the top stage, the gray shadow (found by the name set when it was created) is
			// removed at once and replaced by the spikes and shadow effects.
			DestroyImmediate(transform.FindChild(string.Format("BadInfluenceShadowsGray{0}", tutorialPlant ? "Tutorial" : string.Empty)).gameObject);
			var spikes = Instantiate(Resources.Load(string.Format("BadInfluenceSpikes{0}", tutorialPlant ? "Tutorial" : string.Empty))) as GameObject;
			var leaf = Instantiate(Resources.Load(string.Format("BadInfluenceShadows{0}", tutorialPlant ? "Tutorial" : string.Empty))) as GameObject;
			new GameObject[] { spikes, leaf }.Each((influence) => {
				influence.transform.parent = transform;
				if(tutorialPlant) {
					influence.transform.localPosition = influence.transform.position;
				} 
				else {
		            // Column 0 places the effects at x 2 and the last column at x -2.
		            var val = ((float)cloudGridYPosition).MapToRange(0, soilGrid.cols - 1, 2, -2);
		            influence.transform.localPosition = new Vector3(val, influence.transform.position.y, influence.transform.position.z);
				}
	            influence.transform.localEulerAngles = influence.transform.eulerAngles;
	            influence.transform.localScale = influence.transform.lossyScale;
			});
        }
    }
}
