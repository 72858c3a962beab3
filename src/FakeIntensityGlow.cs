/*
 * Pulses the alpha of a colour property back and forth between lowerbound and upperbound by gain
 * on each physics step, starting from a random alpha.
 */
using UnityEngine;

public class FakeIntensityGlow : MonoBehaviour {

	public float upperbound = 0.3f;
	public float lowerbound = 0.0f;
	public float gain = 0.01f;
	public string colorPropertyName = "_TintColor";

	// Use this for initialization
	void Start () {
		// A random starting alpha puts separate glowing objects at different points of the cycle.
		var currentColor = this.gameObject.renderer.material.GetColor(colorPropertyName);
        this.gameObject.renderer.material.SetColor(colorPropertyName, new Color(
                currentColor.r, currentColor.g, currentColor.b, Random.Range(lowerbound, upperbound)));
    }
	
	void FixedUpdate () {
		var currentColor = this.gameObject.renderer.material.GetColor(colorPropertyName);
        this.gameObject.renderer.material.SetColor(colorPropertyName, new Color(
                currentColor.r, currentColor.g, currentColor.b, currentColor.a + gain));
		// The step that reaches or passes a bound is still written: with an upper bound of 0.3 and
		// a gain of 0.01, an alpha of 0.295 becomes 0.305 before the direction flips.
		if (currentColor.a + gain >= upperbound || currentColor.a + gain <= lowerbound)
		{
			gain = -gain;
		}
	}
}
