using UnityEngine;

/// <summary>
/// Start positions are captured once; moving the cloud elsewhere after Start is overwritten each
/// frame.
/// </summary>
public class BouncyCloud : MonoBehaviour {

	public GameObject m_frontLayer;
	private Vector3 m_frontStartPosition;
	public float m_amplitude = 0.6f;
	public float m_frontAmplitude = 0.3f;
	public float m_frequency = 0.2f;
	private Vector3 m_startPosition;
	
	public float bouncyCloudOffset {
		get {
			return transform.position.y - m_startPosition.y;
		}
	}
	
	// Use this for initialization
	void Start () {
		m_startPosition = transform.position;
		m_frontStartPosition = m_frontLayer.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// PingPong gives 0..amplitude; subtracting half centres the bob on the start, e.g. ±0.3
		// for 0.6.
		transform.position = new Vector3(m_startPosition.x, m_startPosition.y + Mathf.PingPong(Time.time * m_frequency, m_amplitude) - (m_amplitude * 0.5f), m_startPosition.z); // go up and down based on amplitude and frequency
		// Front layer moves three times slower and slightly out of phase, in local space.
		m_frontLayer.transform.localPosition = new Vector3(m_frontStartPosition.x, m_frontStartPosition.y + Mathf.PingPong(Time.time * m_frequency / 3.0f - 0.1f, m_frontAmplitude) - (m_frontAmplitude * 0.5f), m_frontStartPosition.z); // go up and down based on amplitude and frequency
	}
}
