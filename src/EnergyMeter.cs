/*
 * Tracks an integer energy pool that slowly refills and gains capacity each season, and shows it
 * by sliding a mask and recolouring a bar. Energy is added by AddPercent and by a repeating
 * SlowAddEnergy tick, and is spent through TryDecreaseEnergy. SetMeter raises the capacity and
 * widens the meter when the season changes, and Reset restores the starting values. Update turns
 * the current and maximum energy into a mask position and a colour each frame.
 */
using UnityEngine;
using System.Collections;

public class EnergyMeter : MonoBehaviour {

    public Color m_greenEnergy;
    public Color m_yellowEnergy;
    public Color m_redEnergy;
    public GameObject m_endObject;

    private Season currentSeason; 
    
    /// <summary>
    /// The mask's x distance when the meter is full. Each season change widens it by 1.54, and
    /// Reset restores it.
    /// </summary>
    float maskX = 4.2f;

    Vector3 start;
    Vector3 endObjectStart;

    public GameObject meterBar;
    public GameObject meterMask;
    /// <summary>
    /// The mask's x movement per unit of energy. It is recomputed whenever maskX or max_energy
    /// changes.
    /// </summary>
    float maskMoveX; 

    int max_energy = 50;
    /// <summary>
    /// Holds the initial maximum of 50 so Reset can restore both the capacity and the current
    /// value.
    /// </summary>
    int start_energy;
    int current_energy;
    int energy_increment = 30;

    public AudioSource energyCharge;
    public AudioSource energyUpgrade; 

    /// <summary>
    /// This is an exact comparison, so energy pushed above the maximum counts as not full until
    /// SlowAddEnergy clamps it.
    /// </summary>
    public bool energyFull
    {
        get
        {
            return max_energy == current_energy;
        }
    }

    public float EnergyPercent
    {
        get
        {
            return (float) current_energy / max_energy;
        }
    }

	// Use this for initialization
	void Start () {
        current_energy = max_energy;
        start_energy = max_energy; 
        // Regeneration runs every 4 seconds from the first frame, independently of Update.
        InvokeRepeating("SlowAddEnergy", 0, 4f);

        start = meterMask.transform.localPosition;
        endObjectStart = m_endObject.transform.localPosition; 

        meterMask.transform.localPosition = new Vector3(-maskX, start.y, start.z);

        // Energy e puts the mask at -(maskMoveX * e) + start.x: the maximum gives -maskX and zero
        // gives start.x.
        maskMoveX = (maskX + start.x) / max_energy; 
    }

    public void AddPercent(float percent)
    {
        // With a maximum of 50, a percent of 0.3 adds 15. The result is not capped here, so it can
        // exceed max_energy until the next regeneration tick.
        var addedEnergy = Mathf.RoundToInt(max_energy * percent);

        current_energy += addedEnergy;

        energyCharge.Play();
    }

    public void Reset(){
        current_energy = start_energy;
        max_energy = start_energy;
        maskX = 4.2f;

        meterMask.transform.localPosition = new Vector3(-maskX, start.y, start.z);
        maskMoveX = (maskX + start.x) / max_energy; 

        currentSeason = Season.spring;
        m_endObject.transform.localPosition = endObjectStart; 
    }

    public void RefillAllEnergy()
    {
        current_energy = max_energy;
    }

    public bool HasEnergy(int amount)
    {
        return (current_energy >= amount);
    }

    /// <summary>
    /// Checks and subtracts in one call, so energy never goes below zero and a failed call leaves
    /// it unchanged.
    /// </summary>
    public bool TryDecreaseEnergy(int amount)
    {
        if (current_energy >= amount)
        {
            current_energy -= amount;
            return true;
        }
        return false;
    }

    void SlowAddEnergy()
    {
        if (!energyFull){
            // Each tick adds one more than the season's integer value, so later seasons refill
            // faster.
            current_energy += 1 + (int)currentSeason; 

            if (current_energy > max_energy)
            {
                current_energy = max_energy; 
            }

        }
    }

    public void SetMeter(Season season)
    {
        if (currentSeason == season)
        {
            return;
        }

        // The capacity is computed from the outgoing season's number, because currentSeason is
        // only updated below. An outgoing value of 0 gives a maximum of 30 × 2 = 60.
        var numSeason = (int) currentSeason;

        max_energy = energy_increment * (numSeason + 2);
        current_energy += energy_increment;

        maskX += 1.54f;
        maskMoveX = (maskX + start.x) / max_energy; 

        iTween.MoveBy(m_endObject, iTween.Hash(
            "x", -0.33f,
            "time", 1.5f,
            "easetype", iTween.EaseType.easeInOutBack));

        currentSeason = season;

        StartCoroutine(WaitAndPlaySound()); 

    }

    IEnumerator WaitAndPlaySound(){
        yield return new WaitForSeconds(0.5f); 
        energyUpgrade.Play();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!energyFull) 
        {
            iTween.MoveTo(meterMask, iTween.Hash(
                "x", -(maskMoveX * current_energy) + start.x,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.easeInOutCubic));
            // This ratio equals current/max only when start.x is 0. Below 0.25 the bar turns red,
            // below 0.5 yellow, otherwise green.
            if (maskMoveX * current_energy / maskX < 0.25f)
            {
                iTween.ColorTo(meterBar, iTween.Hash(
                    "color", m_redEnergy,
                    "time", 0.3f,
                    "includechildren", false));
            }
            else if (maskMoveX * current_energy / maskX < 0.5f)
            {
                iTween.ColorTo(meterBar, iTween.Hash(
                    "color", m_yellowEnergy, 
                    "time", 0.3f,
                    "includechildren", false));
            }
            else
            {
                iTween.ColorTo(meterBar, iTween.Hash(
                    "color", m_greenEnergy, 
                    "time", 0.3f,
                    "includechildren", false));
            }
        } else {
            // When full, the colour is set directly rather than tweened, and the mask moves to the
            // full position -maskX.
            meterBar.renderer.material.SetColor("_Color", m_greenEnergy);
            iTween.MoveTo(meterMask, iTween.Hash(
                "x", -maskX,
                "time", 0.5f,
                "islocal", true));
        }
	}
}
