/*
 * Fades the alpha of one colour property on every child material by a fixed step each frame. A
 * negative fadeAmount fades from 1 to 0 and a positive one from 0 to 1, and DelayAndPlay can delay
 * the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorviVia.NaturalLanguage;

public class FadeIn : MonoBehaviour {

    public float fadeAmount = 0.01f;
    float fadeDelay;

    List<Material> materials = new List<Material>();
    string colorName = "_Color";

	void Start () {
        // GetComponentsInChildren includes this object's own renderer. Materials without the
        // property are left out so GetColor and SetColor don't fail.
        materials = transform.GetComponentsInChildren<Renderer>().Where(r =>  r.material.HasProperty(colorName)).Select(r => r.material).ToList();
    }

    public void SetColorName(string name) {
        colorName = name;
        materials = transform.GetComponentsInChildren<Renderer>().Where(r => r.material.HasProperty(colorName)).Select(r => r.material).ToList();
    }

    public void Reset() {
        // Stopping by name works because every fade is started with the same string.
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
        // A zero delay skips the wait, so Play begins fading on the same frame.
        if (!Mathf.Approximately(fadeDelay, 0f)) yield return new WaitForSeconds(fadeDelay);
        // With a step of -0.01, alpha goes 1, 0.99, … and the loop stops when it is within 0.005
        // of 0, after about 100 frames.
        float startAlpha = fadeAmount < 0 ? 1.0f : 0.0f;
        float goalAlpha = fadeAmount < 0 ? 0.0f : 1.0f;
        float alpha = startAlpha;
        // The loop ends when alpha is within half a step of the goal.
        while (Mathf.Abs(goalAlpha - alpha) > Mathf.Abs(fadeAmount) / 2) {
            materials.Each(m => {
                var color = m.GetColor(colorName);
                m.SetColor(colorName, new Color(color.r, color.g, color.b, alpha));
            });
            alpha += fadeAmount;
            yield return new WaitForEndOfFrame();
        }
        // A completed fade-in finishes through Reset, which sets every alpha to exactly 1.
        if (fadeAmount > 0) { Reset(); }
    }

}
