/*
 * Runs the end-of-game results screen. Display fades in the background, and
 * BackgroundFadeInComplete then fills three portrait frames with the three highest-scoring
 * attributes, sets each decoration plant's texture by score tier and shows the buttons. Clicking a
 * frame calls ClickedFrame, which opens a popup; the opening and open flags, set by ClickedFrame
 * and PopupOpenComplete, let Update close it on the next click. forMomMode chooses the popup text
 * set and whether the to-mom button appears.
 */
using UnityEngine;
using System;
using System.Linq;
using TorviVia.NaturalLanguage;

public class ResultsPage : MonoBehaviour
{
    public GameObject background;
    private GameObject resultKidBase;
    public GameObject kidDecorations;
    public GameObject plantPortraitFrames;
    public KidManager kidManager;
    public ScoreKeeper scoreKeeper;
    public GameObject replayButton;
    public GameObject creditsButton;
    public GameObject plantJournalButton;
    public GameObject toMomButton;
    public GameObject resultsPopup;
    private Vector3 resultsPopupScale;
    private bool resultsPopupOpen;
    private bool resultsPopupOpening;
    public PlantDictionary plantDictionary;

    public bool forMomMode = true;

    private void Start()
    {
        resultKidBase = transform.Find("KidResults").gameObject;
        // The scale is saved so PopupCloseComplete can restore it after the close tween has
        // changed it.
        resultsPopupScale = resultsPopup.transform.localScale;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Closing needs the popup fully open and not mid-opening, so the click that opened it
            // cannot close it in the same frame.
            if (!resultsPopupOpening && resultsPopupOpen)
            {
                iTweenEvent.GetEvent(resultsPopup, "Close").Play();
            }
        }
    }

    public void Display()
    {
        background.active = true;
        // Alpha starts at zero so the FadeIn tween begins from fully transparent.
        background.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        iTweenEvent.GetEvent(background, "FadeIn").Play();
    }

    public void OnEnable()
    {
        // Hides the to-mom button and its children whenever the page is enabled outside mom mode.
        if (!forMomMode)
        {
            toMomButton.SetActiveRecursively(false);
        }
    }

    public void BackgroundFadeInComplete()
    {
        resultKidBase.active = true;

        plantPortraitFrames.SetActiveRecursively(true);

        // get the top 3 attributes
        var topScores = scoreKeeper.totals.OrderByDescending(entry => entry.Value).Select(entry => entry.Key).Take(3).ToList<ScoreKeeper.ScoreType>();

        // set material of each to portrait
        var plantTextures = topScores.Select(topScore => Resources.Load(string.Format("Plants/Portraits/{0}", topScore.ToString())) as Texture2D);

        // Frames are named Frame1 to Frame3 while i counts from zero, so the highest score fills
        // Frame1.
        plantTextures.EachWithIndex((plantTex, i) =>
        {
            var plantFrame = plantPortraitFrames.transform.FindChild(string.Format("Frame{0}", i + 1));
            plantFrame.Find("Portrait").renderer.material.SetTexture("_MainTex", plantTex);
            ClickableFrame frame = plantFrame.GetComponent<ClickableFrame>();
            frame.attributeType = topScores[i];
            // The score type is recovered by parsing the loaded texture's name, so each portrait
            // asset must be named exactly like its enum member. A zero score hides the frame: if
            // only two attributes scored, Frame3 is turned off.
            var frameScore = scoreKeeper.GetScoreFor((ScoreKeeper.ScoreType)Enum.Parse(typeof(ScoreKeeper.ScoreType), plantTex.name));
            if (Mathf.Approximately(frameScore, 0f))
            {
                plantFrame.gameObject.SetActiveRecursively(false);
            }
        });

        // set material/textures for score indications
        kidDecorations.SetActiveRecursively(true);
        // Tiers are checked from threshold3 down, so the first met wins; with thresholds 10, 50
        // and 100, a score of 60 gets score2Texture and a score of 5 hides the plant.
        kidManager.scoreThresholds.Each(st => {
            // Each decoration child must be named after its score type.
            var plant = kidDecorations.transform.Find(st.scoreType.ToString()).gameObject;
            float score = scoreKeeper.GetScoreFor(st.scoreType);
            if (score >= st.threshold3)
            {
                plant.renderer.material.SetTexture("_MainTex", plantDictionary.GetPlantDefinitionByType(st.scoreType).score3Texture);
            }
            else if (score >= st.threshold2)
            {
                plant.renderer.material.SetTexture("_MainTex", plantDictionary.GetPlantDefinitionByType(st.scoreType).score2Texture);
            }
            else if (score >= st.threshold1)
            {
                plant.renderer.material.SetTexture("_MainTex", plantDictionary.GetPlantDefinitionByType(st.scoreType).score1Texture);
            }
            else
            {
                plant.active = false;
            }
        });

        replayButton.active = true;
        creditsButton.active = true;
        plantJournalButton.active = true;
        // Outside mom mode the to-mom button stays hidden, matching OnEnable.
        if (forMomMode)
        {
            toMomButton.active = true;
        }
    }

    public void ClickedFrame(ScoreKeeper.ScoreType attribute)
    {
        resultsPopup.SetActiveRecursively(true);
        // The texture is loaded by mode and attribute name, for example popupText_courage or
        // momPopupText_courage.
        resultsPopup.transform.FindChild("Text").renderer.material.mainTexture = forMomMode ? Resources.Load(string.Format("momPopupText_{0}", attribute.ToString())) as Texture2D : Resources.Load(string.Format("popupText_{0}", attribute.ToString())) as Texture2D;
        iTweenEvent.GetEvent(resultsPopup, "Open").Play();
        // Stays true until PopupOpenComplete, so Update ignores clicks while the open tween runs.
        resultsPopupOpening = true;
    }

    public void PopupOpenComplete()
    {
        resultsPopupOpen = true;
        resultsPopupOpening = false;
    }

    public void PopupCloseComplete()
    {
        resultsPopupOpen = false;
        // Restores the saved scale before hiding, so the next Open tween starts from the original
        // size.
        resultsPopup.transform.localScale = resultsPopupScale;
        resultsPopup.SetActiveRecursively(false);
    }

    public void Hide()
    {
        background.active = false;
        gameObject.SetActiveRecursively(false);
        // The recursive call also turned this object off; reactivating only the root keeps its
        // children hidden.
        gameObject.active = true;
    }
}
