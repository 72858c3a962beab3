/*
 * Runs the tutorial. Start disables the three HUD buttons and shows only the watering can. Update
 * polls the tutorial garden: a mature generosity plant starts step two and shows the shovel, a
 * maxed patience plant starts step three and shows the trash can, and removing the greed plant
 * ends the tutorial. EndTutorial, OnBirdFlyToMomComplete, PlayTransition and BeginGame run in turn
 * through iTween callbacks to fly the character to the main level. The three Collected methods
 * each hide one item and turn on its HUD button.
 */
using UnityEngine;
using System.Collections;

public class TutorialSequence : MonoBehaviour {
	
	public GardenController m_tutorialGardenController;
	public GardenController m_gardenController;
	public GameTimer m_timer;
	
	public Transform mainCameraPosition;
	
	public GameObject m_cloudForeground;
	public GameObject m_cloudForegroundFlat;
	
	public HUDButton m_waterHudButton;
	public HUDButton m_removeHudButton;
	public HUDButton m_moveHudButton;
	
	
	public GameObject m_wateringCan;
	public GameObject m_shovel;
	public GameObject m_trashCan;
	
	public GameObject m_introBackground;
	public GameObject m_birdTransport;
	public GameObject m_mom;
	public AudioSource m_hudPopSound;
	public AudioClip m_waterSound;
	public AudioClip m_moveSound;
	public AudioClip m_removeSound;
	
	public AudioSource m_tutorialTransitionSound;
	
	/// <summary>
	/// Each step runs once; these flags stop Update from running it again on later frames.
	/// </summary>
	private bool stepTwoStarted;
	private bool stepThreeStarted;
	private bool tutorialComplete;
	
	public void BackgroundFadeComplete()
	{
		m_introBackground.active = false;
	}

	// Use this for initialization
	void Start ()
	{
		m_tutorialGardenController.BeginTutorial();
		
		m_waterHudButton.Disabled = true;
		m_removeHudButton.Disabled = true;
		m_moveHudButton.Disabled = true;
		
		m_wateringCan.active = true;
		m_shovel.active = false;
		m_trashCan.active = false;
	}
	
	void Update()
	{
		// The end check comes first, and because of else-if at most one step starts per frame.
		if(m_tutorialGardenController.GreedTutorialPlantRemoved && !tutorialComplete)
		{
			EndTutorial();
			tutorialComplete = true;
		}
		else if(m_tutorialGardenController.PatienceTutorialPlant != null && m_tutorialGardenController.PatienceTutorialPlant.maxed && !stepThreeStarted)
		{
			m_tutorialGardenController.TutorialStepThree();
			m_trashCan.active = true;
			stepThreeStarted = true;
		}
		else if(m_tutorialGardenController.GenerosityTutorialPlant != null && m_tutorialGardenController.GenerosityTutorialPlant.mature && !stepTwoStarted)
		{
			m_tutorialGardenController.TutorialStepTwo();
			m_shovel.active = true;
			stepTwoStarted = true;
		}
	}
	
	public void EndTutorial()
	{
		m_birdTransport.active = true;
		
		// Slows the bird's animation while it flies in; it is set to 0.085 once the flight to the
		// main level starts.
		m_birdTransport.GetComponent<BirdTransportAnimationController>().TimeSpeed = .1f;
		iTweenEvent.GetEvent(m_birdTransport, "FlyToMom").Play();
		
		// The character cannot walk while the bird is on its way.
		m_mom.GetComponent<CharController>().movementEnabled = false;
	}
	
	public void OnBirdFlyToMomComplete()
	{
		// Detaches the character and parents the bird to it, so the bird travels with it.
		m_mom.transform.parent = null;
		
		m_birdTransport.transform.parent = m_mom.transform;
		
		m_mom.GetComponent<MomAnimationController>().momState = MomAnimationController.AnimationState.Flying;
		
		iTweenEvent.GetEvent(m_mom, "FlyToMainLevel").Play();
		iTweenEvent.GetEvent(m_mom, "ScaleToMainLevel").Play();
		
		// Moves this object to the main camera position after a 2 second delay over 5 seconds,
		// calling PlayTransition at the start and BeginGame at the end.
		iTween.MoveTo(gameObject, iTween.Hash("position", mainCameraPosition, "delay", 2f, "time", 5f, "easetype", "easeInOutCubic", "onstart", "PlayTransition", "oncompletetarget", gameObject, "oncomplete", "BeginGame"));
		
		m_birdTransport.GetComponent<BirdTransportAnimationController>().TimeSpeed = .085f;
		
		// Ends tutorial mode and points the character at the main garden's grid, so later clicks
		// are handled there.
		m_tutorialGardenController.tutorialMode = false;
		m_mom.GetComponent<CharController>().grid = m_gardenController.gameObject.GetComponent<SoilGrid>();
	}
	
	public void PlayTransition()
	{
		m_tutorialTransitionSound.Play();
		StartCoroutine("PanTutorialSound");
	}
	
	IEnumerator PanTutorialSound()
	{
		// Pan moves from left (-1) toward right by panStep every 0.01 seconds, e.g. a 4 second
		// clip gives a step of 0.02, about 100 steps.
		float panStep = m_tutorialTransitionSound.clip.length / 200f;
		m_tutorialTransitionSound.pan = -1f;
		
		while(!Mathf.Approximately(m_tutorialTransitionSound.pan, 1f))
		{
			m_tutorialTransitionSound.pan += panStep;
			yield return new WaitForSeconds(.01f);
		}
	}
	
	public void FlyAwayComplete()
	{
		StartCoroutine(WaitAndDisableBirdTransport());
	}
	
	IEnumerator WaitAndDisableBirdTransport()
	{
		// The bird is hidden 1.5 seconds after its fly-away finishes.
		yield return new WaitForSeconds(1.5f);
		m_birdTransport.active = false;
	}
	
	public void BeginGame()
	{
		m_timer.BeginGame();
		m_mom.GetComponent<MomAnimationController>().pastTutorial = true;
		
		// Swaps the flat foreground for the full one once the game starts.
		m_cloudForegroundFlat.renderer.enabled = false;
		m_cloudForeground.renderer.enabled = true;
	}
	
	/// <summary>
	/// Hides the can, plays the water pop sound, plays the water button's tween and enables the
	/// button; the other two Collected methods do the same for their items.
	/// </summary>
	public void WateringCanCollected()
	{
		m_wateringCan.active = false;
		
		m_hudPopSound.clip = m_waterSound;
		m_hudPopSound.Play();
		
		m_waterHudButton.GetComponent<iTweenEvent>().Play();
		
		m_waterHudButton.Disabled = false;
	}
	
	/// <summary>
	/// The shovel enables the move button, not the remove button.
	/// </summary>
	public void ShovelCollected()
	{
		m_shovel.active = false;
		
		m_hudPopSound.clip = m_moveSound;
		m_hudPopSound.Play();
		
		m_moveHudButton.GetComponent<iTweenEvent>().Play();
		
		m_moveHudButton.Disabled = false;
	}
	
	public void TrashCanCollected()
	{
		m_trashCan.active = false;
		
		m_hudPopSound.clip = m_removeSound;
		m_hudPopSound.Play();
		
		m_removeHudButton.GetComponent<iTweenEvent>().Play();
		
		m_removeHudButton.Disabled = false;
	}
}
