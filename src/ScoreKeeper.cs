/*
 * Keeps a running total for each attribute and a grand total. AddAttribute adds to both, then uses
 * grand-total bands to ask SeasonChange for a season and set the energy meter. ClearScores zeroes
 * everything and returns to spring. SeasonChange ignores a request for the season it already
 * shows, so repeating a change on each call is harmless.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ScoreKeeper : MonoBehaviour
{
    public enum ScoreType
    {
        none, ambition, generosity, courage, creativity, intelligence, wisdom, patience, love, altruism, spirituality
    }
    /// <summary>
    /// Start seeds one zero entry per ScoreType except none.
    /// </summary>
    private Dictionary<ScoreType, float> m_totals;
    private float m_totalScore;
    public SeasonChange seasons;
    public EnergyMeter energy;

    public float TotalScore
    {
        get { return m_totalScore; }
    }
    public Dictionary<ScoreType, float> totals
    {
        get { return m_totals; }
    }

    void Start()
    {
        m_totals = new Dictionary<ScoreType, float>();
        foreach (ScoreType scoreType in Enum.GetValues(typeof(ScoreType)))
        {
            if (scoreType != ScoreType.none)
            {
                m_totals.Add(scoreType, 0);
            }
        }
    }

    public bool NearSeasonChange
    {
        get
        {
            // True in the open band just below each season threshold: 40–60, 850–900, 2200–2400
            // and 7500–8000.
            return (m_totalScore > 40 && m_totalScore < 60) || (m_totalScore > 7500 && m_totalScore < 8000) || (m_totalScore > 2200 && m_totalScore < 2400) || (m_totalScore > 850 && m_totalScore < 900);
        }
    }
	
	public void ClearScores()
	{
		m_totals.Clear();
        foreach (ScoreType scoreType in Enum.GetValues(typeof(ScoreType)))
        {
            if (scoreType != ScoreType.none)
            {
                m_totals.Add(scoreType, 0);
            }
        }
        m_totalScore = 0;

        seasons.ChangeSeason(Season.winter, Season.spring);
        energy.Reset();
	}

    // great for debugging
    public float GetScoreFor(ScoreType type)
    {
        // none is never seeded, so it reads 0 until AddAttribute adds it.
        if (m_totals.ContainsKey(type))
        {
            return m_totals[type];
        }
        return 0;
    }

    public void AddAttribute(ScoreType type, float amount)
    {
        m_totalScore += amount;
        // Bands are checked from highest down. A total of 1000 falls in the 900 band and moves
        // summer to autumn; past 8000 the cycle goes back to spring with no meter change.
        if (m_totalScore > 8000)
        {
            seasons.ChangeSeason(Season.winter, Season.spring);
        }
        else if (m_totalScore > 2400)
        {
            seasons.ChangeSeason(Season.autumn, Season.winter);
            energy.SetMeter(Season.winter);
        }
        else if (m_totalScore > 900)
        {
            seasons.ChangeSeason(Season.summer, Season.autumn);
            energy.SetMeter(Season.autumn);
        }
        else if (m_totalScore > 60)
        {
            seasons.ChangeSeason(Season.spring, Season.summer);
            energy.SetMeter(Season.summer);
        }
        if(m_totals.ContainsKey(type))
        {
            m_totals[type] += amount;
        }
        else
        {
            // Only reached for a type not seeded, such as none.
            m_totals.Add(type, amount);
        }
    }
}
