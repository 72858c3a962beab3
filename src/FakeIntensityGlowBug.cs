/*
 * Fades the _TintColor alpha of child materials between 0 and 0.5. When a fade-in finishes, it
 * starts an endless glow on this object's own renderer. There are two colour settings: colorName
 * drives the fade on every child material, and colorPropertyName drives the glow on this renderer
 * only. The glow runs in FixedUpdate only after StartGlowing has set the glowing flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorviVia.NaturalLanguage;

public class FakeIntensityGlowBug : MonoBehaviour {

	public float upperbound = 0.3f;
	public float lowerbound = 0.0f;
	public float gain = 0.01f;
	public string colorPropertyName = "_TintColor";

    public float fadeAmount = 0.01f;
    float fadeDelay;

    List<Material> materials = new List<Material>();
    string colorName = "_TintColor";

    bool glowing;

	// Use this for initialization
	void Start () {
        materials = transform.GetComponentsInChildren<Renderer>().Where(r => r.material.HasProperty(colorName)).Select(r => r.material).ToList();
	}

    public void SetColorName(string name) {
        colorName = name;
        materials = transform.GetComponentsInChildren<Renderer>().Where(r => r.material.HasProperty(colorName)).Select(r => r.material).ToList();
    }

    /// <summary>
    /// Reset stops the fade and sets alpha to a full 1, not the 0.5 the fade ends at. It does not
    /// clear the glowing flag.
    /// </summary>
    public void Reset() {
        this.StopCoroutine("PlayFade");
        materials.Each(m => {
            var color = m.GetColor(colorName);
            m.SetColor(colorName, new Color(color.r, color.g, color.b, 1f));
        });
    }

    public void DelayAndPlay(float delay) {
        fadeDelay = delay;
        this.StartCoroutine("PlayFade");
    }

    public void Play() {
        fadeDelay = 0.0f;
        StartCoroutine("PlayFade");
    }
	
	IEnumerator PlayFade(){
        if (!Mathf.Approximately(fadeDelay, 0f)) yield return new WaitForSeconds(fadeDelay);
        // With a step of 0.01, alpha climbs from 0 toward 0.5 and stops within 0.005 of it, after
        // about 50 frames.
        float startAlpha = fadeAmount < 0 ? 0.5f : 0.0f;
        float goalAlpha = fadeAmount < 0 ? 0.0f : 0.5f;
        float alpha = startAlpha;
        // Ends when alpha is within half a step of 0 or 0.5.
        while (Mathf.Abs(goalAlpha - alpha) > Mathf.Abs(fadeAmount) / 2) {
            materials.Each(m => {
                var color = m.GetColor(colorName);
                m.SetColor(colorName, new Color(color.r, color.g, color.b, alpha));
            });
            alpha += fadeAmount;
            yield return new WaitForEndOfFrame();
        }
        // Only a fade-in starts the glow; a negative step leaves glowing unchanged.
        if(fadeAmount > 0) { StartGlowing(); }
    }

    void StartGlowing() {
        // The glow starts from a random alpha between the bounds, replacing the value the fade
        // left on this renderer.
        var currentColor = this.gameObject.renderer.material.GetColor(colorPropertyName);
        this.gameObject.renderer.material.SetColor(colorPropertyName, new Color(
                currentColor.r, currentColor.g, currentColor.b, Random.Range(lowerbound, upperbound)));
        glowing = true;
    }
	
	void FixedUpdate () {
        if(!glowing) { return; }
		var currentColor = this.gameObject.renderer.material.GetColor(colorPropertyName);
        this.gameObject.renderer.material.SetColor(colorPropertyName, new Color(
                currentColor.r, currentColor.g, currentColor.b, currentColor.a + gain));
		// Once the alpha reaches or passes a bound, the sign of gain flips, so the alpha moves
		// back the other way.
		if (currentColor.a + gain >= upperbound || currentColor.a + gain <= lowerbound)
		{
			gain = -gain;
		}
	}
}
