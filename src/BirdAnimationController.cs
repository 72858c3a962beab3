/*
 * Drives a clickable bird sprite through three flipbook states: an idle loop, a one-shot take-off
 * and a looping flight. Clicking marks it, hides blockingBox and turns off looping on the child
 * MusicAnimationController. OnMusicFadedOut then starts take-off, whose last frame plays the
 * JumpUp and background FadeOut tweens and switches to flying. Wing-flap sounds are keyed to
 * particular frame numbers in FixedUpdate. Start must fetch the material before the first
 * birdState assignment, since the setter writes to it.
 */
using UnityEngine;

public class BirdAnimationController : MonoBehaviour
{
		private int m_totalFrames = 1;
		private int m_frameNum;
		private bool m_looping = true;
		private float timeSpeed = 0.25f;
	
		private Material m_birdMaterial;
		private float elapsedTime = 0.0f;
		private bool clicked = false;
		public bool Clicked {
			get {
				return clicked;
			}
			set {
				clicked = value;
			}
		}
		
		public AudioSource m_hudClick;

		public enum AnimationState
		{
				Idle,
				StartToFly,
				Fly
		}

		public AudioSource birdWingFlap;
		public AudioClip flapWingSound;
		public AudioClip flapWingSound2;
		public AudioClip flapWingSoundSlow;
		private bool firstFlapWing = true;
		public GameObject blockingBox;
		
		private AnimationState m_birdState = AnimationState.Idle;
		/// <summary>
		/// Assigning the state reloads the sprite sheet and frame count and restarts at frame 0,
		/// even if the state is unchanged.
		/// </summary>
		public AnimationState birdState {
			get {
				return m_birdState;
			}
			set {
					m_birdState = value;
					switch (m_birdState) {
					case AnimationState.Idle:
						SetNewBirdTexture("birdidle", 8, true);
						break;
					case AnimationState.StartToFly:
						SetNewBirdTexture("birdstarttofly", 7, false);
						break;
					case AnimationState.Fly:
						SetNewBirdTexture("birdfly", 11, true);
						break;
					}
				}
		}
	
		private void SetNewBirdTexture(string texName, int totalFrames, bool looping)
		{
			m_totalFrames = totalFrames;
			m_looping = looping;
			m_birdMaterial.SetTexture("_MainTex", Resources.Load(texName) as Texture2D);
			m_birdMaterial.SetTextureScale("_MainTex", new Vector2(1.0f / m_totalFrames, 1.0f));
			m_birdMaterial.SetTextureOffset("_MainTex", Vector2.zero);
			m_frameNum = 0;	
		}

		void Start ()
		{
			m_birdMaterial = gameObject.renderer.material;
			birdState = AnimationState.Idle;
		}
		
		void OnMouseEnter()
		{
					if (birdState == AnimationState.Idle && !clicked) {
							// Only the texture is swapped; scale and offset stay, so the highlight
							// sheet is read with the idle sheet's 8-cell layout.
							m_birdMaterial.SetTexture ("_MainTex", Resources.Load ("birdidlehighlight") as Texture2D);
					}
		}
		
		void OnMouseExit() 
		{
					// Restores birdidle on exit even after a click, so a highlight set earlier is
					// undone.
					if (birdState == AnimationState.Idle) {					
								m_birdMaterial.SetTexture ("_MainTex", Resources.Load ("birdidle") as Texture2D);
					}
		}
		
		void OnMouseDown()
		{
				iTweenEvent.GetEvent(gameObject, "AcknowledgeClick").Play();
				
				m_hudClick.Play();
				clicked = true;
				blockingBox.active = false;
				transform.GetComponentInChildren<MusicAnimationController> ().looping = false;
		}
		
		public void OnJumpUpComplete() 
		{
					gameObject.SetActiveRecursively (false);
		}
		
		public void OnMusicFadedOut()
		{
				if (birdState == AnimationState.Idle) {
						birdState = AnimationState.StartToFly;
						// The faster step also carries into the flight, since nothing resets it;
						// the 7 take-off frames take roughly 7 × 0.15 s.
						timeSpeed = 0.15f;
				}
		}

		void FixedUpdate ()
		{
				elapsedTime += Time.fixedDeltaTime;
				if (elapsedTime > timeSpeed) {
						elapsedTime = 0.0f;

						elapsedTime += Time.fixedDeltaTime;
			
						if (m_totalFrames > 1) {
								m_frameNum++;
								m_birdMaterial.SetTextureOffset ("_MainTex", new Vector2 ((m_frameNum - 1) * (1.0f / m_totalFrames), 0.0f)); 
								
								// Frame 4 of the 11-frame flight alternates the two flap clips,
								// giving one flap per cycle.
								if (birdState == AnimationState.Fly && m_frameNum == 4) {
									birdWingFlap.Stop();
									if (firstFlapWing)
									{
										birdWingFlap.clip = flapWingSound;
									}
									else
									{
										birdWingFlap.clip = flapWingSound2;
									}
									
									firstFlapWing = !firstFlapWing;
									birdWingFlap.Play();
								}
								
								if (birdState == AnimationState.StartToFly && m_frameNum == 1) {
									birdWingFlap.Stop();
									birdWingFlap.clip = flapWingSoundSlow;
									birdWingFlap.Play();
								}
								
								// Frames 5 and 6 each lift the bird by 0.1, so it rises 0.2 in all
								// during take-off.
								if (birdState == AnimationState.StartToFly && m_frameNum > 4 && m_frameNum < 7) {
									gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.1f, gameObject.transform.position.z);
								}
								
								if (m_frameNum > m_totalFrames - 1) {
										// Reached when m_frameNum passes the last index, e.g. 7
										// for take-off after cell 6 of 7 was shown.
										if (birdState == AnimationState.StartToFly) {
												iTweenEvent.GetEvent (gameObject, "JumpUp").Play ();
												iTweenEvent.GetEvent(transform.parent.Find("Background").gameObject, "FadeOut").Play ();
												birdState = AnimationState.Fly;
										} else if (m_looping == false) {
												birdState = AnimationState.Idle;
										}
										m_frameNum = 0;
								}
						}
				}
		}
}
