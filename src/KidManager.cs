/*
 * Grows the kid on screen as the game timer runs. Awake shows only the baby and makes the crawl
 * and toddle objects transparent and hidden. Update fades crawl in past 25% of the time limit,
 * then toddle past 45%. Once toddle is shown, it instead reveals a toddle accessory for each score
 * type whose score reaches its first threshold.
 */
using UnityEngine;
using System.Collections.Generic;
using TorviVia.NaturalLanguage;

[System.Serializable]
public class ScoreThreshold {
  public ScoreKeeper.ScoreType scoreType;
  public float threshold1;
  public float threshold2;
  public float threshold3;
}

public class KidManager : MonoBehaviour {
	public GameObject baby;
	public GameObject crawl;
	public GameObject toddle;

  public ScoreKeeper scoreKeeper;
  public GameTimer timer;

  public List<ScoreThreshold> scoreThresholds = new List<ScoreThreshold>();

  /// <summary>
  /// Both values are fractions of the time limit that has elapsed, not of the time remaining.
  /// </summary>
  float changeToCrawlPercent = 0.25f;
  float changeToToddlePercent = 0.45f;

	/// <summary>
	/// Called by iTween when the toddle fade ends. It sets every accessory child back to
	/// transparent and hidden, whatever the fade did to them.
	/// </summary>
	public void OnFadeInComplete(){
		foreach(Transform child in toddle.transform)
		{
			child.gameObject.renderer.material.color = new Color(1f,1f,1f,0f);
			child.gameObject.renderer.enabled = false;
		}
	}

	public void Awake(){
		foreach(Transform child in toddle.transform)
		{
			child.gameObject.renderer.material.color = new Color(1f,1f,1f,0f);
			child.gameObject.renderer.enabled = false;
		}
		toddle.renderer.enabled = false;
		crawl.renderer.enabled = false;
		foreach(Transform child in transform)
		{
      if (child.GetComponent<Renderer>() != null) child.renderer.material.color = new Color(1f,1f,1f,0f);
		}

		foreach(Transform child in baby.transform)
		{
			child.gameObject.renderer.material.color = new Color(1f,1f,1f,1f);
			child.gameObject.renderer.enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
    // Nothing changes before the timer starts or after time runs out.
    if (!timer.started || timer.secondsRemaining <= 0) return;

    // After toddle appears, only accessories update. Children that are already enabled are
    // skipped, so each fade-in plays once.
    if (toddle.renderer.enabled) {
      scoreThresholds.Each((st) => {
        if (scoreKeeper.GetScoreFor(st.scoreType) >= st.threshold1) {
          GameObject go = toddle.transform.Find(st.scoreType.ToString()).gameObject;
          if (go.renderer.enabled) return;
          go.renderer.enabled = true;
          if (toddle.active) iTweenEvent.GetEvent(go, "FadeInAccessory").Play();
        }
      });
      return;
    }

    // Fraction of the time limit that has passed. For a 10-minute limit with 450 s left: 1 -
    // 450/600 = 0.25, which is not yet above the crawl mark.
    float percentComplete = 1 - (timer.secondsRemaining / (timer.m_timeLimitMinutes * 60));
    // Because of the else-if, the toddle branch runs only after crawl is enabled. Once toddle is
    // enabled, the early return above keeps either fade from starting again.
    if (percentComplete > changeToCrawlPercent && !crawl.renderer.enabled) {
      crawl.renderer.enabled = true;
  		iTween.FadeTo(crawl, iTween.Hash("alpha", 1f, "time", 2f, "includechildren", true));
      iTween.FadeTo(baby,	iTween.Hash("alpha", 0f, "time", 2f, "includechildren", true));
    } else if (percentComplete > changeToToddlePercent) {
      toddle.renderer.enabled = true;
      iTween.FadeTo(toddle, iTween.Hash("alpha", 1f, "time", 2f, "oncompletetarget", gameObject, "oncomplete", "OnFadeInComplete"));
      iTween.FadeTo(crawl,	iTween.Hash("alpha", 0f, "time", 2f, "includechildren", true));
    }
	}
}
