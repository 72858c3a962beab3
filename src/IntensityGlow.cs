/*
 * Makes a light pulse: it starts at a random intensity, adds gain every physics tick and reverses
 * direction at either bound.
 */
using UnityEngine;

public class IntensityGlow : MonoBehaviour {
	public float lowerbound;
	public float upperbound = 0.3f;
	public float gain = 0.01f;
	Light m_light;

	void Start () {
		m_light = gameObject.GetComponent(typeof(Light)) as Light;
		m_light.intensity = Random.Range(lowerbound, upperbound);
	}

	void FixedUpdate () {
		m_light.intensity += gain;
		if(m_light.intensity >= upperbound || m_light.intensity <= lowerbound){
			gain = -gain;
		}
	}
}
