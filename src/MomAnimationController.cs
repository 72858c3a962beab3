/*
 * Drives the mom's sprite animations and their sounds. Setting momState picks the strip, frame
 * count and looping, and may play a one-shot sound. Once pastTutorial is set, that sound is panned
 * by the mom's local x. FixedUpdate moves one frame every 0.2 seconds of physics time and plays a
 * footstep on each walking frame. When a non-looping animation ends, the state returns to Idle.
 * Start must fetch the material before the first state is set.
 */
using UnityEngine;
using TorviVia.NaturalLanguage;

public class MomAnimationController : MonoBehaviour {
		
	public enum AnimationState{
		Idle, Forward, Back, Left, Right, Watering, Flying, Removing, StartMoving, EndMoving
	}
	
	int m_frameNum;
	int m_totalFrames = 1;
	bool m_looping = true;

	Material m_momMaterial;
	
	float elapsedTime;
	float timeSpeed = 0.2f;

	public AudioSource m_footstepsSound;
	public AudioClip[] footsteps;
	public AudioSource m_removingSound;
	public AudioSource m_wateringSound;
	public AudioSource m_moveStartSound;
	public AudioSource m_moveEndSound;
  /// <summary>
  /// Stereo panning of every mom sound is applied only when this is true; otherwise each source
  /// keeps its current pan.
  /// </summary>
  public bool pastTutorial;

	AnimationState m_momState;
	public	AnimationState momState{
		get{
			return m_momState;
		}
		set{
			m_momState = value;
			switch (m_momState)
			{
			case AnimationState.Idle:
				SetNewMomTexture("momidle",1,true);
				break;
			case AnimationState.Forward:
				SetNewMomTexture("momforwardwalk", 4, true);
				break;
			case AnimationState.Back:
				SetNewMomTexture("mombackwalk",4,true);
				break;
			case AnimationState.Watering:
          // Pan is derived from local x through MapToRange, with inputs -9..8 and outputs
          // -0.8..0.8.
          if (pastTutorial) m_wateringSound.pan = base.transform.localPosition.x.MapToRange(-9, 8, -0.8f, 0.8f);
  				m_wateringSound.Play();
    			SetNewMomTexture("momwaterplant2",13,false);
				break;
			case AnimationState.Removing:
          if (pastTutorial) m_removingSound.pan = base.transform.localPosition.x.MapToRange(-9, 8, -0.8f, 0.8f);
				m_removingSound.Play();
    			SetNewMomTexture("momremoveplant",13,false);
				break;
			case AnimationState.Left:
    		SetNewMomTexture("momwalkright", 4, true);
    		// SetNewMomTexture has already set the scale to one frame. Negating x mirrors the
    		// right-walk strip so it reads as walking left.
    		Vector2 scale = m_momMaterial.GetTextureScale("_MainTex");
    		m_momMaterial.SetTextureScale("_MainTex", new Vector2(-scale.x,scale.y));
				break;
			case AnimationState.Right:
    		SetNewMomTexture("momwalkright", 4, true);
				break;
			case AnimationState.Flying:
				SetNewMomTexture("momflying",4,true);
				break;
			case AnimationState.StartMoving:
          if (pastTutorial) m_moveStartSound.pan = base.transform.localPosition.x.MapToRange(-9, 8, -0.8f, 0.8f);
  				m_moveStartSound.Play();
    			SetNewMomTexture("mommoveplant",8,false);
				break;
			case AnimationState.EndMoving:
          if (pastTutorial) m_moveEndSound.pan = base.transform.localPosition.x.MapToRange(-9, 8, -0.8f, 0.8f);
          m_moveEndSound.Play();
    			SetNewMomTexture("momendmoveplant",8,false);
				break;
			}
		}
	}

	/// <summary>
	/// For Left, the offset starts at 1 instead of 0 because its scale is negated, so sampling runs
	/// backward from the right edge.
	/// </summary>
	void SetNewMomTexture(string texName, int totalFrames, bool looping){
		m_totalFrames = totalFrames;
		m_looping = looping;

    m_momMaterial.SetTexture("_MainTex", Resources.Load(texName) as Texture2D);
		m_momMaterial.SetTextureScale("_MainTex", new Vector2(1f / m_totalFrames, 1f));
    m_momMaterial.SetTextureOffset("_MainTex", momState == AnimationState.Left ? new Vector2(1f, 0f) : Vector2.zero);

    m_frameNum = 0;
	}

	// Use this for initialization
	void Start () {
		m_momMaterial =	gameObject.renderer.material;
		momState = AnimationState.Idle;
	}

	void FixedUpdate () {
		elapsedTime += Time.fixedDeltaTime;
		if(elapsedTime > timeSpeed){
			elapsedTime = 0f;
			if (m_totalFrames > 1)
			{
				m_frameNum++;
				// Each walking frame restarts the footstep source with the clip at frameNum modulo
				// the clip count. With 3 clips, frame 4 plays clip 1.
				if(momState == AnimationState.Forward || momState == AnimationState.Back || momState == AnimationState.Left || momState == AnimationState.Right){
					m_footstepsSound.Stop();
					m_footstepsSound.clip = footsteps[m_frameNum % footsteps.Length];
          // Footsteps use a wider x range, -13..14, than the one-shot sounds.
          if (pastTutorial) m_footstepsSound.pan = transform.localPosition.x.MapToRange(-13, 14, -0.8f, 0.8f);
					m_footstepsSound.Play();
				}

        // For Left with 4 frames, offsets are frameNum × 0.25, from 0.25 to 1. Each mirrored
        // window [offset - 0.25, offset] then shows frames 1 to 4 in order.
        float x = (momState == AnimationState.Left ? m_frameNum : m_frameNum - 1) * (1f/m_totalFrames);
        m_momMaterial.SetTextureOffset("_MainTex", new Vector2(x,0f));

				// A 13-frame watering animation reaches frameNum 13 > 12 after 13 steps, about 2.6
				// s, and then switches to Idle.
				if(m_frameNum > m_totalFrames - 1)
				{
					if(!m_looping){
						momState = AnimationState.Idle;
					}
					m_frameNum = 0;
				}
			}
		}
	}
}
