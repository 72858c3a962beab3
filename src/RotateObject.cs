using UnityEngine;


public class RotateObject : MonoBehaviour {
	
	public float m_rotateSpeed = 0.25f;
	
	/// <summary>
	/// Time.deltaTime inside FixedUpdate gives the fixed step, so the turn rate stays steady.
	/// </summary>
	void FixedUpdate () {
		// Rotate the object by speed per second
		transform.RotateAround(Vector3.forward, -Time.deltaTime*m_rotateSpeed);
	}
}
