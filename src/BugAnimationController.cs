/*
 * Moves a bug sprite back and forth in local space on a time-driven ping-pong path, flips it to
 * face its direction of travel, and plays a looping 7-cell flipbook. Position is recomputed from
 * Time.time every step rather than accumulated.
 */
using UnityEngine;

public class BugAnimationController : MonoBehaviour
{
		private int m_totalFrames = 1;
		private int m_frameNum;
		private bool m_looping = true;
		public float timeSpeed = 0.1f;
		
		private Material m_bugMaterial;
		private Texture2D m_bugNormal;
		private float elapsedTime = 0.0f;
		public float pathLength = 5.0f;
		public float pathAmplitude = 2.0f;
		public float heightAmplitude = 2.0f;
		
		private void SetNewBugTexture(Texture2D texture, int totalFrames, bool looping)
		{
			m_totalFrames = totalFrames;
			m_looping = looping;
			m_bugMaterial.SetTexture("_MainTex", texture);
			m_bugMaterial.SetTextureScale("_MainTex", new Vector2(1.0f / m_totalFrames, 1.0f));
			m_bugMaterial.SetTextureOffset("_MainTex", Vector2.zero);
			m_frameNum = 0;	
		}

		void Start ()
		{
			m_bugMaterial = gameObject.renderer.material;
			m_bugNormal = Resources.Load("bugfly_whitebase") as Texture2D;
			SetNewBugTexture(m_bugNormal, 7, true);
		}

		void FixedUpdate ()
		{
				float x1 = transform.localPosition.x;
				// With the defaults pathLength 5 and pathAmplitude 2, PingPong gives 0 to 5 and
				// centring gives -2.5 to 2.5, so x runs from -5 to 5 and reverses every 5 s.
				float x2 = (Mathf.PingPong(Time.time, pathLength) - (0.5f * pathLength)) * pathAmplitude;
				// Moving toward +x mirrors the sprite with a negative x scale; otherwise the
				// normal scale is set.
				if (x2 > x1) {
					transform.localScale = new Vector3(-1,1,1);
				} else {
					transform.localScale = new Vector3(1, 1, 1);
				}
				
				// Height is the sine of a ping-pong centred on zero; defaults give about -0.84..0.84.
				float y = Mathf.Sin(Mathf.PingPong(Time.time, heightAmplitude)-(0.5f*heightAmplitude));
				
				transform.localPosition = new Vector3(x2, y, transform.localPosition.z);
				
				elapsedTime += Time.fixedDeltaTime;
				if (elapsedTime > timeSpeed) {
						elapsedTime = 0.0f;

						elapsedTime += Time.fixedDeltaTime;
			
						if (m_totalFrames > 1) {
								m_frameNum++;
								m_bugMaterial.SetTextureOffset ("_MainTex", new Vector2 ((m_frameNum - 1) * (1.0f / m_totalFrames), 0.0f)); 
								if (m_frameNum > m_totalFrames - 1) {
										m_frameNum = 0;
								}
						}
				}
		}
}
