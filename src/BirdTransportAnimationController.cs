/*
 * Plays an 11-cell flying sprite sheet as a loop and starts a wing-flap sound once per cycle,
 * alternating two clips. Both states load the same sheet. TimeSpeed lets other code change the
 * frame interval.
 */
using UnityEngine;

public class BirdTransportAnimationController : MonoBehaviour
{
		private int m_totalFrames = 1;
		private int m_frameNum;
		private bool m_looping = true;
		private float timeSpeed = 0.078f;

		public float TimeSpeed {
			set {
				timeSpeed = value;
			}
		}
	
		private Material m_birdMaterial;
		private float elapsedTime = 0.0f;

		public enum AnimationState
		{
				Idle,
				Fly
		}
		
		public AudioSource birdWingFlap;
		public AudioClip birdWingFlap1;
		public AudioClip birdWingFlap2;
		private bool birdFlap1 = true;
		
		private AnimationState m_birdState = AnimationState.Idle;
		public AnimationState birdState {
			get {
				return m_birdState;
			}
			set {
					m_birdState = value;
					switch (m_birdState) {
					case AnimationState.Idle:
						SetNewBirdTexture("birdflylegsstable", 11, true);
						break;
					case AnimationState.Fly:
						SetNewBirdTexture("birdflylegsstable", 11, true);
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
			// The material must be fetched first, because the setter calls SetNewBirdTexture,
			// which writes to it.
			birdState = AnimationState.Fly;
		}

		void FixedUpdate ()
		{
				elapsedTime += Time.fixedDeltaTime;
				if (elapsedTime > timeSpeed) {
					// This check runs before the increment below, so the sound starts on the tick
					// that shows cell 3 (offset 3/11).
					if (birdState == AnimationState.Fly && m_frameNum == 3) {
						birdWingFlap.clip = birdFlap1 ? birdWingFlap1 : birdWingFlap2;
						birdWingFlap.Play();
						birdFlap1 = !birdFlap1;
					}
						elapsedTime = 0.0f;
				
						elapsedTime += Time.fixedDeltaTime;
			
						if (m_totalFrames > 1) {
								m_frameNum++;
								// With a 0.02 s fixed step, a tick comes every 0.08 s, so one
								// 11-tick cycle lasts roughly 0.9 s.
								m_birdMaterial.SetTextureOffset ("_MainTex", new Vector2 ((m_frameNum - 1) * (1.0f / m_totalFrames), 0.0f)); 
								if (m_frameNum > m_totalFrames - 1) {
										m_frameNum = 0;
								}
						}
				}
		}
}
