using UnityEngine;

public class TimeWedge : MonoBehaviour
{
	public enum Groundage{Foreground, Background};
	
	private Groundage? m_groundage;
	public float m_initRotation;

	void Awake() {
	}
	
	/// <summary>
	/// The groundage text also forms the texture path, so it must be "foreground" or "background".
	/// </summary>
	public void SetState(bool activeness, string groundage, float rotation)
	{	
		gameObject.active = activeness;
		
		if(renderer.material == null)
		{	
			renderer.material = Instantiate(Resources.Load("HUD/Timer/timerforegroundmask")) as Material;
		}
		
		Groundage g = groundage == "foreground" ? Groundage.Foreground : Groundage.Background;
		
		// The texture is loaded on the first call and again only when the groundage changes, but
		// the rotation is set on every call.
		if(m_groundage != g)
		{
			m_groundage = g;
			renderer.material.SetTexture("_MainTex", Resources.Load("HUD/Timer/timer" + groundage + "colorwedge") as Texture2D);
		}
		
		// The rotation is given relative to the wedge's starting angle.
		transform.localEulerAngles = new Vector3(0, m_initRotation + rotation, 0);		
	}
}
