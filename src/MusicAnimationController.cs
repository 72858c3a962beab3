/*
 * Animates a ten-frame music-notes strip in a loop. After looping is turned off, the next pass
 * through frame 9 swaps in a single end image, plays the object's iTweenEvent and freezes. Disable
 * switches the background music to its theme, notifies the parent's BirdAnimationController and
 * deactivates this object.
 */
using UnityEngine;

public class MusicAnimationController : MonoBehaviour {
	
	int m_frameNum;
	int m_totalFrames = 1;
	bool m_looping = true;

  /// <summary>
  /// FixedUpdate reads this at frame 9 to decide whether to end the animation.
  /// </summary>
  public bool looping {
    get { return m_looping; }
    set { m_looping = value; }
  }
	Material m_musicMaterial;

  public BGMController backgroundMusic;
	
	float elapsedTime;
	float timeSpeed = 0.2f;

	bool fading;


  public void Disable() {
    backgroundMusic.ChangeToTheme();
    // Requires the parent object to carry a BirdAnimationController.
    transform.parent.GetComponent<BirdAnimationController>().OnMusicFadedOut();
    gameObject.active = false;
  }

	void SetNewMusicMaterial(string texName, int totalFrames, bool looping){
		m_totalFrames = totalFrames;
		m_looping = looping;

    m_musicMaterial.SetTexture("_MainTex", Resources.Load(texName) as Texture2D);
		m_musicMaterial.SetTextureScale("_MainTex", new Vector2(1f / m_totalFrames, 1f));
    m_musicMaterial.SetTextureOffset("_MainTex", Vector2.zero);

    m_frameNum = 0;
	}
	

	// Use this for initialization
	void Start () {
		m_musicMaterial =	gameObject.renderer.material;
		SetNewMusicMaterial("musicnotes",10,true);
	}

	void FixedUpdate () {
		if(fading){
			return;
		}
		elapsedTime += Time.fixedDeltaTime;
		if(elapsedTime > timeSpeed){
			
			elapsedTime = 0f;
			elapsedTime += Time.fixedDeltaTime;
			if (m_totalFrames > 1)
			{
				m_frameNum++;

				m_musicMaterial.SetTextureOffset("_MainTex", new Vector2((m_frameNum-1) * (1f/m_totalFrames),0f));

        // At frameNum 9 the offset is 0.8, the ninth of ten frames. With looping off, that same
        // tick replaces the frame with the full-size end image.
        if (m_frameNum == 9 && !looping) {
          m_musicMaterial.SetTexture("_MainTex", Resources.Load("musicnotesend") as Texture2D);
          m_musicMaterial.SetTextureScale("_MainTex", Vector2.one);
				  m_musicMaterial.SetTextureOffset("_MainTex", Vector2.zero);
          transform.GetComponent<iTweenEvent>().Play();
          // From here on FixedUpdate returns at once, so no more frames are advanced.
          fading = true;
        }
				if(m_frameNum > m_totalFrames - 1)
				{
					m_frameNum = 0;
				}
			}
		}
	}

}
