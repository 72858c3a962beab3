/*
 * Shows a paged journal of plant types and growth stages, marking each entry as discovered or not
 * from PlayerPrefs. Start builds two lists: the 18 entry slots found in the scene, and one
 * "Name-level" string for each stage of each plant type. DisplayPlants then fills the slots from
 * the current page's part of that list. A page turn first disables the buttons, changes
 * pageNumber, fades one page out and plays the iTween turn events. The mid-turn methods then
 * restore the page scale, redraw and fade the other page in, and the end-turn methods re-enable
 * the buttons for the new page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorviVia.NaturalLanguage;

public class DisplayPlantJournal : MonoBehaviour {

    public PlantDictionary plantDictionary;

    public Color undiscoveredBackgroundColor;

    /// <summary>
    /// Plant names in display order; each must equal a plantName in plantDictionary.plants, or the
    /// First lookup in Start throws.
    /// </summary>
    List<string> plantTypes;
    List<GameObject> plantEntries;
    /// <summary>
    /// One "Name-level" string per growth stage; the same string is the PlayerPrefs key checked for
    /// discovery.
    /// </summary>
    List<string> plantTypesAndLevels;

    /// <summary>
    /// Only ever moved between 0 and 2 by the turn methods, so there are at most three spreads of
    /// 18 entries.
    /// </summary>
    public int pageNumber;

    public GameObject rightPage;
    public GameObject leftPage;

    /// <summary>
    /// Captured in Awake so the mid-turn methods can put each page back to its original scale after
    /// the turn animation.
    /// </summary>
    Vector3 rightPagePivotScale;
    Vector3 leftPagePivotScale;

    GameObject rightPageClone;
    GameObject leftPageClone;

    public GameObject rightTurnButton;
    public GameObject leftTurnButton;
    public GameObject closeButton;

    FadeIn leftPageFade;
    FadeIn rightPageFade;

    public AudioSource PageSounds;
    public AudioClip PageTurnLeft;
    public AudioClip PageTurnRight;

    public DisplayPlantJournal() {
        this.plantTypes = new List<string> {
        "Altruism", "Ambition", "Courage", "Creativity",
        "Generosity", "Intelligence", "Love", "Patience", "Spirituality", "Wisdom" };
        this.plantEntries = new List<GameObject>();
        this.plantTypesAndLevels = new List<string>();
    }

    void Awake() {
        rightPagePivotScale = rightPage.transform.localScale;
        leftPagePivotScale = leftPage.transform.localScale;
        leftPageFade = leftPage.GetComponent<FadeIn>();
        rightPageFade = rightPage.GetComponent<FadeIn>();
    }

    void Start() {
        // Slot index i in DisplayPlants follows this lookup order: 0–8 are the Page1 entries and
        // 9–17 are the Page2 entries.
        1.UpTo(2, (i) => {
            0.UpTo(8, (j) => {
                plantEntries.Add(this.transform.Find("Page" + i + "Pivot/Page" + i + "/Entry" + j).gameObject); // populates in order of Page1Entry0 -> Page1Entry8 -> Page2Entry0 -> Page2Entry8
            });
        });

        // A type whose definition has totalStages 3 adds "Love-1", "Love-2" and "Love-3" in turn,
        // so entries appear grouped by type, then by stage.
        this.plantTypes.Each(type => {
            var plantDef = this.plantDictionary.plants.First(pd => pd.plantName == type);
            1.UpTo(plantDef.totalStages, i => {
                plantTypesAndLevels.Add(type + "-" + i);
            });
        });

        SetBackgroundHues();
        DisplayPlants();
        rightTurnButton.active = pageNumber < 2;
        leftTurnButton.active = pageNumber > 0;
        closeButton.active = true;
    }

    public void TurnPageLeft() {
        if (pageNumber <= 0) return;

        // All three buttons stay off until an end-turn method runs, so a second turn or a close
        // cannot start during the animation.
        rightTurnButton.active = false;
        leftTurnButton.active = false;
        closeButton.active = false;

        // The page number changes before the animation, so the DisplayPlants call in the mid-turn
        // method already draws the new page.
        pageNumber--;
        // Forcing a negative step makes FadeIn fade this page out, whatever sign the last fade-in
        // left behind.
        rightPageFade.fadeAmount = -Mathf.Abs(rightPageFade.fadeAmount);
        rightPageFade.DelayAndPlay(0.8f);
        PageSounds.clip = PageTurnLeft;
        // The sound waits the same 0.8 s as the page fade, so both start together.
        StartCoroutine(WaitAndPlay());

        iTweenEvent.GetEvent(rightPage, "LeftPageTurn").Play();
        iTweenEvent.GetEvent (leftPage, "LeftPageTurn").Play();
    }

    IEnumerator WaitAndPlay(){
        yield return new WaitForSeconds(.8f);
        PageSounds.Play();
    }

    public void TurnPageRight() {
        if (pageNumber >= 2) return;

        rightTurnButton.active = false;
        leftTurnButton.active = false;
        closeButton.active = false;

        pageNumber++;
        leftPageFade.fadeAmount = -Mathf.Abs(leftPageFade.fadeAmount);
        leftPageFade.DelayAndPlay(0.8f);
        PageSounds.clip = PageTurnRight;
        StartCoroutine(WaitAndPlay());

        iTweenEvent.GetEvent(rightPage, "RightPageTurn").Play();
        iTweenEvent.GetEvent (leftPage, "RightPageTurn").Play();
    }

    void DisplayPlants() {
        SetBackgroundHues();

        // Each page holds 18 slots, so page 1 shows list indexes 18 through 35.
        int startIndex = pageNumber * 18;

        0.UpTo(17, (i) => {
            // Slots past the end of the list are hidden, which leaves the last page partly empty.
            if (plantTypesAndLevels.Count() <= (startIndex + i)) {
                plantEntries[i].SetActiveRecursively(false);
            } else {
                plantEntries[i].SetActiveRecursively(true);

                var nextPlantTypeAndLevel = plantTypesAndLevels[startIndex + i];

                // Parsing relies on plant names containing no '-', because index 1 must be the
                // level.
                string plantName = nextPlantTypeAndLevel.Split(new[] { '-' })[0];
                int plantLevel = Convert.ToInt32(nextPlantTypeAndLevel.Split(new[] { '-' })[1]);

                var plantTile = plantEntries[i].transform.Find("Plant").gameObject;
                var plantDef = this.plantDictionary.plants.First(pd => pd.plantName == plantName);
                float plantOffsetX = plantDef.plantSpritesheetXPosition;
                // Rows are counted down from the top of the sheet: with a texture scale of 0.25 in
                // y, level 1 gives offset 0.75 and level 2 gives 0.5.
                float plantOffsetY = 1.0f - (plantDef.plantGridMaterial.mainTextureScale.y * plantLevel);
                plantTile.renderer.material.SetTextureOffset("_MainTex", new Vector2(plantOffsetX, plantOffsetY));

                // Check if the player has this plant discovered
                bool plantDiscovered = PlayerPrefs.HasKey(nextPlantTypeAndLevel) && PlayerPrefs.GetInt(nextPlantTypeAndLevel) > 0;

                plantEntries[i].transform.Find("QuestionMark").gameObject.active = !plantDiscovered;

                if (!plantDiscovered) {
                    // A black tint hides the sprite for undiscovered entries. The background
                    // colour set next overrides the random hue, which is why SetBackgroundHues
                    // runs first.
                    plantTile.renderer.material.color = new Color(0, 0, 0);

                    plantEntries[i].transform.Find("Background").renderer.material.color = undiscoveredBackgroundColor;
                } else {
                    plantTile.renderer.material.color = new Color(1, 1, 1);
                }
            }
        });

        // Turn off all names
        this.transform.GetComponentsInChildren<PlantJournalEntry>().Each(pje => pje.DisableAllNames());
    }

    private void SetBackgroundHues() {
        // The starting value of 100 is far outside 0–1, so the first entry never triggers the
        // closeness check.
        float prevHue = 100.0f;
        this.plantEntries.Each(entry => {
            float hue = UnityEngine.Random.Range(0.0f, 1.0f);
            // A hue within 0.1 of the previous one is mirrored, so a previous hue of 0.2 and a new
            // hue of 0.25 become 0.75.
            if (Mathf.Abs(hue - prevHue) < 0.1f) {
                hue = 1 - hue;
            }
            HSBColor color = new HSBColor(hue, 0.235f, 1.0f);
            entry.transform.Find("Background").renderer.material.color = color.ToColor();
            prevHue = hue;
        });
    }

    public void LeftPageMidTurn() {
        // The scale is restored before the redraw. DisplayPlants reads the pageNumber that
        // TurnPageLeft already lowered.
        leftPage.transform.localScale = leftPagePivotScale;
        DisplayPlants();
        rightPageFade.Reset();
        // The right page is reset to full alpha, and a positive step makes the left page fade back
        // in.
        leftPageFade.fadeAmount = Mathf.Abs(leftPageFade.fadeAmount);
        leftPageFade.Play();
    }

    public void LeftPageEndTurn() {
        // Right turns are allowed only below page 2 and left turns only above page 0.
        this.rightTurnButton.active = pageNumber < 2;
        this.leftTurnButton.active = pageNumber > 0;
        this.closeButton.active = true;
    }

    public void RightPageMidTurn() {
        rightPage.transform.localScale = rightPagePivotScale;
        DisplayPlants();
        leftPageFade.Reset();
        rightPageFade.fadeAmount = Mathf.Abs(rightPageFade.fadeAmount);
        rightPageFade.Play();
    }

    public void RightPageEndTurn() {
        this.rightTurnButton.active = pageNumber < 2;
        this.leftTurnButton.active = pageNumber > 0;
        this.closeButton.active = true;
    }

    public void OpenStart() {
        DisplayPlants();
    }
}
