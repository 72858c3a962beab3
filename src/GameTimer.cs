/*
 * Counts down a time limit from BeginGame and shows progress on four quarter wedges. Each frame
 * Update works out the remaining seconds from Time.time, the start time and any time added, plays
 * a tick sound once when 5.7 s remain, and calls EndGame at zero. Until then it updates the
 * wedges. EndGame tells the garden controller the game is over and hides the timer, and the
 * gameEnded flag makes sure this happens once.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {
    public GameObject TimerObject;
    public TimeWedge m_topleft;
    public TimeWedge m_topright;
    public TimeWedge m_bottomleft;
    public TimeWedge m_bottomright;

    public float m_timeLimitMinutes = 1;
    public GardenController gardenController;

    private float m_secondsRemaining;
    public float secondsRemaining
    {
        get
        {
            return m_secondsRemaining;
        }
        set
        {
            m_secondsRemaining = value;
        }
    }

    private float m_startTime;
    public float startTime
    {
        get
        {
            return m_startTime;
        }
        set
        {
            m_startTime = value;
        }
    }

    /// <summary>
    /// Seconds added by AddTime, which push the effective start time later.
    /// </summary>
    private float m_extraTime;

    private bool m_started;
    public bool started
    {
        get
        {
            return m_started;
        }
    }

    public AudioSource m_timerTickSound;
    private bool tickSoundStarted = false;

    public void Awake()
    {
        // The timer stays hidden until BeginGame reactivates it.
        TimerObject.SetActiveRecursively(false);
    }

    public void BeginGame()
    {
        TimerObject.SetActiveRecursively(true);
        gardenController.BeginGame();
        m_started = true;
        m_startTime = Time.time;
        m_extraTime = 0;
        // Clearing gameEnded lets a later BeginGame run and end a new round.
        gameEnded = false;
    }

    public void AddTime(float time) {
        m_extraTime += time;
    }

    bool gameEnded = false;

    void Update()
    {
        if (m_started)
        {
            // With a 1-minute limit, a start at 10 s, 5 s added and Time.time at 40, this gives 60
            // - (40 - 15) = 35.
            m_secondsRemaining = m_timeLimitMinutes * 60 - (Time.time - (m_startTime + m_extraTime));
            if (m_secondsRemaining <= 5.7f && !tickSoundStarted)
            {
                m_timerTickSound.Play();
                tickSoundStarted = true;
            }
            if (m_secondsRemaining <= 0)
            {
                // Update keeps running after the end; gameEnded stops EndGame from firing again
                // each frame.
                if (!gameEnded) EndGame();
                return;
            }
            else
            {
                UpdateWedgeStates();
            }
        }
    }

    void EndGame() {
        gameEnded = true;
        gardenController.EndGame();
        TimerObject.SetActiveRecursively(false);
    }

    void UpdateWedgeStates() {
        float timeLimitSeconds = m_timeLimitMinutes * 60;
        // Added time can push the remaining seconds above the limit, so the value is clamped to
        // keep the wedges in range.
        float secondsRemaining = m_secondsRemaining > timeLimitSeconds ? timeLimitSeconds : m_secondsRemaining;
        // The angle within the current quarter: with a limit of 60 and 50 s left, 10 s have
        // passed, giving 60° of 360 and 60 mod 90 = 60.
        float wedgeRotation = ((timeLimitSeconds - secondsRemaining) * 360) / timeLimitSeconds % 90;
        // Under a quarter left, the top-left wedge carries the rotation; the quarters are used up
        // in the order top-right, bottom-right, bottom-left, top-left.
        if (0 <= m_secondsRemaining && secondsRemaining < timeLimitSeconds * 0.25) 
        {
            m_topleft.SetState(true, "foreground", wedgeRotation);

            m_topright.SetState(true, "background", 0);

            m_bottomleft.SetState(false, "background", 0);
            
            m_bottomright.SetState(false, "background", 0);
        }
        else if (timeLimitSeconds * 0.25 <= secondsRemaining && secondsRemaining < timeLimitSeconds * 0.50)
        {
            m_topleft.SetState(true, "foreground", 0);

            m_topright.SetState(true, "background", 0);
            
            m_bottomleft.SetState(true, "foreground", wedgeRotation);

            m_bottomright.SetState(false, "background", 0);
        }
        else if (timeLimitSeconds * 0.50 <= secondsRemaining && secondsRemaining < timeLimitSeconds * 0.75)
        {
            m_topleft.SetState(true, "foreground", 0);

            m_topright.SetState(true, "background", 0);
            
            m_bottomleft.SetState(true, "foreground", 0);

            m_bottomright.SetState(true, "foreground", wedgeRotation);
        }
        else if (timeLimitSeconds * 0.75 <= secondsRemaining)
        {
            m_topleft.SetState(true, "foreground", 0);

            m_topright.SetState(true, "foreground", wedgeRotation);
            
            m_bottomleft.SetState(true, "foreground", 0);

            m_bottomright.SetState(true, "foreground", 0);
        }
    }
}
