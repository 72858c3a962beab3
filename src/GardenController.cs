/*
 * Runs the cloud garden's game loop. Start fills four seasonal lists of PlantDefinition by name.
 * BeginGame seeds spring plants and starts the self-restarting AddSpringPlants coroutine, and
 * AddSeasonalPlanter adds further seasonal coroutines. EndGame stops all four coroutines, clears
 * every soil tile and shows the results page. Every placement path instantiates a prefab above a
 * tile's spawnPoint, links the Plant to the shared ScoreKeeper and this controller, and records it
 * in SoilGrid.soilTiles so GetRandomEmptyTile and the tutorial scans treat the tile as occupied.
 * GhostPlant reuses one preview object for the plant being moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorviVia.NaturalLanguage;

public class GardenController : MonoBehaviour {

    public PlantDictionary plantDictionary;
    public GameObject plantPrefab;
    public GameObject tutorialPlantPrefab;
    /// <summary>
    /// Taken from this same GameObject in Awake; soilTiles is indexed [row][column], and gridX is
    /// passed as the first index and gridY as the second.
    /// </summary>
    private SoilGrid m_grid;
    /// <summary>
    /// Read from the parent transform in Awake; its bouncyCloudOffset lifts non-tutorial plants and
    /// non-tutorial ghost previews.
    /// </summary>
    private BouncyCloud cloudBounce;
    /// <summary>
    /// Chooses the tutorial position formula in GhostPlant; BeginTutorial sets it.
    /// </summary>
    public bool tutorialMode = false;
    bool gameEnded = false;
    public CharController m_mom;
    public KidManager kidManager;
    private ScoreKeeper scorekeeper;
    public CustomCursor m_customCursor;
    public GameObject m_ghostPlant;

    /// <summary>
    /// Filled once in Start; AddSpringPlants and BeginGame draw random entries from springPlants,
    /// and each other list feeds its own seasonal coroutine.
    /// </summary>
    private List<PlantDefinition> springPlants = new List<PlantDefinition>();
    private List<PlantDefinition> summerPlants = new List<PlantDefinition>();
    private List<PlantDefinition> fallPlants = new List<PlantDefinition>();
    private List<PlantDefinition> winterPlants = new List<PlantDefinition>();

    /// <summary>
    /// Assigned by BeginTutorial, TutorialStepTwo and TutorialStepThree respectively, and exposed
    /// read-only below.
    /// </summary>
    private Plant generosityTutorialPlant;
    private Plant patienceTutorialPlant;
    private Plant greedTutorialPlant;
    private bool greedTutorialPlantRemoved = false;

    public CustomCursor customCursor {
        get {
            return m_customCursor;
        }
        set {
            m_customCursor = value;
        }
    }
    public GameObject ghostPlant {
        get {return m_ghostPlant;}
        set {m_ghostPlant = value;}
    }

    public Plant GenerosityTutorialPlant {get {return generosityTutorialPlant;}}
    public Plant PatienceTutorialPlant {get {return patienceTutorialPlant;}}
    public Plant GreedTutorialPlant {get {return greedTutorialPlant;}}
    public bool GreedTutorialPlantRemoved {get {return greedTutorialPlantRemoved;} set {greedTutorialPlantRemoved = value;}}

    public ResultsPage m_results;
    public GameObject m_gardenObject;

    void Awake()
    {
        // SoilGrid and ScoreKeeper are both expected on this GameObject; GetComponent gives null
        // when one is absent, and later placements would then throw.
        m_grid = gameObject.GetComponent(typeof(SoilGrid)) as SoilGrid;
        cloudBounce = this.transform.parent.GetComponent<BouncyCloud>();       

        scorekeeper = gameObject.GetComponent(typeof(ScoreKeeper)) as ScoreKeeper;

    }

    void Start()
    {
        // Spring and summer get four definitions each, fall and winter three each; RandomElement
        // later picks among exactly these entries.
        springPlants.Add(plantDictionary.GetPlantDefinitionByName("Generosity"));
        springPlants.Add(plantDictionary.GetPlantDefinitionByName("Patience"));
        springPlants.Add(plantDictionary.GetPlantDefinitionByName("Creativity"));
        springPlants.Add(plantDictionary.GetPlantDefinitionByName("Spirituality"));

        summerPlants.Add(plantDictionary.GetPlantDefinitionByName("Love"));
        summerPlants.Add(plantDictionary.GetPlantDefinitionByName("Intelligence"));
        summerPlants.Add(plantDictionary.GetPlantDefinitionByName("Ambition"));
        summerPlants.Add(plantDictionary.GetPlantDefinitionByName("Hate"));

        fallPlants.Add(plantDictionary.GetPlantDefinitionByName("Wisdom"));
        fallPlants.Add(plantDictionary.GetPlantDefinitionByName("Greed"));
        fallPlants.Add(plantDictionary.GetPlantDefinitionByName("Altruism"));

        winterPlants.Add(plantDictionary.GetPlantDefinitionByName("Laziness"));
        winterPlants.Add(plantDictionary.GetPlantDefinitionByName("Courage"));
        winterPlants.Add(plantDictionary.GetPlantDefinitionByName("Cowardice"));
    }

    public void EndGame()
    {
        // The string form of StopCoroutine only stops coroutines started with the string form,
        // which is how every planter here is started; without this, each planter would keep
        // restarting itself.
        gameEnded = true; 
        StopCoroutine("AddSpringPlants");
        StopCoroutine("AddSummerPlants");
        StopCoroutine("AddFallPlants");
        StopCoroutine("AddWinterPlants");

        // A plant that is still moving is ended at the grid position stored on it, so it goes back
        // to its own tile before the tiles are cleared, and the ghost preview is hidden.
        if (m_mom.selectedPlant != null && m_mom.selectedPlant.plantMoving) {
            m_mom.selectPlantDestination = false;
            m_mom.selectedPlant.EndMove(m_mom.selectedPlant.cloudGridXPosition, m_mom.selectedPlant.cloudGridYPosition);
            m_mom.selectedPlant = null;
            m_ghostPlant.active = false;
        }
        m_mom.currentAction = null;
        
        
        // Every tile is emptied, calling Remove on any plant it holds, so the grid is fully free
        // for the next BeginGame.
        m_grid.soilTiles.Each(row =>
                             {
                                    row.Each(tile =>
                                             {
                                                if (tile.planted != null) {
                                                    tile.planted.Remove();
                                                }
                                                tile.planted = null;
                                             });
                             });
        // Energy is refilled and movement is disabled so the character stays idle while the
        // results page is displayed.
        m_mom.Energy.RefillAllEnergy();
        m_mom.movementEnabled = false;
        m_mom.m_butterfly.Reset();

        m_results.Display();
    }

    /// <summary>
    /// Spring has no case here because BeginGame starts its planter; any other value starts
    /// nothing.
    /// </summary>
    public void AddSeasonalPlanter(Season newSeason)
    {
        switch (newSeason) {
            case Season.summer:
                StartCoroutine("AddSummerPlants");
                break;
            case Season.autumn:
                StartCoroutine("AddFallPlants");
                break;
            case Season.winter:
                StartCoroutine("AddWinterPlants");
                break;
        }
    }

    /// <summary>
    /// Plants one random spring definition on a random empty tile, waits, then starts a new copy of
    /// itself by name, so the chain runs until EndGame stops it. A -1 coordinate means no empty
    /// tile was found, and that round plants nothing. Integer Random.Range excludes its upper
    /// bound, so the wait is 45 to 89 whole seconds.
    /// </summary>
    public IEnumerator AddSpringPlants()
    {
        Coord2D coord = m_grid.GetRandomEmptyTile();

        if (coord.x != -1 && coord.y != -1) {
            AddPlant(springPlants.RandomElement(), coord.x, coord.y);
        }
        yield return new WaitForSeconds(Random.Range(45, 90));
        StartCoroutine("AddSpringPlants");
    }

    /// <summary>
    /// Same loop as AddSpringPlants, with 30 to 59 seconds between summer plantings.
    /// </summary>
    public IEnumerator AddSummerPlants()
    {
        Coord2D coord = m_grid.GetRandomEmptyTile();
        if (coord.x != -1 && coord.y != -1) {
            AddPlant(summerPlants.RandomElement(), coord.x, coord.y);
        }
        yield return new WaitForSeconds(Random.Range(30, 60));
        StartCoroutine("AddSummerPlants");
    }
    /// <summary>
    /// Same loop as AddSpringPlants, with 45 to 59 seconds between fall plantings.
    /// </summary>
    public IEnumerator AddFallPlants()
    {
        Coord2D coord = m_grid.GetRandomEmptyTile();
        if (coord.x != -1 && coord.y != -1) {
            AddPlant(fallPlants.RandomElement(), coord.x, coord.y);
        }
        yield return new WaitForSeconds(Random.Range(45, 60));
        StartCoroutine("AddFallPlants");
    }

    /// <summary>
    /// Same loop as AddSpringPlants, with 30 to 44 seconds between winter plantings.
    /// </summary>
    public IEnumerator AddWinterPlants()
    {
        Coord2D coord = m_grid.GetRandomEmptyTile();
        if (coord.x != -1 && coord.y != -1) {
            AddPlant(winterPlants.RandomElement(), coord.x, coord.y);
        }
        yield return new WaitForSeconds(Random.Range(30, 45));
        StartCoroutine("AddWinterPlants");
    }

    /// <summary>
    /// Places a tutorial-prefab plant using the first definition in PlantDictionary.plants with the
    /// given antiType; First throws InvalidOperationException when none matches. The plant sits
    /// half the prefab's height above the spawnPoint and 0.4 lower in z, with no cloud bounce
    /// offset. Unlike AddPlant, it does not call OnConfigurationChanged.
    /// </summary>
    public Plant AddTutorialWeed(ScoreKeeper.ScoreType antiType, int gridX, int gridY) {

        Vector3 plantPosition =  new Vector3(m_grid.soilTiles[gridX][gridY].spawnPoint.x, m_grid.soilTiles[gridX][gridY].spawnPoint.y + (tutorialPlantPrefab.renderer.bounds.size.y * 0.5f),
            m_grid.soilTiles[gridX][gridY].spawnPoint.z - 0.4f);
        GameObject newPlantObject = Instantiate(tutorialPlantPrefab, plantPosition, tutorialPlantPrefab.transform.rotation) as GameObject;
        Plant newPlant = newPlantObject.GetComponent(typeof(Plant)) as Plant;
        newPlant.scorekeeper = scorekeeper;
        newPlant.gardenController = this;
        newPlant.TutorialPlant = true;
        newPlant.PlantDefinition = plantDictionary.plants.First(p => p.antiType == antiType);
        newPlantObject.name = newPlant.PlantDefinition.plantName;
        newPlant.cloudGridXPosition = gridX;
        newPlant.cloudGridYPosition = gridY;
        newPlant.transform.parent = this.transform;
        m_grid.soilTiles[gridX][gridY].planted = newPlant;
        // Children whose names contain Patience or Generosity are deactivated on every tutorial
        // plant, whatever the plant's own type.
        foreach (Transform child in newPlant.transform) {
            if (child.gameObject.name.Contains("Patience") || child.gameObject.name.Contains("Generosity")) {
                child.gameObject.SetActiveRecursively(false);
            }
        }
        return newPlant;
    }

    /// <summary>
    /// Same placement as AddTutorialWeed, but the definition is chosen by attributeType instead of
    /// antiType.
    /// </summary>
    public Plant AddTutorialPlant(ScoreKeeper.ScoreType type, int gridX, int gridY)
    {


        Vector3 plantPosition =  new Vector3(m_grid.soilTiles[gridX][gridY].spawnPoint.x, m_grid.soilTiles[gridX][gridY].spawnPoint.y + (tutorialPlantPrefab.renderer.bounds.size.y * 0.5f),
                m_grid.soilTiles[gridX][gridY].spawnPoint.z - 0.4f);
        GameObject newPlantObject = Instantiate(tutorialPlantPrefab, plantPosition, tutorialPlantPrefab.transform.rotation) as GameObject;
        Plant newPlant = newPlantObject.GetComponent(typeof(Plant)) as Plant;
        newPlant.scorekeeper = scorekeeper;
        newPlant.gardenController = this;
        newPlant.TutorialPlant = true;
        newPlant.PlantDefinition = plantDictionary.plants.First(p => p.attributeType == type);
        newPlantObject.name = newPlant.PlantDefinition.plantName;
        newPlant.cloudGridXPosition = gridX;
        newPlant.cloudGridYPosition = gridY;
        newPlant.transform.parent = this.transform;
        m_grid.soilTiles[gridX][gridY].planted = newPlant;
        foreach (Transform child in newPlant.transform) {
            if (child.gameObject.name.Contains("Patience") || child.gameObject.name.Contains("Generosity")) {
                child.gameObject.SetActiveRecursively(false);
            }
        }
        return newPlant;
    }

    /// <summary>
    /// Positions the plant half the prefab's height above the tile's spawnPoint plus the cloud's
    /// bouncyCloudOffset, registers it on the tile, then tells the grid its layout changed. A plant
    /// already on that tile is replaced in soilTiles without Remove being called on it, so callers
    /// pass tiles from GetRandomEmptyTile.
    /// </summary>
    public void AddPlant(PlantDefinition def, int gridX, int gridY)
    {
        Vector3 plantPosition = new Vector3(m_grid.soilTiles[gridX][gridY].spawnPoint.x, m_grid.soilTiles[gridX][gridY].spawnPoint.y + cloudBounce.bouncyCloudOffset + (plantPrefab.renderer.bounds.size.y * 0.5f),
                                            m_grid.soilTiles[gridX][gridY].spawnPoint.z);
        GameObject newPlantObject = Instantiate(plantPrefab, plantPosition, plantPrefab.transform.rotation) as GameObject;
        Plant newPlant = newPlantObject.GetComponent(typeof(Plant)) as Plant;
        newPlant.scorekeeper = scorekeeper;
        newPlant.gardenController = this;
        newPlant.PlantDefinition = def;
        newPlantObject.name = newPlant.PlantDefinition.plantName;
        newPlant.cloudGridXPosition = gridX;
        newPlant.cloudGridYPosition = gridY;
        newPlant.transform.parent = this.transform;
        m_grid.soilTiles[gridX][gridY].planted = newPlant;
        m_grid.OnConfigurationChanged();
    }

    /// <summary>
    /// Same as AddPlant, except the definition is the first one whose antiType equals the given
    /// score type.
    /// </summary>
    public void AddWeed(ScoreKeeper.ScoreType antiType, int gridX, int gridY)
    {
        Vector3 plantPosition = new Vector3(m_grid.soilTiles[gridX][gridY].spawnPoint.x, m_grid.soilTiles[gridX][gridY].spawnPoint.y + cloudBounce.bouncyCloudOffset + (plantPrefab.renderer.bounds.size.y * 0.5f),
                                            m_grid.soilTiles[gridX][gridY].spawnPoint.z);
        GameObject newPlantObject = Instantiate(plantPrefab, plantPosition, plantPrefab.transform.rotation) as GameObject;
        Plant newPlant = newPlantObject.GetComponent(typeof(Plant)) as Plant;
        newPlant.scorekeeper = scorekeeper;
        newPlant.gardenController = this;
        newPlant.PlantDefinition = plantDictionary.plants.First(p => p.antiType == antiType);
        newPlantObject.name = newPlant.PlantDefinition.plantName;
        newPlant.cloudGridXPosition = gridX;
        newPlant.cloudGridYPosition = gridY;
        newPlant.transform.parent = this.transform;
        m_grid.soilTiles[gridX][gridY].planted = newPlant;
        m_grid.OnConfigurationChanged();
    }

    /// <summary>
    /// The tutorial steps run in order: a generosity plant at (0,0), a patience plant at (0,2),
    /// then the weed in TutorialStepThree.
    /// </summary>
    public void BeginTutorial()
    {
        tutorialMode = true;
        generosityTutorialPlant = AddTutorialPlant(ScoreKeeper.ScoreType.generosity, 0, 0);
    }

    public void TutorialStepTwo()
    {
        m_mom.Energy.RefillAllEnergy();
        patienceTutorialPlant = AddTutorialPlant(ScoreKeeper.ScoreType.patience, 0, 2);
    }

    public void TutorialStepThree()
    {
        // create greed tutorial plant
        m_mom.Energy.RefillAllEnergy();
        // Unity's bool conversion treats a null or destroyed plant as empty. Tile (0,2) usually
        // holds the patience plant, so the weed goes to the first empty tile in row-major order;
        // if no tile is free, no weed is made and greedTutorialPlant keeps its previous value.
        if (!m_grid.soilTiles[0][2].planted) {
            // The weed's definition is the one whose antiType is generosity.
            greedTutorialPlant = AddTutorialWeed(ScoreKeeper.ScoreType.generosity, 0, 2);
        } else {
            for (int i = 0; i < m_grid.rows; ++i) {
                for (int j = 0; j < m_grid.cols; ++j) {
                    if (!m_grid.soilTiles[i][j].planted) {
                        greedTutorialPlant = AddTutorialWeed(ScoreKeeper.ScoreType.generosity, i, j);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scores are cleared before GardenPlant children reset and before spring plants are seeded;
    /// the spring planter starts last.
    /// </summary>
    public void BeginGame()
    {
        m_results.Hide();
        scorekeeper.ClearScores();
        if (m_gardenObject != null) {
            m_gardenObject.GetComponentsInChildren<GardenPlant>().Each(gp => gp.Reset());
        }
        kidManager.Awake();
        m_mom.movementEnabled = true;
        m_mom.Energy.RefillAllEnergy();
        // seed plants
        int startingPlants = Random.Range(2,3);

        // Integer Random.Range(2,3) excludes 3, so two seed plants are attempted; when the grid is
        // full, a seed is skipped.
        startingPlants.Times(() => {
                Coord2D coord = m_grid.GetRandomEmptyTile();
                if (coord.x != -1 && coord.y != -1) {
                    AddPlant(springPlants.RandomElement(), coord.x, coord.y);
                }
        });

        
        StartCoroutine("AddSpringPlants");
    }

    /// <summary>
    /// Moves the single shared ghost object to tile (i, j) and copies p's parent, rotation, scale,
    /// definition and state, so only one preview exists at a time. Coordinates outside rows or cols
    /// return early and leave the ghost where it was. The position matches AddTutorialPlant in
    /// tutorial mode and AddPlant otherwise, using p's own renderer height.
    /// </summary>
    public void GhostPlant(Plant p, int i, int j, float alpha) {
        if (i < 0 || i >= m_grid.rows || j < 0 || j >= m_grid.cols) {
            return;
        }

        Vector3 plantPosition;
        if (tutorialMode) {
            plantPosition = new Vector3(m_grid.soilTiles[i][j].spawnPoint.x, m_grid.soilTiles[i][j].spawnPoint.y + (p.renderer.bounds.size.y * 0.5f),
                m_grid.soilTiles[i][j].spawnPoint.z - 0.4f);
        } else {
            plantPosition = new Vector3(m_grid.soilTiles[i][j].spawnPoint.x, m_grid.soilTiles[i][j].spawnPoint.y + cloudBounce.bouncyCloudOffset + (p.renderer.bounds.size.y * 0.5f),
                m_grid.soilTiles[i][j].spawnPoint.z);
        }

        m_ghostPlant.transform.parent = p.transform.parent;
        m_ghostPlant.transform.position = plantPosition;
        m_ghostPlant.transform.rotation = p.transform.rotation;
        m_ghostPlant.transform.localScale = p.transform.localScale;
        Plant newPlant = m_ghostPlant.GetComponent(typeof(Plant)) as Plant;
        newPlant.cloudGridXPosition = i;
        newPlant.cloudGridYPosition = j;
        newPlant.gardenController = this;
        newPlant.PlantDefinition = p.PlantDefinition;
        // White with the given alpha, so alpha alone sets the preview's transparency.
        m_ghostPlant.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        newPlant.SetPlantState(p);
        // A dead plant's frame sits 8 columns across and 6 rows down, measured in units of
        // plantGridMaterial.mainTextureScale; with a scale of (0.1, 0.1) the offset is (0.8, 0.4).
        // Live plants use their own spritesheet position.
        m_ghostPlant.renderer.material.SetTextureOffset("_MainTex",
                p.Dead ?
                new Vector2(p.PlantDefinition.plantGridMaterial.mainTextureScale.x*8f, 1f - (p.PlantDefinition.plantGridMaterial.mainTextureScale.y*6))
                : new Vector2(p.PlantSpritesheetXPosition, p.PlantSpritesheetYPosition));

        m_ghostPlant.active = true;
        
    }

}
