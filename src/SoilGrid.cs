/*
 * Lays out a rows-by-cols grid of soil tiles over this object's renderer bounds, tracks which tile
 * the mouse is over, and turns clicks on the walkable surface into a walk order for the character
 * or a plant move or swap. Awake computes every tile centre once. Each Update casts a ray from the
 * HUD camera, then from the main camera, maps the hit's texture coordinates to grid indices,
 * places a hover marker, drives the ghost plant preview and swaps highlight textures. Clicked
 * reads the hit stored by Update. OnConfigurationChanged tells plants to recheck neighbours after
 * a move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TorviVia.NaturalLanguage;

using Math = System.Math;

public class SoilGrid : MonoBehaviour
{
	
	/// <summary>
	/// The latest main-camera ray and hit; Clicked reads rh instead of casting its own ray.
	/// </summary>
	private Ray r;
	private RaycastHit rh;
	private LayerMask layermask;
	public GameObject m_mouseOverTile;
	public GameObject m_mom;
	
	public int rows = 3;
	public int cols = 7;
	
	public float xPadding = 5;
	
	public Ray CursorToScreenRay { get { return r; } }
	
	/// <summary>
	/// Outer list is indexed by row i and inner list by column j; it is filled only in Awake.
	/// </summary>
	private List<List<SoilTile>> m_soilTiles = new List<List<SoilTile>>();
	public List<List<SoilTile>> soilTiles
	{
		get
		{
			return m_soilTiles;
		}
		set
		{
			m_soilTiles = value;
		}
	}
	
	private CharController m_momController;
	private GardenController m_gardenController;
	public AudioSource m_hudClick;
	
	/// <summary>
	/// Cell size after removing padding on both sides, e.g. bounds width 40, xPadding 5, cols 7
	/// gives (40 - 10) / 7 ≈ 4.29.
	/// </summary>
	private float colSize;
	private float rowSize;
	/// <summary>
	/// Rise in y per unit of z across the surface, used to put each tile centre on the tilted
	/// plane.
	/// </summary>
	private float m_planeSlope;
	public float zPadding;
	private float zPaddingPct;
	private float xPaddingPct;
	
	private Plant selectablePlant;
	private BouncyCloud cloudBounce;
	
	public SoilTile mousedOverTile;
	public SoilTile previousMousedOverTile;
	
	public Camera hudCamera;
	public Texture2D plantSpritesNormal;
	public Texture2D plantSpritesHighlight;
	
	/// <summary>
	/// Returns a random unplanted tile's (row, column), or (-1, -1) when every tile is planted.
	/// </summary>
	public Coord2D GetRandomEmptyTile()
	{
		List<Coord2D> coords = new List<Coord2D>();
		
		0.UpTo(rows - 1, delegate (int i)
		{
			0.UpTo(cols - 1, delegate(int j)
			{	
				if(!soilTiles[i][j].planted)
					coords.Add(new Coord2D(i, j));
			});
		});
		
		if(coords.IsEmpty())
			return new Coord2D(-1, -1);
		
		return coords.RandomElement();
	}
	
	/// <summary>
	/// Lifts the tile's spawn point by the cloud bounce offset plus half the selected plant's
	/// height, e.g. a plant 2 units tall adds 1; it needs a selected plant on the character
	/// controller.
	/// </summary>
	public Vector3 GridPositionToWorldPosition(int i, int j)
	{
		Vector3 spawn = soilTiles[i][j].spawnPoint;
		
		Vector3 momMovePoint = new Vector3(spawn.x,
											spawn.y + cloudBounce.bouncyCloudOffset + m_momController.selectedPlant.renderer.bounds.size.y * .5f,
											spawn.z);
		
		return momMovePoint;
	}
	
	private void Awake()
	{
		// E.g. min y 0, max y 2, min z -5, max z 5 gives (0 - 2) / (-5 - 10 + 5) = 0.2.
		m_planeSlope = (renderer.bounds.min.y - renderer.bounds.max.y) / (renderer.bounds.min.z - renderer.bounds.max.z);
		
		// Rays hit only these four layers; Update and Clicked then branch on which layer the hit
		// collider is on.
		layermask = (1 << LayerMask.NameToLayer("MomWalkable"))
					| (1 << LayerMask.NameToLayer("TutorialObject"))
					| (1 << LayerMask.NameToLayer("HUD"))
					| (1 << LayerMask.NameToLayer("Butterfly"));
		
		// Cell sizes must exist before the loop, which places each tile at its cell centre.
		colSize = (renderer.bounds.size.x - xPadding * 2) / cols;
		rowSize = (renderer.bounds.size.z - zPadding * 2) / rows;
		
		for(int i = 0; i < rows; i++)
		{
			m_soilTiles.Add(new List<SoilTile>());
			for(int j = 0; j < cols; j++)
			{
				// Cell centre, e.g. min.x -20, xPadding 5, colSize 4.29, j = 0 gives -20 + 5 +
				// 2.14 ≈ -12.86.
				float x = renderer.bounds.min.x + xPadding + colSize * j + colSize * .5f;
				float z = renderer.bounds.min.z + zPadding + rowSize * i + rowSize * .5f;
				
				
				// Height is taken from the slope line through this object's position, so tiles
				// follow the plane's tilt.
				float y = transform.position.y + m_planeSlope * (z - transform.position.z);
				
				
				Vector3 spawnPoint = new Vector3(x, y, z);
				
				SoilTile s = new SoilTile(spawnPoint, true); // Don't know how plantable is actually determined at the moment.
				m_soilTiles[i].Add(s);
			}
		}
		
		
		m_momController = m_mom.GetComponent(typeof(CharController)) as CharController;
		// Hands this grid to the character controller.
		m_momController.grid = this;
			
		m_gardenController = gameObject.GetComponent(typeof(GardenController)) as GardenController;
		
		// The parent's bounce offset is added to every tile height in Update and
		// GridPositionToWorldPosition.
		cloudBounce = transform.parent.GetComponent<BouncyCloud>();
	}
	
	
	private void Update()
	{
		// The HUD camera is checked first: a hit on a Butterfly object ends the frame, so no
		// hover, highlight or click is processed.
		Ray raya = hudCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit rrh;
		Physics.Raycast(raya, out rrh, float.PositiveInfinity, layermask);
		
		if(rrh.collider && rrh.collider.gameObject.layer == LayerMask.NameToLayer("Butterfly"))
			return;
		
		r = Camera.main.ScreenPointToRay(Input.mousePosition);
		Physics.Raycast(r, out rh, float.PositiveInfinity, layermask);
		
		if(rh.collider
			&& rh.collider.gameObject.layer == LayerMask.NameToLayer("MomWalkable"))
		{
			// Clicked runs before this frame's hover state is updated, so it sees mousedOverTile
			// from the previous frame.
			if(Input.GetMouseButtonDown(0))
				Clicked();
			
			// Abs(u - 1) equals 1 - u for u in 0..1, so distance is measured from the far edge,
			// e.g. u 0.25 on width 40 gives 30.
			float xpos = Mathf.Abs(rh.textureCoord.x - 1) * renderer.bounds.size.x;
			float zpos = Mathf.Abs(rh.textureCoord.y - 1) * renderer.bounds.size.z;
			
			// A hit inside the padding gives -1 or an index past the last row or column, which the
			// bounds check below rejects.
			int j = Mathf.FloorToInt((xpos - xPadding) / colSize);
			int i = Mathf.FloorToInt((zpos - zPadding) / rowSize);
			Plant planty = null;
			
			if(j >= 0 && j <= cols - 1 && i >= 0 && i <= rows- 1)
			{
				// The hover marker uses smaller offsets in tutorial mode, and outside it also
				// scales x by 1.05.
				m_mouseOverTile.transform.position = new Vector3(m_gardenController.tutorialMode ? soilTiles[i][j].spawnPoint.x : soilTiles[i][j].spawnPoint.x * 1.05f,
																	soilTiles[i][j].spawnPoint.y + (m_gardenController.tutorialMode ? 0.3f : 0.4f) + cloudBounce.bouncyCloudOffset,
																	soilTiles[i][j].spawnPoint.z + (m_gardenController.tutorialMode ? .75f : .9f));
				
				
				m_mouseOverTile.renderer.enabled = true;
				mousedOverTile = m_soilTiles[i][j];
				if(m_soilTiles[i][j].planted != null) planty = soilTiles[i][j].planted;
			}
			else
			{
				mousedOverTile = null;
				m_mouseOverTile.renderer.enabled = false;
			}
			
			// The ghost is redrawn only when the hovered cell differs from its stored position and
			// no plant is being carried; its last argument is 0.5 on an empty tile and 0 on an
			// occupied one.
			if(m_momController.selectPlantDestination)
			{
				
				if(m_gardenController.ghostPlant.active)
				{
					Plant tempPlant = m_gardenController.ghostPlant.GetComponent(typeof(Plant)) as Plant;
					if(tempPlant.cloudGridXPosition != i
						|| tempPlant.cloudGridYPosition != j)
					{
						if(!m_momController.MomMovingPlant)
							m_gardenController.GhostPlant(m_momController.selectedPlant, i, j, planty == null ? .5f : 0);
					}
				}
				else
				{
					m_gardenController.GhostPlant(m_momController.selectedPlant, i, j, planty == null ? .5f : 0);
				}
				
			}
			else
			{
				m_gardenController.ghostPlant.active = false;
			}
			
			
			// Keeps one highlighted plant at a time: the hovered plant gets the highlight texture
			// and the previous one goes back to normal.
			if(planty != null)
			{
				if(selectablePlant)
				{
					if(planty != selectablePlant)
					{
						planty.renderer.material.SetTexture("_MainTex", plantSpritesHighlight);
						selectablePlant.renderer.material.SetTexture("_MainTex", plantSpritesNormal);
						selectablePlant = planty;
					}
				}
				else
				{
					planty.renderer.material.SetTexture("_MainTex", plantSpritesHighlight);
					selectablePlant = planty;
				}
			}
			else
			{
				if(selectablePlant)
				{
					selectablePlant.renderer.material.SetTexture("_MainTex", plantSpritesNormal);
					selectablePlant = null;
				}
			}
		}
		else
		{
			if(selectablePlant)
			{
				// Off the walkable surface the normal texture is loaded from Resources rather than
				// taken from plantSpritesNormal.
				selectablePlant.renderer.material.SetTexture("_MainTex", Resources.Load("Plants/plantSpritesNormal") as Texture2D);
				selectablePlant = null;
			}
			
			m_mouseOverTile.renderer.enabled = false;
		}
	}
	
	public void Clicked()
	{
		// In tutorial mode only the object named CloudSoilTutorial gets past this check; outside
		// tutorial mode every grid does.
		if(m_gardenController.tutorialMode && gameObject.name == "CloudSoil" || m_gardenController.tutorialMode && gameObject.name != "CloudSoilTutorial")
			return;
		else
		{
			// Ignores hits on a different object, matched by name.
			if(rh.collider.gameObject.name != this.gameObject.name)
				return;
			
			CharController ms = m_mom.GetComponent<CharController>();
			
			if(!ms.movementEnabled || ms.MomMovingPlant)
				return;
			
			if(rh.collider.gameObject.layer == LayerMask.NameToLayer("MomWalkable"))
			{
				float xpos = rh.point.x;
				// Fallback walk target, lifted by 1.4 times the character's scale.
				float ypos = rh.point.y + (m_mom.transform.lossyScale.y * 1.4f);
				float zpos = rh.point.z;
				
				float xcoord = Mathf.Abs(rh.textureCoord.x - 1) * renderer.bounds.size.x;
				float zcoord = Mathf.Abs(rh.textureCoord.y - 1) * renderer.bounds.size.z;
				
				int j = Mathf.FloorToInt((xcoord - xPadding) / colSize);
				int i = Mathf.FloorToInt((zcoord - zPadding) / rowSize);
				Plant planty = null;
			
				// A click in the padding gives indices outside the grid: it walks to the hit point, but
				// picks no destination.
				if(j >= 0 && j <= cols - 1 && i >= 0 && i <= rows- 1)
				{
					if(m_soilTiles[i][j].planted != null) planty = m_soilTiles[i][j].planted;
				}
				
				if(m_momController.selectPlantDestination)
				{
					// When a destination is being chosen, a click outside the grid does nothing.
					if(j < 0 || j > cols - 1 || i < 0 || i > rows - 1)
						return;
					
					if(planty != null)
					{
						// The selected plant's cloudGridXPosition indexes rows and
						// cloudGridYPosition columns.
						int tempXPosition = m_momController.selectedPlant.cloudGridXPosition;
						int tempYPosition = m_momController.selectedPlant.cloudGridYPosition;
						
						// Swap: the selected plant takes the clicked cell, the displaced plant
						// moves to the selected plant's old cell and is repositioned there at
						// once.
						soilTiles[i][j].planted = m_momController.selectedPlant;
						soilTiles[tempXPosition][tempYPosition].planted = planty;
						
						planty.EndMove(tempXPosition, tempYPosition);
						
						soilTiles[tempXPosition][tempYPosition].planted.transform.position = GridPositionToWorldPosition(tempXPosition, tempYPosition);
						
						
						Vector3 momMovePoint = GridPositionToWorldPosition(i, j);
						
						if(m_gardenController.ghostPlant.active)
							m_gardenController.ghostPlant.active = false;
						
						m_momController.MovePlantStartComplete(momMovePoint, i, j);
					}
					else
					{
						int tempXPosition = m_momController.selectedPlant.cloudGridXPosition;
						int tempYPosition = m_momController.selectedPlant.cloudGridYPosition;
						
						soilTiles[i][j].planted = m_momController.selectedPlant;
						// Moving onto an empty tile clears the old cell.
						soilTiles[tempXPosition][tempYPosition].planted = null;
						
						Vector3 momMovePoint = GridPositionToWorldPosition(i, j);
						
						if(m_gardenController.ghostPlant.active)
							m_gardenController.ghostPlant.active = false;
						
						m_momController.MovePlantStartComplete(momMovePoint, i, j);
					}
					
					// Runs after either branch so neighbour checks see the new layout.
					OnConfigurationChanged();
				}
				else
				{
					// Selects the clicked plant, or null on an empty tile, and walks to the
					// hovered tile raised by 1.8 times the character's scale and 2 units forward,
					// or to the hit point.
					m_momController.selectedPlant = planty;
					m_momController.WalkTo(mousedOverTile != null
						? new Vector3(mousedOverTile.spawnPoint.x, mousedOverTile.spawnPoint.y + m_mom.transform.lossyScale.y * 1.8f, mousedOverTile.spawnPoint.z + 2f)
						: new Vector3(xpos, ypos, zpos));
				}
			}
		}
	}
	
	/// <summary>
	/// Skips empty tiles and weeds; every other plant rechecks its neighbours.
	/// </summary>
	public void OnConfigurationChanged()
	{
		foreach(List<SoilTile> stList in soilTiles)
		{
			foreach(SoilTile st in stList)
			{
				if(st.planted != null)
					if(!st.planted.PlantDefinition.isWeed)
						st.planted.CheckNeighbors();
			}
		}
	}
	
}
