/*
 * Cross-fades between two ground objects when the season changes. ChangeSeason picks which object
 * fades out and which fades in, and turns both on. FixedUpdate then raises the fade by 0.005 each
 * physics tick, about 200 ticks in all. At 1 it hides the old ground and stops.
 */
using UnityEngine;

public class GroundLayer : MonoBehaviour {

	public GameObject m_normalGround;
	public GameObject m_winterGround;
	GameObject fromGround;
	GameObject toGround;
	
	bool lerpingOn;
	float lerp;

	/// <summary>
	/// Only leaving winter or leaving autumn starts a fade; any other season leaves the current
	/// state untouched.
	/// </summary>
	public void ChangeSeason(Season fromSeason, Season toSeason){
		if(fromSeason == Season.winter){
			fromGround = m_winterGround;
			toGround = m_normalGround;
			lerpingOn = true;
			fromGround.active = true;
			toGround.active = true;
		}else if(fromSeason == Season.autumn){
			fromGround = m_normalGround;
			toGround = m_winterGround;
			lerpingOn = true;
			fromGround.active = true;
			toGround.active = true;
		}
	}

	void FixedUpdate(){
		if(lerpingOn){
			lerp += 0.005f;
			
			fromGround.renderer.material.SetColor("_Color",new Color(1f,1f,1f,1-lerp));
			toGround.renderer.material.SetColor("_Color",new Color(1f,1f,1f,lerp));
		}
		if(lerp >= 1f){
			lerp = 0f;
			fromGround.active = false;
			toGround.active = true;
			lerpingOn = false;
		}

	}
}
