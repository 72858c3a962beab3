/*
 * Waits waitTime seconds, then lowers the _TintColor alpha by fadeAmount on each physics step and
 * deactivates the object once the alpha reaches zero.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {

    public float waitTime = 3f;
    public float fadeAmount = 0.01f;
    bool fading = false;

    Material gtexture;

	void Start () {
        gtexture = this.gameObject.renderer.material;
        StartCoroutine("PauseThenFade");
    }

    IEnumerator PauseThenFade() {
        yield return new WaitForSeconds(waitTime);
        fading = true;
    }
	
	void FixedUpdate () {
        if(fading)
        {
            var currentColor = gtexture.GetColor("_TintColor");
            var fadingAlpha = currentColor.a - fadeAmount;
            gtexture.SetColor("_TintColor", new Color(
                currentColor.r, currentColor.g, currentColor.b, fadingAlpha));

            // The check reads the colour just written. Deactivating the object also stops further
            // FixedUpdate calls.
            if (gtexture.GetColor("_TintColor").a <= 0)
            {
                this.gameObject.active = false;
            }
        }
	}
}
