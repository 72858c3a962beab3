/*
 * Drives the player character: it walks to a clicked point, and on arrival it carries out the
 * selected HUD action (water, remove or move) on the selected plant, charging energy scaled by the
 * plant's level. Each physics step, FixedUpdate first refreshes the plants' see-through flags and
 * the cursor image, then advances the walk, and actions resolve only when the character arrives.
 * Moving a plant takes two phases. Arriving with the move action calls BeginMove and sets
 * selectingPlantDestination. A later MovePlantStartComplete charges energy, walks to the target
 * tile and starts a coroutine that places the plant once the walk ends. The grid property must be
 * set before the first FixedUpdate, because CheckPlantObstructions reads it on every step.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TorviVia.NaturalLanguage;

public class CharController : MonoBehaviour
{
	/// <summary>
	/// The button's m_actionType string chooses both the cursor texture and what happens when the
	/// character arrives.
	/// </summary>
	HUDButton m_currentAction;
	public CustomCursor m_cursor;
	public GameObject m_energyLightning;
	public ButterflyAnimationController m_butterfly;
	public ScoreKeeper m_scoreKeeper;
	public GameObject m_cloudObject;
	public EnergyMeter m_energy;

	private float movePerFrame;
	private Vector3 destination;
	private MomAnimationController m_momAnims;
	private bool movingToDestination = false;
	private bool selectingPlantDestination = false;
	private bool m_momMovingPlant = false;
	private Plant m_selectedPlant;
	private SoilGrid m_grid;
	/// <summary>
	/// These are base costs; the charge is base × (CurrentLevel + 1), so watering a level-2 plant
	/// costs 4 × 3 = 12.
	/// </summary>
	private int waterEnergyCost=4, moveEnergyCost=2, removeEnergyCost=1;

	private float speed = 10f;
	public bool movementEnabled = true;

	public HUDButton currentAction{
		get{return m_currentAction;}
		// The previous button is deselected before it is replaced, and the normal pointer is
		// loaded only when a non-null action is cleared.
		set{if(m_currentAction)m_currentAction.OnDeselect();
			if(value==null&&m_currentAction!=null)m_cursor.cursorImage=Resources.Load("Cursor/NormalPointer") as Texture2D;
			m_currentAction=value;}
	}

	public EnergyMeter Energy {get{return m_energy;}}

	/// <summary>
	/// Set on arrival with the move action, and cleared by CancelMove and MovePlantEndComplete;
	/// while it is true, further arrivals do not call BeginMove again.
	/// </summary>
	public bool selectPlantDestination{
		get{return selectingPlantDestination;}
		set{selectingPlantDestination = value;}
	}

	/// <summary>
	/// True from MovePlantStartComplete until the plant is placed or the move is cancelled.
	/// </summary>
	public bool MomMovingPlant{
		get{return m_momMovingPlant;}
	}

	public Plant selectedPlant{
		get{return m_selectedPlant;}
		set{m_selectedPlant = value;}
	}

	public SoilGrid grid{
		get{return m_grid;}
		set{m_grid = value;}
	}

	// Use this for initialization
	void Start ()
	{
		// FixedUpdate and WalkTo use this on every call, so Start must have run first.
		m_momAnims = gameObject.GetComponent(typeof(MomAnimationController)) as MomAnimationController;
	}

	/// <summary>
	/// Parents the character under the cloud and detaches the BirdMomTransport child so that it
	/// flies away alone; Find returns null if no child has that name.
	/// </summary>
	public void FlyToMainLevelComplete()
	{
		transform.parent = m_cloudObject.transform;
		m_momAnims.momState = MomAnimationController.AnimationState.Idle;
		var birdTrans = transform.Find("BirdMomTransport");
		birdTrans.parent = null;
		movementEnabled = true;
		iTweenEvent.GetEvent(birdTrans.gameObject, "FlyAway").Play();
	}

	public void WalkTo(Vector3 dest)
	{
		// Walk requests are ignored while the watering animation is playing.
		if(m_momAnims.momState!=MomAnimationController.AnimationState.Watering)
		{
			movingToDestination = true;
			float xDelt = dest.x-transform.position.x;
			float zDelt = dest.z-transform.position.z;
			// Horizontal facing wins only when |dx| × 0.66 exceeds |dz|: dx 3, dz 1.5 gives 1.98 >
			// 1.5, so Right; dx 3, dz 2.5 fails the test, and since dz > 0 the result is Back.
			if(xDelt > 0 && Mathf.Abs(xDelt*0.66f) > Mathf.Abs(zDelt))
				m_momAnims.momState = MomAnimationController.AnimationState.Right;
			else if(xDelt <= 0 && Mathf.Abs(xDelt*0.66f) > Mathf.Abs(zDelt))
				m_momAnims.momState = MomAnimationController.AnimationState.Left;
			else if(zDelt <= 0)
				m_momAnims.momState = MomAnimationController.AnimationState.Forward;
			else m_momAnims.momState = MomAnimationController.AnimationState.Back;
			destination = dest;
			// This is the distance moved per FixedUpdate, for example 0.2 units at a 0.02 s step.
			movePerFrame = Time.fixedDeltaTime * speed;
		}
	}

	/// <summary>
	/// Recomputes which plants hide the character or the hovered tile, then picks the cursor
	/// texture for the current action and energy.
	/// </summary>
	private void CheckPlantObstructions()
	{
		// Clear the flag of every plant but the one being moved, which keeps the half transparency
		// BeginMove gave it; below only this step's hits are set true.
		grid.soilTiles.Each((row) => {
			row.Each((tile) => {
				if (tile.planted != null && !tile.planted.plantMoving) {
					tile.planted.Obstructing = false;
				}
			});
		});

		var camPos = Camera.main.transform.position;
		// The ray runs from the camera through the character.
		var ray = new Ray(camPos, (this.transform.position - Camera.main.transform.position).normalized);

		// Only Plant-layer hits with a z below the character's are kept.
		var obstructions = Physics.RaycastAll(ray, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Plant")).Where((rch) => {
			return rch.transform.position.z < this.transform.position.z;
		}).Select((rch) => rch.collider.gameObject);
		
		// Only when two or more plants are hit does anything change: the plant nearest the
		// character in z stays opaque and every other hit is flagged, so a single hit is never
		// made see-through.
		if (obstructions.Count() > 1)
		{
			int closestPlantGuid = 0;
			float closestZ = float.PositiveInfinity;
			
			obstructions.Each((plant) => {
				// Every kept hit has a positive dZ, so the smallest dZ marks the nearest plant.
				var dZ = this.transform.position.z - plant.transform.position.z;
				
				if (dZ < closestZ)
				{
					closestPlantGuid = plant.GetInstanceID();
					closestZ = dZ;
				}
			});
			
			obstructions.Each((plant) => {
				if (plant.GetInstanceID() != closestPlantGuid)
				{
					plant.GetComponent<Plant>().Obstructing = true;
				}
			});
		}

		// This repeats the same rule for the cursor ray, filtered against the hovered tile's z,
		// though nearness is still measured from the character.
		var cursorObstructions = Physics.RaycastAll(m_grid.CursorToScreenRay, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Plant")).Where((rch) => {
			return rch.transform.position.z < m_grid.m_mouseOverTile.transform.position.z;
		}).Select((rch) => rch.collider.gameObject);
		
		if (cursorObstructions.Count() > 1)
		{
			int closestPlantGuid = 0;
			float closestZ = float.PositiveInfinity;
			
			cursorObstructions.Each((plant) => {
				var dZ = this.transform.position.z - plant.transform.position.z;
				
				if (dZ < closestZ)
				{
					closestPlantGuid = plant.GetInstanceID();
					closestZ = dZ;
				}
			});
			
			cursorObstructions.Each((plant) => {
				if (plant.GetInstanceID() != closestPlantGuid)
				{
					plant.GetComponent<Plant>().Obstructing = true;
				}
			});
		}

		string newCursor = "Cursor/";
		int energyCost = 0;
		if(m_currentAction)
			switch(m_currentAction.m_actionType)
		{
			case "remove":
				energyCost = removeEnergyCost;
				newCursor+="removePointer";
				break;
			case "move":
				energyCost = moveEnergyCost;
				newCursor+="movePointer";
				break;
			case "water":
				energyCost = waterEnergyCost;
				newCursor+="waterPointer";
				break;
			default: newCursor+="normalPointer"; break;
		}
		else newCursor+="normalPointer";
		// A suffix is added only when a visible hovered tile holds a plant; for example, the move
		// action on a level-1 plant costs 2 × 2 = 4, and without that much energy the path is
		// Cursor/movePointerNoEnergy.
		if(m_grid.mousedOverTile!=null&&m_grid.mousedOverTile.planted!=null&&m_grid.m_mouseOverTile.renderer.enabled)
		{
			var theCost = energyCost*(m_grid.mousedOverTile.planted.CurrentLevel+1);
			// These are the same conditions that block watering on arrival in FixedUpdate.
			if(m_currentAction&&m_currentAction.m_actionType=="water"&&(m_grid.mousedOverTile.planted.mature||m_grid.mousedOverTile.planted.watering||m_grid.mousedOverTile.planted.PlantDefinition.isWeed))
				newCursor+="Disabled";
			else if(!m_energy.HasEnergy(theCost))
				newCursor+="NoEnergy";
		}

		m_cursor.cursorImage = Resources.Load(newCursor) as Texture2D;
	}

	void FixedUpdate()
	{
		CheckPlantObstructions();

		// Arrival is tested on x and z only, although MoveTowards also moves y.
		if( !Mathf.Approximately( transform.position.x, destination.x ) || !Mathf.Approximately( transform.position.z, destination.z ))
		{
			transform.position=Vector3.MoveTowards(transform.position, new Vector3(destination.x, destination.y, destination.z), movePerFrame);
		}
		else
		{
			if(movingToDestination)
			{
				// Clearing the flag makes the action resolve once per walk and releases the wait
				// loop in MovePlantEndComplete.
				movingToDestination = false;
				if(m_currentAction&&m_currentAction.m_actionType=="water"&&selectedPlant&&!selectedPlant.mature&&!selectedPlant.watering&&!selectedPlant.PlantDefinition.isWeed)
				{
					var theCost = waterEnergyCost*(selectedPlant.CurrentLevel+1);
					// CheckButterflyStatus runs after the deduction, so the butterfly sees the
					// reduced energy.
					if(m_energy.TryDecreaseEnergy(theCost))
					{
						CheckButterflyStatus();
						selectedPlant.Water();
						m_momAnims.momState = MomAnimationController.AnimationState.Watering;
					}
					else
					{
						// When energy runs short, the lightning icon bounces and flashes;
						// OnFlashRedComplete restores it.
						iTweenEvent.GetEvent(m_energyLightning, "ScaleBounce").Play();
						iTweenEvent.GetEvent(m_energyLightning, "FlashRed").Play();
						m_momAnims.momState = MomAnimationController.AnimationState.Idle;
					}
				}
				else if( m_currentAction && m_currentAction.m_actionType == "remove" && selectedPlant)
				{
					var theCost = removeEnergyCost*(selectedPlant.CurrentLevel+1);
					if(m_energy.TryDecreaseEnergy(theCost))
					{
						CheckButterflyStatus();
						selectedPlant.Remove();
						// The tile is freed using the plant's stored grid coordinates before the
						// grid is told the layout changed.
						int GX = selectedPlant.cloudGridXPosition;
						int GY = selectedPlant.cloudGridYPosition;
						grid.soilTiles[GX][GY].planted = null;
						m_momAnims.momState = MomAnimationController.AnimationState.Removing;
						grid.OnConfigurationChanged();
					}
					else
					{
						iTweenEvent.GetEvent(m_energyLightning, "ScaleBounce").Play();
						iTweenEvent.GetEvent(m_energyLightning, "FlashRed").Play();
						m_momAnims.momState = MomAnimationController.AnimationState.Idle;
					}
				}
				else if( m_currentAction && m_currentAction.m_actionType == "move" && selectedPlant)
				{
					var theCost = moveEnergyCost*(selectedPlant.CurrentLevel+1);
					// Here the move only checks energy; the charge is taken in
					// MovePlantStartComplete.
					if(m_energy.HasEnergy(theCost))
					{
						if(!selectingPlantDestination)
						{
							selectedPlant.BeginMove();
							selectingPlantDestination = true;
							m_momAnims.momState = MomAnimationController.AnimationState.StartMoving;
						}
					}
					else
					{
						if(!selectingPlantDestination)
						{
							iTweenEvent.GetEvent(m_energyLightning, "ScaleBounce").Play();
							iTweenEvent.GetEvent(m_energyLightning, "FlashRed").Play();
						}
						m_momAnims.momState = MomAnimationController.AnimationState.Idle;
					}
				}
				else
				{
					m_momAnims.momState = MomAnimationController.AnimationState.Idle;
				}
			}
			// Zeroing the step keeps the character still until the next WalkTo.
			movePerFrame = 0;
		}
	}
	
	/// <summary>
	/// Callback after FlashRed that restores the lightning icon's color and scale.
	/// </summary>
	public void OnFlashRedComplete()
	{
		m_energyLightning.renderer.material.color=Color.white;
		m_energyLightning.transform.localScale=Vector3.one;
	}

	/// <summary>
	/// Requires selectedPlant to be non-null.
	/// </summary>
	public void CancelMove()
	{
		selectingPlantDestination = false;
		selectedPlant.CancelMove();
		selectedPlant = null;
		m_momMovingPlant = false;
	}

	public void MovePlantStartComplete(Vector3 worldLoc, int newGridX, int newGridY)
	{
		var theCost = moveEnergyCost*(selectedPlant.CurrentLevel+1);
		// A failed deduction is logged and the move still goes ahead.
		if(!m_energy.TryDecreaseEnergy(theCost))Debug.LogError("CharController::Move Complete ENERGY COST EXCEEDED");
		CheckButterflyStatus();
		Vector3 soilPoint = grid.soilTiles[ newGridX ][ newGridY ].spawnPoint;
		// The fallback height is 1.4 × the character's world y scale above the soil; the
		// hovered-tile target uses 1.8 × and +2 in z.
		float plantHeightOffset =  soilPoint.y + gameObject.transform.lossyScale.y * 1.4f;
		m_momMovingPlant = true;
		this.WalkTo(grid.mousedOverTile!=null?new Vector3(grid.mousedOverTile.spawnPoint.x, grid.mousedOverTile.spawnPoint.y + transform.lossyScale.y * 1.8f, grid.mousedOverTile.spawnPoint.z+2):new Vector3( soilPoint.x, plantHeightOffset, soilPoint.z ));
		// Starting the coroutine after WalkTo means movingToDestination is already true when it
		// first checks.
		StartCoroutine( MovePlantEndComplete ( worldLoc, newGridX, newGridY ));
	}

	void CheckButterflyStatus()
	{
		// The butterfly is launched at most once per flight, at 20% energy or below, unless a
		// season change is near.
		if(m_butterfly.Flying||!movementEnabled)return;
		if(m_energy.EnergyPercent <= 0.2f && m_scoreKeeper.NearSeasonChange == false)
		{
			m_butterfly.Fly();
		}
	}

	public IEnumerator MovePlantEndComplete( Vector3 worldLoc, int newGridX, int newGridY )
	{
		// Polls once per frame until arrival handling in FixedUpdate clears the flag.
		while(movingToDestination)
		{
			yield return new WaitForEndOfFrame();
		}
		selectingPlantDestination = false;
		m_momAnims.momState = MomAnimationController.AnimationState.EndMoving;
		// Null here means CancelMove ran during the walk, so only the flags are reset and the grid
		// is notified.
		if( selectedPlant != null )
		{
			selectedPlant.transform.position = worldLoc;
			selectedPlant.EndMove( newGridX, newGridY );
			selectedPlant = null;
		}
		m_momMovingPlant = false;
		grid.OnConfigurationChanged();
	}
}
