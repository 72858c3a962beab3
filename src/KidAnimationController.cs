/*
 * Plays the kid's sprite-sheet animations. It loads a strip texture, scales it to one frame wide
 * and shifts the offset one frame every 0.2 seconds of physics time. Setting kidState chooses the
 * strip and frame count. Start must fetch the material before reapplying the serialized state,
 * because SetNewKidTexture writes to it.
 */
using UnityEngine;

public class KidAnimationController : MonoBehaviour {

	public enum AnimationState{
		Crawling, Toddling
	}

	int m_frameNum;
	int m_totalFrames = 1;
	bool m_looping = true;

	Material m_kidMaterial;

	float elapsedTime;
	float timeSpeed = 0.2f;

	public AnimationState m_kidState;
	public AnimationState kidState{
		get{
			return m_kidState;
		}
		set{
			m_kidState = value;
			switch (m_kidState)
			{
			case AnimationState.Crawling:
				SetNewKidTexture("kidcrawling", 4, true);
				break;
			case AnimationState.Toddling:
				SetNewKidTexture("kidtoddling", 12, true);
				break;
			}
		}
	}
	


	/// <summary>
	/// Scales the texture to show one frame, e.g. 1/12 for toddling, and restarts at frame 0.
	/// </summary>
	void SetNewKidTexture(string texName, int totalFrames, bool looping){
		m_totalFrames = totalFrames;
		m_looping = looping;
		
		m_kidMaterial.SetTexture("_MainTex", Resources.Load(texName) as Texture2D);
		m_kidMaterial.SetTextureScale("_MainTex", new Vector2(1f / m_totalFrames, 1f));
		m_kidMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		
		m_frameNum = 0;
	}

	
	// Use this for initialization
	void Start () {
		m_kidMaterial =	gameObject.renderer.material;
		kidState = m_kidState;
	}
	
	void FixedUpdate () {
		elapsedTime += Time.fixedDeltaTime;
		if(elapsedTime > timeSpeed){
			
			elapsedTime = 0f;
			// Adding the current tick after the reset counts it toward the next 0.2-second
			// interval.
			elapsedTime += Time.fixedDeltaTime;
			if (m_totalFrames > 1)
			{
				m_frameNum++;

				// With 4 frames, frameNum runs from 1 to 4 and gives offsets 0, 0.25, 0.5 and
				// 0.75. Reaching 4 resets it to 0, so the cycle repeats.
				m_kidMaterial.SetTextureOffset("_MainTex", new Vector2((m_frameNum-1) * (1f/m_totalFrames),0f));

				if(m_frameNum > m_totalFrames - 1)
				{
					if(!m_looping){
						kidState = AnimationState.Crawling;
					}
					m_frameNum = 0;
				}
			}
		}
	}
}
