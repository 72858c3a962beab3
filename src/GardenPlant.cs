/*
 * Scrolls decorative plants and bugs along local x from xMin toward xMax, jumping back to xMin at
 * the end. A plant stays hidden until it reaches xMax, then shows the spritesheet row for the
 * highest threshold its ScoreKeeper score exceeds. A bug fades in once the total score passes
 * thresholds[0]. Reset, which GardenController.BeginGame calls, hides both kinds and moves each
 * bug on to the next color.
 */
using UnityEngine;
using System.Collections.Generic;
using TorviVia.NaturalLanguage;

public class GardenPlant : MonoBehaviour
{
    private float xMax = 7.0f;
    private float xMin = -7.0f;
    private float speed = 0.26f;
    private float bugSpeed;
    public bool isAPlant = true;
    public ScoreKeeper scoreKeeper;
    public ScoreKeeper.ScoreType plantType;
    public float[] thresholds;
    public float xPos;
    bool passedThreshold = false;
    /// <summary>
    /// Alpha is 0 in these entries and is replaced with 1 wherever a color is applied;
    /// bugColorIndex must be below the list's count of seven when Start runs.
    /// </summary>
    private List<Color> bugColors = new List<Color> {
        new Color(94.0f/255.0f, 235.0f/255.0f, 247.0f/255.0f, 0.0f),
        new Color(0.0f, 173.0f/255.0f, 21.0f/255.0f,0.0f),
        new Color(1.0f, 198.0f/255.0f, 0.0f, 0.0f),
        new Color(86.0f/255.0f, 86.0f/255.0f, 251.0f/255.0f,0.0f),
        new Color(1.0f, 61.0f/255.0f, 212.0f/255.0f, 0.0f),
        new Color(253.0f/255.0f, 83.0f/255.0f, 0.0f, 0.0f),
        new Color(0.0f,105.0f/255.0f,1.0f, 0.0f),
    };
    public Color bugColor;

    public int bugColorIndex;
    private Renderer bugRenderer;
    private Renderer bugGlowRenderer;
    public void Start() {
        if (isAPlant) {
            renderer.enabled = false;
        } else {
            bugColor = bugColors[bugColorIndex];
            bugRenderer = transform.GetComponentInChildren<Renderer>();
            bugRenderer.material.SetColor("_Color", new Color(bugColor.r, bugColor.g, bugColor.b, 1));
            bugRenderer.enabled = false;
            bugGlowRenderer = bugRenderer.GetComponentInChildren<FakeIntensityGlowBug>().gameObject.renderer;
            bugGlowRenderer.material.SetColor("_TintColor", new Color(bugColor.r, bugColor.g, bugColor.b, 1));
            bugGlowRenderer.enabled = false;
        }
        // When no ScoreKeeper was assigned, one is looked up by scene path.
        if (scoreKeeper == null) {
            scoreKeeper = GameObject.Find("CloudStuff/CloudSoil").GetComponent<ScoreKeeper>();
        }
    }

    public void Reset() {
        if (isAPlant) {
            renderer.material.SetTextureOffset("_MainTex", new Vector2(xPos, 0));
            renderer.enabled = false;
        } else {
            // Wraps after the seventh color, so successive games cycle through every color.
            bugColorIndex++;
            if (bugColorIndex >= bugColors.Count) {
                bugColorIndex = 0;    
            }
            bugColor = bugColors[bugColorIndex];
            bugRenderer.material.SetColor("_Color", new Color(bugColor.r, bugColor.g, bugColor.b, 1));
            bugGlowRenderer.material.SetColor("_TintColor", new Color(bugColor.r, bugColor.g, bugColor.b, 1));
            bugRenderer.enabled = false;
            bugGlowRenderer.renderer.enabled = false;
            // Cleared so the bug can fade in again in the next game.
            passedThreshold = false;
        }

    }
    void Update() {
        bool end = transform.localPosition.x >= xMax;

        if (end && isAPlant) {
           float score = scoreKeeper.GetScoreFor(plantType);
           // Thresholds are tested in order, and each passing one overwrites the offset, so the
           // last passing index wins; with mainTextureScale.y of 0.25 and i = 0, the offset is 1 -
           // 0.5 = 0.5.
           thresholds.EachWithIndex((threshold,i) => {
               if (score > threshold) {
                   renderer.enabled = true;
                   float fireOffset = 1f - renderer.material.mainTextureScale.y * (i+2);
                   renderer.material.SetTextureOffset("_MainTex", new Vector2(xPos, fireOffset));
               }
           });
        } else if (!isAPlant && scoreKeeper.TotalScore > thresholds[0] && !passedThreshold) {
            bugRenderer.enabled = true;
            Color col = bugRenderer.material.GetColor("_Color");
            bugRenderer.material.SetColor("_Color", new Color(col.r, col.g, col.b, 0));
            bugRenderer.GetComponent<FadeIn>().SetColorName("_Color");
            bugRenderer.GetComponent<FadeIn>().Play();
            bugGlowRenderer.enabled = true;
            bugGlowRenderer.gameObject.GetComponent<FakeIntensityGlowBug>().Play();
            passedThreshold = true;
        }

        // At the end, the object jumps to xMin in the same frame instead of moving.
        float newX = end ? xMin : transform.localPosition.x + (isAPlant ? this.speed : this.bugSpeed) * Time.deltaTime;

        transform.localPosition = new Vector3(newX, transform.localPosition.y, transform.localPosition.z);
    }
}
