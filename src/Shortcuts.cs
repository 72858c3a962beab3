using System;
using UnityEngine;

public class Shortcuts : MonoBehaviour
{
    public GameObject[] introObjects;
    public GameObject introBird;
    public GameObject introBackground;
    public TutorialSequence tutorial;
    public HUDButton waterButton;
    public HUDButton moveButton;
    public HUDButton removeButton;
    public CharController mom;
    public SoilGrid grid;
    public ButterflyAnimationController butterfly;
    public Transform momStartPoint;
    public ScoreKeeper scoreKeeper;
    public GameTimer gameTimer;

    private float gameTime;

    void Start()
    {
        gameTime = gameTimer.m_timeLimitMinutes;
    }

    void Update()
    {   
        // Outside the editor the method returns at once, so no shortcut works in a built player.
        if (!Application.isEditor) return;

        if (Input.GetKeyDown(KeyCode.S))
        {
            foreach (var introObject in introObjects)
            {
                introObject.active = false;
            }
        }

        // Ends the tutorial early, enabling the three HUD buttons and giving the mom character the
        // soil grid.
        if (Input.GetKeyDown(KeyCode.I))
        {
            tutorial.EndTutorial();
            waterButton.Disabled = false;
            moveButton.Disabled = false;
            removeButton.Disabled = false;
            mom.grid = grid;
        }

        // Skips the intro: hides intro objects, bird and background, enables the buttons, places
        // the mom at the start point unparented, moves the camera to the tutorial's game position
        // and begins the game.
        if (Input.GetKeyDown(KeyCode.P))
        {
            foreach (var introObject in introObjects)
            {
                introObject.active = false;
            }
            introBird.SetActiveRecursively(false);
            introBackground.active = false;
            waterButton.Disabled = false;
            moveButton.Disabled = false;
            removeButton.Disabled = false;
            mom.grid = grid;
            mom.transform.position = momStartPoint.position;
            mom.transform.localScale = momStartPoint.localScale;
            mom.transform.parent = null;
            Camera.main.transform.position = tutorial.mainCameraPosition.position;

            tutorial.BeginGame();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            foreach (var introObject in introObjects)
            {
                introObject.active = false;
            }
            introBird.SetActiveRecursively(false);
            introBackground.active = false;
            waterButton.Disabled = false;
            moveButton.Disabled = false;
            removeButton.Disabled = false;
            mom.grid = grid;
            mom.transform.position = momStartPoint.position;
            mom.transform.localScale = momStartPoint.localScale;
            mom.transform.parent = null;
            Camera.main.transform.position = tutorial.mainCameraPosition.position;
            // 0.01 minutes is 0.6 seconds; secondsRemaining is recomputed as 0.01 × 60 so the
            // short limit applies to the game about to begin.
            gameTimer.m_timeLimitMinutes = 0.01f;
            gameTimer.secondsRemaining = gameTimer.m_timeLimitMinutes * 60f;
            tutorial.BeginGame();
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Puts the butterfly at a fixed local position.
            butterfly.transform.localPosition = new Vector3(-0.54f, 1.3f, 3.7f);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            // Erases every saved PlayerPrefs key, not just this game's progress.
            PlayerPrefs.DeleteAll();
        }

        // Each key adds 30 to one attribute. From zero, two presses give a total of 60, which does
        // not pass the over-60 check; a third gives 90 and moves spring to summer.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.altruism, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.ambition, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.courage, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.creativity, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.generosity, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.intelligence, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.love, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.patience, 30);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.spirituality, 30);
        }
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.wisdom, 30);
        }
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            // Ten calls of 100 each run the season check on each running total: the first call,
            // total 100, moves spring to summer, and the tenth, total 1000, moves summer to
            // autumn.
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.altruism, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.ambition, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.courage, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.creativity, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.generosity, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.intelligence, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.love, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.patience, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.spirituality, 100);
            scoreKeeper.AddAttribute(ScoreKeeper.ScoreType.wisdom, 100);
        }
    }
}
