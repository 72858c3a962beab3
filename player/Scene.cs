/*
 * Assembles every object, component and link of the game in one pass of Build, which the program's
 * start calls once before the engine begins. Small helpers make objects (Obj), materials (Mat),
 * placeholder clips (Clip, Sound) and tween events (Event). Build then makes the HUD, the kid, two
 * gardens sharing one plant dictionary and two prefabs, the tutorial and intro, and last the
 * screens, decorations and loadable resources. Objects made early are handed to later steps, so
 * order matters: mom must exist before Garden runs, results before ResultsButton, and journal
 * before TurnButton, since those helpers read the static fields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the engine would load it: objects, components with their
/// fields set as the inspector would, tween events, and the prefabs and resources the scripts
/// load. Art is the engine's blank placeholder; sounds are placeholder clips with a length.
///
/// Both cameras are orthographic and look down; at 1024x768 one world unit is 51.2 pixels. The
/// main camera starts over the tutorial garden (x -10..10, z -7.5..7.5) and moves to the main
/// garden (z 32.5..47.5); the HUD camera sees x 90..110, z -7.5..7.5.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Set during Build and read afterwards; results and journal also serve as parents in
	/// ResultsButton and TurnButton, and mom is read by Garden, so each must be assigned before
	/// those helpers run.
	/// </summary>
	public static GameObject mainCamera, hudCamera, mom, tutorialSoil, mainSoil, butterfly, journal, results;

	/// <summary>
	/// Evaluated once when the class is first used; these layer indices go to Obj for the soils,
	/// the tutorial items and blocking box, and the HUD, results and journal controls.
	/// </summary>
	static readonly int walkable = LayerMask.NameToLayer("MomWalkable");
	static readonly int tutorialObject = LayerMask.NameToLayer("TutorialObject");
	static readonly int hud = LayerMask.NameToLayer("HUD");

	/// <summary>
	/// Helper names in dictionary order; the index is also each plant's grid x position, its row in
	/// influences, its accessory and decoration slot, and the first three pick the background
	/// garden plants. Every name must parse as a ScoreType member through Type, or Enum.Parse
	/// throws.
	/// </summary>
	static readonly string[] helpers = { "Generosity", "Patience", "Creativity", "Spirituality", "Love", "Intelligence", "Ambition", "Wisdom", "Altruism", "Courage" };
	/// <summary>
	/// Parallel to helpers: row i lists the influences given to plant i, so Generosity (index 0)
	/// gets patience and love. It must keep ten rows, as BuildPlants indexes it by the helper
	/// index.
	/// </summary>
	static readonly string[][] influences = {
		new[] { "patience", "love" }, new[] { "generosity", "wisdom" }, new[] { "spirituality", "intelligence" },
		new[] { "creativity", "altruism" }, new[] { "generosity", "courage" }, new[] { "creativity", "ambition" },
		new[] { "intelligence", "courage" }, new[] { "patience", "altruism" }, new[] { "wisdom", "spirituality" },
		new[] { "love", "ambition" } };
	/// <summary>
	/// Weeds follow the helpers in the dictionary, so their grid positions run from 10 to 13.
	/// </summary>
	static readonly string[] weeds = { "Hate", "Greed", "Laziness", "Cowardice" };
	/// <summary>
	/// Parallel to weeds: Hate's anti type is love, Greed's generosity, Laziness's patience and
	/// Cowardice's courage; Type parses these ignoring case.
	/// </summary>
	static readonly string[] weedAntiTypes = { "love", "generosity", "patience", "courage" };

	// ---- helpers ----

	static Texture2D Tex(string name) { return Resources.Load(name) as Texture2D; }

	/// <summary>
	/// Each call makes a fresh material, so every renderer Obj creates has its own, and later
	/// changes through sharedMaterial (texture scale, tint colour) touch only that object. With no
	/// texture the material is named blank and gets no main texture.
	/// </summary>
	static Material Mat(string texture)
	{
		var m = new Material(texture ?? "blank");
		m.color = Color.white;
		if (texture != null) m.mainTexture = Tex(texture);
		return m;
	}

	/// <summary>A child at a local position and scale; with a texture it has a renderer.</summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, string texture = null, int layer = 0, bool collider = false)
	{
		// Position and scale are local: under a scaled parent, offsets are multiplied by the
		// parent's scale, which the close buttons, link buttons and journal entries depend on.
		var go = new GameObject(name) { layer = layer };
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(sx, sy, sz);
		if (texture != null) go.AddComponent<Renderer>().sharedMaterial = Mat(texture);
		if (collider) go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// Length in samples is 44100 per second of mono sound, truncated to an int: 0.3 s gives 13230
	/// samples, the default 1 s gives 44100.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }

	static AudioSource Sound(GameObject on, string clip, float seconds = 1f)
	{
		// Adds a new source on each call, so an object given several sounds, like mom or the
		// energy meter, carries several AudioSource components.
		var s = on.AddComponent<AudioSource>();
		s.clip = Clip(clip, seconds);
		return s;
	}

	static iTweenEvent Event(GameObject go, string name, iTweenEvent.TweenType type, params object[] values)
	{
		var e = go.AddComponent<iTweenEvent>();
		e.tweenName = name;
		e.type = type;
		// Values are alternating key and value pairs turned into an iTween hash, so each call must
		// list them in pairs; an oncompletetarget sends the completion message to another object,
		// often the main camera where TutorialSequence and Shortcuts are added.
		e.values = iTween.Hash(values);
		return e;
	}

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	/// <summary>
	/// Parses ignoring case, so Generosity and generosity name the same ScoreType; an unknown name
	/// throws ArgumentException, which nothing in Build catches.
	/// </summary>
	static ScoreKeeper.ScoreType Type(string name) { return (ScoreKeeper.ScoreType)System.Enum.Parse(typeof(ScoreKeeper.ScoreType), name, true); }

	static void Hover(Component button, AudioSource hover)
	{
		// The source is not copied: all three HUD buttons share the one hudhover source, while the
		// intro bird gets its own chirp source.
		button.gameObject.AddComponent<PlaySoundOnMouseOver>().m_soundSource = hover;
	}

	// ---- the scene ----

	public static void Build()
	{
		// One object holds the four interface sounds; the same sources go to every button, tool,
		// screen and creature that clicks, hovers, sheens or pops.
		var sounds = new GameObject("HUDSounds");
		AudioSource click = Sound(sounds, "hudclick", 0.3f), hover = Sound(sounds, "hudhover", 0.3f), sheen = Sound(sounds, "hudsheen", 0.5f), pop = Sound(sounds, "hudpop", 0.5f);

		// Cameras
		mainCamera = Obj("Main Camera", null, 0, 50, 0, 1, 1, 1);
		mainCamera.tag = "MainCamera";
		var cam = mainCamera.AddComponent<Camera>();
		// An orthographic size of 7.5 gives a view 15 units high, and at 4:3 it is 20 units wide,
		// matching the 20 by 15 scale of the backgrounds and screens.
		cam.orthographicSize = 7.5f;
		mainCamera.AddComponent<LetterBoxing>();
		hudCamera = Obj("HUD Camera", null, 100, 50, 0, 1, 1, 1);
		var hudCam = hudCamera.AddComponent<Camera>();
		hudCam.orthographicSize = 7.5f;
		// Depth 1 draws the HUD camera after a camera of lower depth, so its view lies over the
		// garden's.
		hudCam.depth = 1;
		hudCamera.AddComponent<LetterBoxing>();
		// Where the main camera ends up: z 40 is the middle of the main garden's 32.5..47.5 range,
		// at the same height of 50.
		var mainCameraPosition = Obj("MainCameraPosition", null, 0, 50, 40, 1, 1, 1);
		// Mom's place in the main garden, and the target of her FlyToMainLevel tween; its scale
		// repeats mom's own.
		var momStartPoint = Obj("MomStartPoint", null, 9, 1.5f, 37, 1.2f, 2, 1.6f);

		var rain = Obj("ParticleRain", null, 0, 0, 0, 1, 1, 1);
		rain.tag = "ParticleRainSFX";
		Sound(rain, "plantrain", 2f);
		rain.AddComponent<ParticleRain>();

		var bgm = new GameObject("BGM").AddComponent<BGMController>();
		bgm.birdSong = Sound(Obj("BirdSong", bgm.gameObject, 0, 0, 0, 1, 1, 1), "birdsong", 10f);
		bgm.mainTheme = Sound(Obj("MainTheme", bgm.gameObject, 0, 0, 0, 1, 1, 1), "maintheme", 200f);
		bgm.secondTheme = Sound(Obj("SecondTheme", bgm.gameObject, 0, 0, 0, 1, 1, 1), "secondtheme", 182f);
		// Only the two themes loop; the 10 s birdsong keeps the source's default loop setting.
		bgm.mainTheme.loop = bgm.secondTheme.loop = true;

		var cursor = new GameObject("Cursor").AddComponent<CustomCursor>();
		cursor.cursorImage = Tex("Cursor/NormalPointer");

		// Built before the HUD because BuildResults, both Garden calls and BuildScreens take the
		// dictionary.
		var dictionary = BuildPlants();

		// HUD
		var water = HudButton("WaterButton", 92, "water", KeyCode.W, cursor, click, hover);
		// The buttons sit at x 92, 94 and 96, z -6, near the bottom left of the HUD camera's
		// 90..110 by -7.5..7.5 view.
		var move = HudButton("MoveButton", 94, "move", KeyCode.M, cursor, click, hover);
		var remove = HudButton("RemoveButton", 96, "remove", KeyCode.R, cursor, click, hover);

		// The meter's parts are its children at local offsets, so the bar, mask, end cap and
		// lightning all follow EnergyMeter at x 104, z -6.5 near the HUD's bottom edge.
		var energy = Obj("EnergyMeter", null, 104, 5, -6.5f, 1, 1, 1).AddComponent<EnergyMeter>();
		energy.m_greenEnergy = new Color(0.2f, 0.8f, 0.2f);
		energy.m_yellowEnergy = new Color(0.9f, 0.8f, 0.1f);
		energy.m_redEnergy = new Color(0.9f, 0.1f, 0.1f);
		energy.meterBar = Obj("EnergyBar", energy.gameObject, 0, 0, 0, 4.2f, 0.1f, 0.6f, "HUD/energybar");
		energy.meterMask = Obj("EnergyMask", energy.gameObject, 0, 1, 0, 4.2f, 0.1f, 0.6f, "HUD/energymask");
		energy.m_endObject = Obj("EnergyEnd", energy.gameObject, 2.3f, 1, 0, 0.3f, 0.1f, 0.8f, "HUD/energyend");
		energy.energyCharge = Sound(energy.gameObject, "energycharge");
		energy.energyUpgrade = Sound(energy.gameObject, "energyupgrade");
		var lightning = Obj("EnergyLightning", energy.gameObject, -2.6f, 1, 0, 1, 1, 1, "HUD/energylightning");

		var butterflyPath = Obj("ButterflyPath", null, 100, 10, -10.58f, 3.4f, 1, 3.4f);
		butterfly = Obj("Butterfly", butterflyPath, -3.25f, 0, 3.7f, 0.35f, 0.1f, 0.35f, "butterfly", LayerMask.NameToLayer("Butterfly"), true);
		var fly = butterfly.AddComponent<ButterflyAnimationController>();
		fly.m_energyMeter = energy;
		fly.m_hudClick = click;
		fly.butterflySounds = Sound(butterfly, "butterflyfly", 9f);
		// butterflyFly is the same clip object the sound source plays, not a copy.
		fly.butterflyFly = fly.butterflySounds.clip;
		fly.butterflyCollected = Clip("butterflycollected");
		// With no oncompletetarget, the fade's completion message goes to the butterfly itself.
		Event(butterfly, "FadeOut", iTweenEvent.TweenType.FadeTo, "alpha", 0f, "time", 1f, "oncomplete", "FadeOutComplete");

		var timer = Obj("GameTimer", null, 107, 5, 5.5f, 1, 1, 1).AddComponent<GameTimer>();
		timer.TimerObject = Obj("TimerWedges", timer.gameObject, 0, 0, 0, 1, 1, 1);
		var wedges = new TimeWedge[4];
		string[] quarter = { "TopLeft", "TopRight", "BottomLeft", "BottomRight" };
		for (int i = 0; i < 4; i++)
		{
			// Quarter i is placed by parity and half: even i on the left (x -0.6), i < 2 on top (z
			// 0.6), so i = 3 lands at (0.6, -0.6), bottom right. Each starts turned 90 degrees
			// more than the last: 0, 90, 180, 270.
			wedges[i] = Obj(quarter[i] + "Wedge", timer.TimerObject, i % 2 == 0 ? -0.6f : 0.6f, 0, i < 2 ? 0.6f : -0.6f, 1.2f, 0.1f, 1.2f).AddComponent<TimeWedge>();
			// The wedge gets a renderer with no material, unlike Obj's textured objects.
			wedges[i].gameObject.AddComponent<Renderer>();
			wedges[i].m_initRotation = 90 * i;
		}
		timer.m_topleft = wedges[0]; timer.m_topright = wedges[1]; timer.m_bottomleft = wedges[2]; timer.m_bottomright = wedges[3];
		timer.m_timerTickSound = Sound(timer.gameObject, "timertick", 5.7f);
		// The round lasts two minutes; the tick clip is 5.7 s long.
		timer.m_timeLimitMinutes = 2;

		// Built before the gardens so both can share the same kid and its timer.
		var kid = BuildKid(timer);

		// Main garden; its grid must wake before the tutorial's.
		var mainCloud = Obj("CloudStuff", null, 0, 0, 40, 1, 1, 1);
		// Both front layers share one place; the textured one starts hidden so the flat one shows,
		// and the tutorial sequence gets both.
		var cloudFront = Obj("CloudFront", mainCloud, 0, 3, -6.5f, 18, 0.1f, 1.5f, "cloudforeground");
		var cloudFrontFlat = Obj("CloudFrontFlat", mainCloud, 0, 3, -6.5f, 18, 0.1f, 1.5f, "cloudforegroundflat");
		cloudFront.renderer.enabled = false;
		mainCloud.AddComponent<BouncyCloud>().m_frontLayer = cloudFront;
		// Local z -1 under the cloud at z 40 puts the main soil at world z 39; the tutorial soil
		// sits the same way near the origin. Each is walkable, has a collider and spans 16 by 9
		// units.
		mainSoil = Obj("CloudSoil", mainCloud, 0, 0, -1, 16, 0.1f, 9, "cloudsoil", walkable, true);
		var tutorialCloud = Obj("TutorialCloud", null, 0, 0, 0, 1, 1, 1);
		tutorialSoil = Obj("CloudSoilTutorial", tutorialCloud, 0, 0, -1, 16, 0.1f, 9, "cloudsoil", walkable, true);

		// At z -100 it is outside every camera's view until something moves it.
		var ghost = Obj("GhostPlant", null, 0, 0, -100, 1.8f, 2, 1.8f, "Plants/plantSpritesNormal");
		ghost.AddComponent<Plant>();

		// Mom starts as a child of the tutorial cloud at the origin, so her world position is
		// (6.5, 1.5, 4.5).
		mom = Obj("Mom", tutorialCloud, 6.5f, 1.5f, 4.5f, 1.2f, 2, 1.6f, "momidle");
		var carryPoint = Obj("BirdCarryPoint", mom, 0, 1, 0.8f, 1, 1, 1);
		// The controller's fields are filled after the gardens exist, since it needs the main
		// score keeper.
		var momController = mom.AddComponent<CharController>();
		var momAnims = mom.AddComponent<MomAnimationController>();
		momAnims.m_footstepsSound = Sound(mom, "footstep1", 0.2f);
		momAnims.footsteps = new[] { Clip("footstep1", 0.2f), Clip("footstep2", 0.2f) };
		momAnims.m_removingSound = Sound(mom, "removeplant");
		momAnims.m_wateringSound = Sound(mom, "waterplant");
		momAnims.m_moveStartSound = Sound(mom, "movestart");
		momAnims.m_moveEndSound = Sound(mom, "moveend");
		// The 6 s move and 6 s scale run together toward the start point and its size; only the
		// move reports completion.
		Event(mom, "FlyToMainLevel", iTweenEvent.TweenType.MoveTo, "position", momStartPoint.transform, "time", 6f, "easetype", "easeInOutCubic", "oncomplete", "FlyToMainLevelComplete");
		Event(mom, "ScaleToMainLevel", iTweenEvent.TweenType.ScaleTo, "scale", V(1.2f, 2, 1.6f), "time", 6f);
		Event(lightning, "ScaleBounce", iTweenEvent.TweenType.ScaleTo, "scale", V(1.3f, 1, 1.3f), "time", 0.2f);
		// The red flash reports its completion to mom, not to the lightning, so mom must already
		// exist here.
		Event(lightning, "FlashRed", iTweenEvent.TweenType.ColorTo, "color", new Color(1, 0, 0), "time", 0.5f, "oncomplete", "OnFlashRedComplete", "oncompletetarget", mom);

		// Built before the gardens since each garden holds the page; the page's score keeper is
		// filled in after.
		var resultsPage = BuildResults(kid, timer, bgm, dictionary, click, hover, sheen);
		var plantPrefab = PlantPrefab("PlantPrefab", false);
		var tutorialPlantPrefab = PlantPrefab("TutorialPlantPrefab", true);
		// Only the main garden's ScoreKeeper is kept and shared with the kid, the results page,
		// mom and Shortcuts; the tutorial's keeper gets just the seasons and energy links below.
		var scoreKeeper = Garden(mainSoil, dictionary, plantPrefab, tutorialPlantPrefab, kid, cursor, ghost, resultsPage, click, hudCam);
		Garden(tutorialSoil, dictionary, plantPrefab, tutorialPlantPrefab, kid, cursor, ghost, resultsPage, click, hudCam);
		kid.scoreKeeper = scoreKeeper;
		resultsPage.scoreKeeper = scoreKeeper;
		// These GetComponent calls find the components Garden added, so they must come after it.
		timer.gardenController = mainSoil.GetComponent<GardenController>();
		var backgroundGarden = BuildBackgroundGarden(mainCloud);
		mainSoil.GetComponent<GardenController>().m_gardenObject = backgroundGarden;
		tutorialSoil.GetComponent<GardenController>().m_gardenObject = backgroundGarden;
		// The chained assignment gives both keepers one SeasonChange, and below, one energy meter.
		scoreKeeper.seasons = tutorialSoil.GetComponent<ScoreKeeper>().seasons = BuildSeasons(mainSoil.GetComponent<GardenController>());
		scoreKeeper.energy = tutorialSoil.GetComponent<ScoreKeeper>().energy = energy;

		momController.m_cursor = cursor;
		momController.m_energyLightning = lightning;
		momController.m_butterfly = fly;
		momController.m_scoreKeeper = scoreKeeper;
		momController.m_cloudObject = mainCloud;
		momController.m_energy = energy;
		// All three HUD buttons point at the same mom controller.
		foreach (var b in new[] { water, move, remove }) b.m_charController = momController;

		// Tutorial garden
		var tutorialFront = Obj("TutorialCloudFront", tutorialCloud, 0, 3, -6.5f, 18, 0.1f, 1.5f, "cloudforegroundflat");
		tutorialCloud.AddComponent<BouncyCloud>().m_frontLayer = tutorialFront;
		// A flat collider covering the whole 20 by 15 tutorial view, on the tutorial layer; the
		// intro bird and Shortcuts are given it.
		var blockingBox = Obj("BlockingBox", null, 0, 5, 0, 20, 0.1f, 15, null, tutorialObject, true);
		// The tools line up at x -7, -5 and -3, z 5.5 near the top of the tutorial view, each
		// paired with the HUD button it flies to.
		var can = Tool("WateringCan", -7, water, "WateringCanCollected", click);
		var shovel = Tool("Shovel", -5, move, "ShovelCollected", click);
		var trash = Tool("TrashCan", -3, remove, "TrashCanCollected", click);

		var transport = Obj("BirdMomTransport", null, 12, 4, 6, 2, 0.5f, 1.5f, "birdflylegsstable");
		var transportAnims = transport.AddComponent<BirdTransportAnimationController>();
		transportAnims.birdWingFlap = Sound(transport, "wingflap1", 0.3f);
		transportAnims.birdWingFlap1 = transportAnims.birdWingFlap.clip;
		transportAnims.birdWingFlap2 = Clip("wingflap2", 0.3f);
		Event(transport, "FlyToMom", iTweenEvent.TweenType.MoveTo, "position", carryPoint.transform, "time", 2f, "oncomplete", "OnBirdFlyToMomComplete", "oncompletetarget", mainCamera);
		// Flies out to x -14, z 50, beyond the main camera's view; both bird tweens report to the
		// main camera.
		Event(transport, "FlyAway", iTweenEvent.TweenType.MoveTo, "position", V(-14, 4, 50), "time", 2f, "oncomplete", "FlyAwayComplete", "oncompletetarget", mainCamera);
		// The transport starts inactive; TutorialSequence is given it.
		transport.active = false;

		// Intro
		var intro = Obj("Intro", null, 0, 10, 0, 1, 1, 1);
		var background = Obj("Background", intro, 0, 0, 0, 20, 0.1f, 15, "introbackground");
		Event(background, "FadeOut", iTweenEvent.TweenType.FadeTo, "alpha", 0f, "time", 2f, "oncomplete", "BackgroundFadeComplete", "oncompletetarget", mainCamera);
		// The collider lets the bird be clicked; it stays on the default layer 0.
		var bird = Obj("Bird", intro, 3, 2, 4.5f, 2, 0.5f, 2, "birdidle", 0, true);
		var birdAnims = bird.AddComponent<BirdAnimationController>();
		birdAnims.m_hudClick = click;
		birdAnims.birdWingFlap = Sound(bird, "wingflap1", 0.3f);
		birdAnims.flapWingSound = birdAnims.birdWingFlap.clip;
		birdAnims.flapWingSound2 = Clip("wingflap2", 0.3f);
		birdAnims.flapWingSoundSlow = Clip("wingflapslow", 0.5f);
		birdAnims.blockingBox = blockingBox;
		Hover(birdAnims, Sound(bird, "birdchirp", 0.5f));
		Event(bird, "AcknowledgeClick", iTweenEvent.TweenType.ScaleTo, "scale", V(2.4f, 0.5f, 2.4f), "time", 0.3f);
		// Jumps to z 12, past the tutorial view's top edge at 7.5.
		Event(bird, "JumpUp", iTweenEvent.TweenType.MoveTo, "position", V(3, 12, 12), "time", 1f, "oncomplete", "OnJumpUpComplete");
		var notes = Obj("MusicNotes", bird, 0.6f, 1, 0.6f, 0.5f, 1, 0.5f, "musicnotes");
		notes.AddComponent<MusicAnimationController>().backgroundMusic = bgm;
		Event(notes, "FadeOutNotes", iTweenEvent.TweenType.FadeTo, "alpha", 0f, "time", 1f, "oncomplete", "Disable");

		// Added to the main camera, so completions sent to mainCamera across the scene reach it.
		var tutorial = mainCamera.AddComponent<TutorialSequence>();
		tutorial.m_tutorialGardenController = tutorialSoil.GetComponent<GardenController>();
		tutorial.m_gardenController = mainSoil.GetComponent<GardenController>();
		tutorial.m_timer = timer;
		tutorial.mainCameraPosition = mainCameraPosition.transform;
		tutorial.m_cloudForeground = cloudFront;
		tutorial.m_cloudForegroundFlat = cloudFrontFlat;
		tutorial.m_waterHudButton = water;
		tutorial.m_moveHudButton = move;
		tutorial.m_removeHudButton = remove;
		tutorial.m_wateringCan = can;
		tutorial.m_shovel = shovel;
		tutorial.m_trashCan = trash;
		tutorial.m_introBackground = background;
		tutorial.m_birdTransport = transport;
		tutorial.m_mom = mom;
		tutorial.m_hudPopSound = pop;
		tutorial.m_waterSound = Clip("watercollected");
		tutorial.m_moveSound = Clip("shovelcollected");
		tutorial.m_removeSound = Clip("trashcollected");
		tutorial.m_tutorialTransitionSound = Sound(mainCamera, "tutorialtransition", 4f);

		var shortcuts = mainCamera.AddComponent<Shortcuts>();
		// Shortcuts holds the intro objects and the main garden's grid, not the tutorial's.
		shortcuts.introObjects = new[] { blockingBox, can, shovel, trash };
		shortcuts.introBird = bird;
		shortcuts.introBackground = background;
		shortcuts.tutorial = tutorial;
		shortcuts.waterButton = water;
		shortcuts.moveButton = move;
		shortcuts.removeButton = remove;
		shortcuts.mom = momController;
		shortcuts.grid = mainSoil.GetComponent<SoilGrid>();
		shortcuts.butterfly = fly;
		shortcuts.momStartPoint = momStartPoint.transform;
		shortcuts.scoreKeeper = scoreKeeper;
		shortcuts.gameTimer = timer;

		// These come last: the screens need the results page's buttons, and the decorations need
		// only the two clouds.
		BuildScreens(resultsPage, dictionary, click, hover);
		BuildDecorations(mainCloud, tutorialCloud);
		BuildResources();
	}

	static HUDButton HudButton(string name, float x, string action, KeyCode hotkey, CustomCursor cursor, AudioSource click, AudioSource hover)
	{
		// The texture name is built from the action, so water reads HUD/waterbutton and its states
		// HUD/waterbuttonhover, HUD/waterbuttonactive and HUD/waterbuttondisabled.
		var go = Obj(name, null, x, 5, -6, 1.6f, 0.1f, 1.6f, "HUD/" + action + "button", hud, true);
		var b = go.AddComponent<HUDButton>();
		b.m_actionType = action;
		b.hotkey = hotkey;
		b.m_cursor = cursor;
		b.m_hudClick = click;
		b.m_normal = Tex("HUD/" + action + "button");
		b.m_hover = Tex("HUD/" + action + "buttonhover");
		b.m_active = Tex("HUD/" + action + "buttonactive");
		b.m_disabled = Tex("HUD/" + action + "buttondisabled");
		Hover(b, hover);
		// Pop scales from 2.4 by 2.4 back to the button's own 1.6 size over 0.5 s.
		Event(go, "Pop", iTweenEvent.TweenType.ScaleFrom, "scale", V(2.4f, 0.1f, 2.4f), "time", 0.5f, "easetype", "easeInOutBack");
		// The tooltip name swaps Button for Tooltip, giving WaterTooltip and so on, and starts
		// inactive.
		Obj(name.Replace("Button", "Tooltip"), go, 0, 1, 1.2f, 2.5f, 1, 0.5f, "HUD/" + action + "tooltip").active = false;
		return b;
	}

	static GameObject Tool(string name, float x, HUDButton button, string collected, AudioSource click)
	{
		// Textures come from the lower-cased name, e.g. wateringcan and wateringcanhover.
		var go = Obj(name, null, x, 1, 5.5f, 1.5f, 0.5f, 1.5f, name.ToLower(), tutorialObject, true);
		var item = go.AddComponent<TutorialItem>();
		item.hoverTexture = Tex(name.ToLower() + "hover");
		item.m_hudClick = click;
		// The HUD button's place on screen, seen through the main camera over the tutorial.
		Vector3 target = button.transform.position - V(100, 0, 0);
		// The water button at (92, 5, -6) gives (-8, 5, -6); y is replaced by 1, so the can flies
		// to (-8, 1, -6), the spot in the main camera's tutorial view that the button holds in the
		// HUD's.
		Event(go, "AnimateToHUD", iTweenEvent.TweenType.MoveTo, "position", V(target.x, 1, target.z), "time", 1f, "oncomplete", collected, "oncompletetarget", mainCamera);
		return go;
	}

	static ScoreKeeper Garden(GameObject soil, PlantDictionary dictionary, GameObject plantPrefab, GameObject tutorialPlantPrefab, KidManager kid, CustomCursor cursor, GameObject ghost, ResultsPage resultsPage, AudioSource click, Camera hudCam)
	{
		// Each grid has 3 rows of 7 tiles, 21 in all, with padding 1 in x and 0.5 in z.
		var grid = soil.AddComponent<SoilGrid>();
		grid.rows = 3;
		grid.cols = 7;
		grid.xPadding = 1;
		grid.zPadding = 0.5f;
		grid.m_mom = mom;
		// The highlight marker is a root object, not a soil child, and starts hidden.
		grid.m_mouseOverTile = Obj(soil.name + "Marker", null, 0, 0, 0, 1.8f, 0.05f, 1.8f, "tilehighlight");
		grid.m_mouseOverTile.renderer.enabled = false;
		grid.hudCamera = hudCam;
		grid.plantSpritesNormal = Tex("Plants/plantSpritesNormal");
		grid.plantSpritesHighlight = Tex("Plants/plantSpritesHighlight");
		grid.m_hudClick = click;
		// Both gardens share the dictionary, both prefabs, the kid, cursor, ghost plant and
		// results page; only the soil differs.
		var garden = soil.AddComponent<GardenController>();
		garden.plantDictionary = dictionary;
		garden.plantPrefab = plantPrefab;
		garden.tutorialPlantPrefab = tutorialPlantPrefab;
		garden.m_mom = mom.GetComponent<CharController>();
		garden.kidManager = kid;
		garden.m_customCursor = cursor;
		garden.m_ghostPlant = ghost;
		garden.m_results = resultsPage;
		// The ScoreKeeper added last is what the caller gets back.
		return soil.AddComponent<ScoreKeeper>();
	}

	static PlantDictionary BuildPlants()
	{
		var root = new GameObject("PlantDictionary");
		var grid = Mat("Plants/plantSpritesNormal");
		// The scale shows one sixteenth of the sheet's width and one eighth of its height; every
		// definition shares this one material.
		grid.mainTextureScale = new Vector2(0.0625f, 0.125f);
		// Runs over 14 indices: 0..9 are helpers, 10..13 weeds.
		for (int i = 0; i < helpers.Length + weeds.Length; i++)
		{
			bool weed = i >= helpers.Length;
			string name = weed ? weeds[i - helpers.Length] : helpers[i];
			var def = Obj(name, root, 0, 0, 0, 1, 1, 1).AddComponent<PlantDefinition>();
			def.plantName = name;
			def.plantGridMaterial = grid;
			def.plantGridXPosition = i;
			def.isWeed = weed;
			// Generosity matures with one watering, Patience with two; one mature helper beside
			// Patience maxes it. Courage has an extra stage: 41 journal entries in all.
			def.totalStages = weed ? 3 : name == "Courage" ? 5 : 4;
			def.maturityLevel = weed ? 2 : name == "Generosity" ? 2 : 3;
			// Each time list holds five values and attributesPerSecond four, whatever the plant's
			// stage count.
			def.levelGrowTimes = new List<int> { 3, 4, 5, 6, 7 };
			def.levelDecayTimes = new List<int> { 20, 20, 20, 20, 20 };
			def.attributesPerSecond = new[] { 2f, 3f, 4f, 5f };
			if (weed)
			{
				// Weeds get only an anti type and skip the influences and score textures.
				def.antiType = Type(weedAntiTypes[i - helpers.Length]);
				continue;
			}
			def.attributeType = Type(name);
			// Influences come from the row with the helper's own index.
			foreach (var wanted in influences[i]) def.plantInfluences.Add(Type(wanted));
			def.score1Texture = Tex("Plants/Scores/" + name + "1");
			def.score2Texture = Tex("Plants/Scores/" + name + "2");
			def.score3Texture = Tex("Plants/Scores/" + name + "3");
		}
		// The dictionary component is added after all definitions exist as children of its object.
		return root.AddComponent<PlantDictionary>();
	}

	/// <summary>
	/// The plant template; the tutorial's holds one effect child per mature stage of Generosity
	/// and Patience.
	/// </summary>
	static GameObject PlantPrefab(string name, bool tutorial)
	{
		var go = Obj(name, null, 0, 0, 0, 1.8f, 2, 1.8f, "Plants/plantSpritesNormal", LayerMask.NameToLayer("Plant"), true);
		var plant = go.AddComponent<Plant>();
		// Each prefab gets its own timer object, and both are registered under the name
		// PlantTimer.
		plant.TimerPrefab = new GameObject("PlantTimer");
		plant.TimerPrefab.AddComponent<PlantTimer>();
		Engine.Register("PlantTimer", plant.TimerPrefab);
		Sound(Obj("Plant Level Up", go, 0, 0, 0, 1, 1, 1), "plantlevelup");
		Sound(Obj("Plant Level Down", go, 0, 0, 0, 1, 1, 1), "plantleveldown");
		plant.fullGrowth1 = Sound(Obj("Full Growth 1", go, 0, 0, 0, 1, 1, 1), "fullgrowth1", 2f);
		plant.fullGrowth2 = Sound(Obj("Full Growth 2", go, 0, 0, 0, 1, 1, 1), "fullgrowth2", 2f);
		plant.fullGrowth3 = Sound(Obj("Full Growth 3", go, 0, 0, 0, 1, 1, 1), "fullgrowth3", 2f);
		Event(go, "LevelUp", iTweenEvent.TweenType.MoveBy, "y", 0f, "time", 0.3f);
		if (tutorial)
		{
			// Three Generosity and two Patience effects, all at local y 0.2, the same counts
			// BuildResources registers for those two helpers.
			for (int n = 1; n <= 3; n++) Obj("Generosity" + n, go, 0, 0.2f, 0, 1, 1, 1, "Plants/GlowAndRain/Generosity" + n);
			for (int n = 1; n <= 2; n++) Obj("Patience" + n, go, 0, 0.2f, 0, 1, 1, 1, "Plants/GlowAndRain/Patience" + n);
		}
		Engine.Register(name, go);
		return go;
	}

	static KidManager BuildKid(GameTimer timer)
	{
		// The kid sits at x 93, z 5, the HUD view's top left.
		var kid = Obj("KidManager", null, 93, 5, 5, 1, 1, 1).AddComponent<KidManager>();
		kid.timer = timer;
		kid.baby = Obj("Baby", kid.gameObject, 0, 0, 0, 1, 1, 1);
		Obj("BabySprite", kid.baby, 0, 0, 0, 2, 0.1f, 2, "kidbaby");
		kid.crawl = Obj("Crawl", kid.gameObject, 0, 0.1f, 0, 2, 0.1f, 2, "kidcrawling");
		kid.crawl.AddComponent<KidAnimationController>().m_kidState = KidAnimationController.AnimationState.Crawling;
		kid.toddle = Obj("Toddle", kid.gameObject, 0, 0.2f, 0, 2, 0.1f, 2, "kidtoddling");
		kid.toddle.AddComponent<KidAnimationController>().m_kidState = KidAnimationController.AnimationState.Toddling;
		// Accessories go on the toddler in two rows of five: index i takes x -0.4 + 0.2 × (i mod
		// 5) and z 0.4 for i < 5, else -0.4, so i = 7 (Ambition) lands at (0, -0.4).
		for (int i = 0; i < helpers.Length; i++)
		{
			var type = Type(helpers[i]);
			var accessory = Obj(type.ToString(), kid.toddle, -0.4f + 0.2f * (i % 5), 1, i < 5 ? 0.4f : -0.4f, 0.15f, 1, 0.15f, "Accessories/" + type);
			accessory.AddComponent<AccessoryController>().accessoryType = type;
			Event(accessory, "FadeInAccessory", iTweenEvent.TweenType.FadeTo, "alpha", 1f, "time", 1f);
			// Every type gets the same thresholds: 20, 60 and 150.
			kid.scoreThresholds.Add(new ScoreThreshold { scoreType = type, threshold1 = 20, threshold2 = 60, threshold3 = 150 });
		}
		return kid;
	}

	static ResultsPage BuildResults(KidManager kid, GameTimer timer, BGMController bgm, PlantDictionary dictionary, AudioSource click, AudioSource hover, AudioSource sheen)
	{
		// Stored in the static field first, because ResultsButton parents its buttons to it.
		results = Obj("Results", null, 100, 8, 0, 1, 1, 1);
		var page = results.AddComponent<ResultsPage>();
		page.kidManager = kid;
		page.plantDictionary = dictionary;
		page.forMomMode = true;
		page.background = Obj("ResultsBackground", results, 0, 0, 0, 20, 0.1f, 15, "Results/background");
		Event(page.background, "FadeIn", iTweenEvent.TweenType.FadeTo, "alpha", 1f, "time", 1f, "oncomplete", "BackgroundFadeInComplete", "oncompletetarget", results);
		Obj("KidResults", results, -6, 1, 1, 3, 0.1f, 4, "Results/kid");
		page.kidDecorations = Obj("KidDecorations", results, -6, 1.5f, 1, 1, 1, 1);
		for (int i = 0; i < helpers.Length; i++)
			Obj(helpers[i].ToLower(), page.kidDecorations, -1.2f + 0.6f * (i % 5), 0, i < 5 ? 1.5f : -1.5f, 0.5f, 0.1f, 0.5f, "Results/decoration");
		page.plantPortraitFrames = Obj("PlantPortraitFrames", results, 2, 1, 2, 1, 1, 1);
		// Frames 1 to 3 sit at x -3, 0 and 3 inside their parent.
		for (int i = 1; i <= 3; i++)
		{
			var frame = Obj("Frame" + i, page.plantPortraitFrames, -6 + 3 * i, 0, 0, 2.4f, 0.1f, 3, "Results/frame", hud, true);
			var clickable = frame.AddComponent<ClickableFrame>();
			clickable.hudClick = click;
			clickable.hudSheen = sheen;
			clickable.frameHighlight = Tex("Results/framehighlight");
			Obj("Portrait", frame, 0, 1, 0, 0.8f, 1, 0.8f, "Results/portrait");
		}
		// Starts at 0.01 scale; Open grows it to 12 by 8 and Close shrinks it back, each reporting
		// to Results.
		page.resultsPopup = Obj("ResultsPopup", results, 0, 5, 0, 0.01f, 0.1f, 0.01f, "Results/popup", hud, true);
		Obj("Text", page.resultsPopup, 0, 1, 0, 0.9f, 1, 0.8f, "Results/popuptext");
		Event(page.resultsPopup, "Open", iTweenEvent.TweenType.ScaleTo, "scale", V(12, 0.1f, 8), "time", 0.3f, "oncomplete", "PopupOpenComplete", "oncompletetarget", results);
		Event(page.resultsPopup, "Close", iTweenEvent.TweenType.ScaleTo, "scale", V(0.01f, 0.1f, 0.01f), "time", 0.3f, "oncomplete", "PopupCloseComplete", "oncompletetarget", results);

		// The four buttons spread at x -6, -2, 2 and 6 along z -5.
		var replay = ResultsButton("ReplayButton", "ReplayTooltip", -6).AddComponent<ReplayButton>();
		replay.timer = timer;
		replay.bgm = bgm;
		replay.m_hudClick = click;
		replay.m_normal = Tex("Results/replay");
		replay.m_hover = Tex("Results/replayhover");
		page.replayButton = replay.gameObject;
		var credits = ResultsButton("CreditsButton", "CreditsTooltip", -2).AddComponent<CreditsButton>();
		credits.m_hudClick = click;
		credits.m_normal = Tex("Results/credits");
		credits.m_hover = Tex("Results/creditshover");
		page.creditsButton = credits.gameObject;
		var diary = ResultsButton("PlantDiaryButton", "PlantDiaryTooltip", 2).AddComponent<PlantJournalButton>();
		diary.m_hudClick = click;
		diary.m_normal = Tex("Results/plantdiary");
		diary.m_hover = Tex("Results/plantdiaryhover");
		page.plantJournalButton = diary.gameObject;
		var toMom = ResultsButton("ToMomButton", "ToMomTooltip", 6).AddComponent<ToMomButton>();
		toMom.m_hudClick = click;
		toMom.m_normal = Tex("Results/tomom");
		toMom.m_hover = Tex("Results/tomomhover");
		page.toMomButton = toMom.gameObject;

		// Deactivates every child with its children; Results itself stays active with its
		// ResultsPage.
		foreach (Transform child in results.transform) child.gameObject.SetActiveRecursively(false);
		return page;
	}

	static GameObject ResultsButton(string name, string tooltip, float x)
	{
		var go = Obj(name, results, x, 1, -5, 3, 0.1f, 1.2f, "Results/button", hud, true);
		Obj(tooltip, go, 0, 1, 1.2f, 1.2f, 1, 0.6f, "Results/" + tooltip.ToLower());
		return go;
	}

	static CloseButton ClosableScreen(string name, ResultsPage page, AudioSource click, AudioSource hover)
	{
		// Screens stand at y 11, above the results page at y 8; the texture is the lower-cased
		// name plus screen, e.g. creditsscreen.
		var screen = Obj(name, null, 100, 11, 0, 20, 0.1f, 15, name.ToLower() + "screen");
		// Offsets are scaled by the screen's 20 by 15: (0.425, 0.4) becomes (8.5, 6), putting the
		// button at world x 108.5, z 6, the HUD view's top right, at about 1 by 1 units.
		var close = Obj(name + "Close", screen, 0.425f, 10, 0.4f, 0.05f, 1, 0.0667f, "closebutton", hud, true).AddComponent<CloseButton>();
		// m_credits holds whichever screen this is; callers read it back for both the credits and
		// the to-mom screen.
		close.m_results = page.gameObject;
		close.m_credits = screen;
		close.m_hudClick = click;
		close.m_hudHover = hover;
		close.m_normal = Tex("closebutton");
		close.m_hover = Tex("closebuttonhover");
		return close;
	}

	static void BuildScreens(ResultsPage page, PlantDictionary dictionary, AudioSource click, AudioSource hover)
	{
		var credits = ClosableScreen("Credits", page, click, hover).m_credits;
		page.creditsButton.GetComponent<CreditsButton>().m_creditsScreen = credits;
		// Makes two link buttons at local x -0.15 and 0.15, that is 3 units either side after the
		// screen's scale.
		foreach (var twitter in new[] { true, false })
		{
			var link = Obj(twitter ? "TwitterLink" : "WebsiteLink", credits, twitter ? -0.15f : 0.15f, 10, 0, 0.15f, 1, 0.1f, "link", hud, true).AddComponent<HyperlinkButton>();
			link.twitter = twitter;
			link.website = twitter ? "https://twitter.com/" : "https://example.com/";
			link.m_hudClick = click;
			link.m_twitterNormal = Tex("twitter");
			link.m_twitterHover = Tex("twitterhover");
			link.m_hyperlinkNormal = Tex("website");
			link.m_hyperlinkHover = Tex("websitehover");
		}
		page.toMomButton.GetComponent<ToMomButton>().m_toMomScreen = ClosableScreen("ToMom", page, click, hover).m_credits;

		// The journal starts at zero scale, so its pages and buttons stay hidden until Open scales
		// it to one.
		journal = Obj("PlantJournal", null, 100, 10, 0, 0, 0, 0);
		Obj("Book", journal, 0, 0, 0, 20, 0.1f, 15, "Journal/book", hud, true);
		page.plantJournalButton.GetComponent<PlantJournalButton>().m_plantJournalScreen = journal;
		var display = journal.AddComponent<DisplayPlantJournal>();
		display.plantDictionary = dictionary;
		display.undiscoveredBackgroundColor = new Color(0.3f, 0.3f, 0.3f);
		display.PageSounds = Sound(journal, "pageturnleft");
		display.PageTurnLeft = display.PageSounds.clip;
		display.PageTurnRight = Clip("pageturnright");
		Event(journal, "Open", iTweenEvent.TweenType.ScaleTo, "scale", Vector3.one, "time", 0.5f, "onstart", "OpenStart");
		Event(journal, "Close", iTweenEvent.TweenType.ScaleTo, "scale", Vector3.zero, "time", 0.5f);
		for (int p = 1; p <= 2; p++)
		{
			var pivot = Obj("Page" + p + "Pivot", journal, p == 1 ? -4.5f : 4.5f, 1, 0, 1, 1, 1);
			pivot.AddComponent<FadeIn>();
			string turn = p == 1 ? "Left" : "Right";
			// Each pivot carries both turn events: its own side's scales to zero width in 0.8 s
			// and reports the mid turn, the other side's is a 1.6 s tween with no movement that
			// reports the end, so the mid turn comes at half the end time.
			Event(pivot, turn + "PageTurn", iTweenEvent.TweenType.ScaleTo, "scale", V(0, 1, 1), "time", 0.8f, "oncomplete", turn + "PageMidTurn", "oncompletetarget", journal);
			string other = p == 1 ? "Right" : "Left";
			Event(pivot, other + "PageTurn", iTweenEvent.TweenType.MoveBy, "x", 0f, "time", 1.6f, "oncomplete", other + "PageEndTurn", "oncompletetarget", journal);
			if (p == 1) display.leftPage = pivot; else display.rightPage = pivot;
			var pageObject = Obj("Page" + p, pivot, 0, 0, 0, 1, 1, 1);
			for (int e = 0; e < 9; e++)
			{
				// Nine entries in a 3 by 3 grid: entry e takes x -2.5 + 2.5 × (e mod 3) and z 4 -
				// 3.5 × (e / 3), so e = 5 gives (2.5, 0.5); two pages hold 18 slots.
				var entry = Obj("Entry" + e, pageObject, -2.5f + 2.5f * (e % 3), 0, 4 - 3.5f * (e / 3), 2, 0.1f, 2.6f, null, hud, true);
				entry.AddComponent<PlantJournalEntry>().m_plantJournal = display;
				Obj("Background", entry, 0, 0, 0, 1, 1, 1, "Journal/entrybackground");
				// This material is the entry's own, so the scale change leaves the dictionary's
				// grid material alone.
				Obj("Plant", entry, 0, 1, 0.05f, 0.8f, 1, 0.7f, "Plants/plantSpritesNormal").renderer.sharedMaterial.mainTextureScale = new Vector2(0.0625f, 0.125f);
				Obj("QuestionMark", entry, 0, 2, 0.05f, 0.4f, 1, 0.4f, "Journal/questionmark");
				for (int n = 0; n < 3; n++) Obj("Name" + n, entry, 0, 3, -0.42f, 1, 1, 0.15f, "Journal/name" + n);
			}
		}
		// The direction's name goes into the texture path, e.g. Journal/turnLeft.
		display.leftTurnButton = TurnButton("TurnLeft", -8.5f, TurnPage.pageTurn.Left, click);
		display.rightTurnButton = TurnButton("TurnRight", 8.5f, TurnPage.pageTurn.Right, click);
		var close = Obj("CloseJournal", journal, 9, 2, 6.5f, 1, 0.1f, 1, "closebutton", hud, true).AddComponent<CloseJournalButton>();
		close.m_hudClick = click;
		close.m_normal = Tex("closebutton");
		close.m_hover = Tex("closebuttonhover");
		display.closeButton = close.gameObject;

		// The popup starts small; Open scales x and z by ten to 8.7 by 5.5, and y stays 0.66.
		var popup = Obj("EscapePopup", null, 100, 15, 0, 0.87f, 0.66f, 0.55f, "escapepopup", hud, true);
		popup.AddComponent<EscapePopup>();
		Event(popup, "Open", iTweenEvent.TweenType.ScaleTo, "scale", V(8.7f, 0.66f, 5.5f), "time", 0.3f);
		Event(popup, "Close", iTweenEvent.TweenType.ScaleTo, "scale", V(0.87f, 0.66f, 0.55f), "time", 0.3f, "oncomplete", "OnClosed");
		var yes = Obj("YesButton", popup, -0.2f, 1, -0.2f, 0.3f, 1, 0.2f, "yes", hud, true).AddComponent<EscapePopupYesButton>();
		yes.regularTexture = Tex("yes");
		yes.highlightTexture = Tex("yeshover");
		var no = Obj("NoButton", popup, 0.2f, 1, -0.2f, 0.3f, 1, 0.2f, "no", hud, true).AddComponent<EscapePopupNoButton>();
		no.regularTexture = Tex("no");
		no.highlightTexture = Tex("nohover");
	}

	static GameObject TurnButton(string name, float x, TurnPage.pageTurn direction, AudioSource click)
	{
		var turn = Obj(name, journal, x, 2, -6, 1, 0.1f, 1, "Journal/turn" + direction, hud, true).AddComponent<TurnPage>();
		turn.turnDirection = direction;
		turn.m_hudClick = click;
		turn.m_normal = Tex("Journal/turn" + direction);
		turn.m_hover = Tex("Journal/turn" + direction + "hover");
		return turn.gameObject;
	}

	static GameObject BuildBackgroundGarden(GameObject mainCloud)
	{
		var garden = Obj("BackgroundGarden", mainCloud, 0, -3, 5.5f, 1, 1, 1);
		for (int i = 0; i < 3; i++)
		{
			// Three plants for the first three helpers at x -5, 0 and 5; xPos steps by 0.25 and
			// the texture shows a quarter of the sheet each way.
			var plant = Obj("GardenPlant" + i, garden, -5 + 5 * i, 0, 0, 1.5f, 0.1f, 1.5f, "Garden/gardenplants").AddComponent<GardenPlant>();
			plant.plantType = Type(helpers[i]);
			plant.thresholds = new[] { 10f, 50f, 150f };
			plant.xPos = 0.25f * i;
			plant.renderer.sharedMaterial.mainTextureScale = new Vector2(0.25f, 0.25f);
		}
		for (int i = 0; i < 2; i++)
		{
			// Two bugs at x -3 and 3, y 10, with thresholds 30 and 60 and colour index 0 and 1.
			var bug = Obj("Bug" + i, garden, -3 + 6 * i, 10, 1, 1, 1, 1).AddComponent<GardenPlant>();
			bug.isAPlant = false;
			bug.thresholds = new[] { 30f + 30 * i };
			bug.bugColorIndex = i;
			var sprite = Obj("BugSprite", bug.gameObject, 0, 0, 0, 0.6f, 0.1f, 0.6f, "bugfly_whitebase");
			sprite.AddComponent<FadeIn>();
			sprite.AddComponent<BugAnimationController>();
			var glow = Obj("BugGlow", sprite, 0, 1, 0, 1.5f, 1, 1.5f, "bugglow");
			// The glow's own material starts with alpha 0.
			glow.renderer.sharedMaterial.SetColor("_TintColor", new Color(1, 1, 1, 0));
			glow.AddComponent<FakeIntensityGlowBug>();
		}
		return garden;
	}

	static SeasonChange BuildSeasons(GardenController main)
	{
		// Ground and seasons sit below the main garden at z 40, at y -10 and -8.
		var ground = Obj("Ground", null, 0, -10, 40, 1, 1, 1).AddComponent<GroundLayer>();
		ground.m_normalGround = Obj("NormalGround", ground.gameObject, 0, 0, 0, 20, 0.1f, 15, "ground");
		ground.m_winterGround = Obj("WinterGround", ground.gameObject, 0, 0.1f, 0, 20, 0.1f, 15, "winterground");
		var seasons = Obj("Seasons", null, 0, -8, 40, 1, 1, 1).AddComponent<SeasonChange>();
		seasons.m_ground = ground;
		seasons.m_gardenController = main;
		seasons.parallaxLayerDescriptors = new[] { "far", "near" };
		seasons.texScales = new[] { 1f, 2f };
		seasons.parallaxLayers = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Index 0 is far, 1 near: the near layer sits higher (y 1) at z 5.5, scrolls at 0.02
			// against far's 0.01, and has texture scale 2.
			var layer = Obj("Parallax" + seasons.parallaxLayerDescriptors[i], seasons.gameObject, 0, i, 6.5f - i, 20, 0.1f, 2, "Backgrounds/springparallax" + seasons.parallaxLayerDescriptors[i]);
			layer.AddComponent<ShiftTextureOffset>().textureFinders = new[] { "_TexMat1", "_TexMat2" };
			layer.GetComponent<ShiftTextureOffset>().speed = 0.01f * (i + 1);
			seasons.parallaxLayers[i] = layer;
		}
		// By Season: none, winter, spring, summer, autumn.
		seasons.seasonSkyColors = new[] { Color.black, new Color(0.7f, 0.8f, 0.9f), new Color(0.6f, 0.85f, 1f), new Color(0.4f, 0.7f, 1f), new Color(0.9f, 0.7f, 0.5f) };
		return seasons;
	}

	static void BuildDecorations(GameObject mainCloud, GameObject tutorialCloud)
	{
		// Sun and stars flank the main cloud at x -8.5 and 8.5, z 6.5, below the soil.
		Obj("Sun", mainCloud, -8.5f, -2, 6.5f, 1.5f, 0.1f, 1.5f, "sun").AddComponent<RotateObject>();
		Obj("Stars", mainCloud, 8.5f, -2, 6.5f, 1.5f, 0.1f, 1.5f, "star1").AddComponent<TextureFlicker>().textures = new[] { Tex("star1"), Tex("star2") };
		var glow = Obj("CloudGlow", mainCloud, 0, -1, 7, 6, 0.1f, 1, "cloudglow");
		glow.renderer.sharedMaterial.SetColor("_TintColor", new Color(1, 1, 1, 0.1f));
		glow.AddComponent<FakeIntensityGlow>();
		var light = Obj("CloudLight", mainCloud, 0, 5, 0, 1, 1, 1);
		light.AddComponent<Light>();
		light.AddComponent<IntensityGlow>();
		var sparkle = Obj("Sparkle", tutorialCloud, -8.5f, 2, -6.5f, 1.5f, 0.1f, 1, "sparkle");
		sparkle.renderer.sharedMaterial.SetColor("_TintColor", new Color(1, 1, 1, 1));
		sparkle.AddComponent<FadeOut>();
	}

	/// <summary>The effect prefabs and the timer mask the scripts load by path.</summary>
	static void BuildResources()
	{
		// Two passes, plain and Tutorial, each registering four directional good influences and
		// three bad ones: 14 prefabs in all.
		foreach (var suffix in new[] { "", "Tutorial" })
		{
			foreach (var way in new[] { "Up", "Down", "Left", "Right" })
			{
				// Names join the direction and suffix, e.g. GoodInfluenceLeftTutorial.
				var influence = Obj("GoodInfluence" + way + suffix, null, 0, 0.5f, 0, 0.6f, 0.1f, 0.6f, "Effects/goodinfluence");
				influence.AddComponent<ParticleSystem>();
				Engine.Register(influence.name, influence);
			}
			foreach (var bad in new[] { "BadInfluenceShadowsGray", "BadInfluenceSpikes", "BadInfluenceShadows" })
				Engine.Register(bad + suffix, Obj(bad + suffix, null, 0, 0.5f, 0, 1.6f, 0.1f, 1.6f, "Effects/" + bad.ToLower()));
		}
		for (int i = 0; i < helpers.Length; i++)
			for (int n = 1; n <= (helpers[i] == "Courage" ? 3 : helpers[i] == "Generosity" ? 3 : 2); n++)
			{
				string path = "Plants/GlowAndRainPrefabs/" + helpers[i] + n;
				Engine.Register(path, Obj(helpers[i] + n, null, 0, 0.3f, 0, 1, 1, 1, "Plants/GlowAndRain/" + helpers[i] + n));
			}
		// A material, not an object, is registered under the mask's path.
		Engine.Register("HUD/Timer/timerforegroundmask", Mat("HUD/Timer/timerforegroundmask"));
	}
}
