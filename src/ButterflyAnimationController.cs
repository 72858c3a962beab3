/*
 * Runs a collectible butterfly. Fly launches it from the left at a random height with a 15 s
 * cooldown, and FixedUpdate drifts it right with a small wobble and parks it again past x 3.25. A
 * click while not yet clicked plays a sound, adds 0.4 to the energy meter and starts the FadeOut
 * tween. FadeOutComplete, also reached through Reset, parks it and restores full alpha so it can
 * be clicked again. An 8-cell flipbook loops throughout.
 */
using UnityEngine;
using System.Collections;

public class ButterflyAnimationController : MonoBehaviour
{
		private int m_totalFrames = 1;
		private int m_frameNum;
		private bool m_looping = true;
		private float timeSpeed = 0.1f;
		
		private Material m_butterflyMaterial;
		private Texture2D m_butterflyHighlight;
		private Texture2D m_butterflyNormal;
		private float elapsedTime = 0.0f;
		private bool clicked = false;

		public EnergyMeter m_energyMeter;

		public float minY = 0.0f;
		public float maxY = 1.6f;
		bool flying = false;
		
		public AudioSource m_hudClick;
		public AudioSource butterflySounds;
		
		public AudioClip butterflyFly;
		public AudioClip butterflyCollected;
		bool cooldown = false;

		public bool Clicked {
			get {
				return clicked;
			}
			set {
				clicked = value;
			}
		}
		
		public bool Flying {
			get {
				return flying;
			}
		}
		
		public void Fly()
		{
			// Calls during the cooldown are ignored, even if the previous flight has already
			// ended.
			if (cooldown) {
				return;
			}
			butterflySounds.clip = butterflyFly;
			butterflySounds.Play();
			float randY = Random.Range(minY, maxY);
			transform.localPosition = new Vector3(-3.25f, randY, 3.7f);
			flying = true;
			cooldown = true;
			StartCoroutine(Cooldown());
		}
		
		IEnumerator Cooldown() {
			yield return new WaitForSeconds(15);
			cooldown = false;
		}
		
		public void Reset()
		{
			flying = false;
			FadeOutComplete();
		}
		
		public void FadeOutComplete()
		{
			transform.localPosition = new Vector3(-3.25f, 0.0f, 3.7f);
			// Only alpha is reset to 1; the colour's RGB is kept.
			Color curCol = renderer.material.color; 
			clicked = false;
			Color whiteCol = new Color(curCol.r, curCol.g, curCol.b, 1.0f);
			renderer.material.SetColor("_Color", whiteCol);
		}
		
		private void SetNewButterflyTexture(Texture2D texture, int totalFrames, bool looping)
		{
			m_totalFrames = totalFrames;
			m_looping = looping;
			m_butterflyMaterial.SetTexture("_MainTex", texture);
			m_butterflyMaterial.SetTextureScale("_MainTex", new Vector2(1.0f / m_totalFrames, 1.0f));
			m_butterflyMaterial.SetTextureOffset("_MainTex", Vector2.zero);
			m_frameNum = 0;	
		}

		void Start ()
		{
			m_butterflyMaterial = gameObject.renderer.material;
			m_butterflyNormal = Resources.Load("butterfly") as Texture2D;
			m_butterflyHighlight = Resources.Load("butterflyHighlight") as Texture2D;
			
			SetNewButterflyTexture(m_butterflyNormal, 8, true);
		}
		
		void OnMouseOver() 
		{
			// Runs every frame the pointer is over the collider, reapplying the highlight sheet
			// under the normal sheet's scale and offset.
			m_butterflyMaterial.SetTexture("_MainTex", m_butterflyHighlight);
		}
		
		void OnMouseExit() 
		{
			m_butterflyMaterial.SetTexture("_MainTex", m_butterflyNormal);
		}
		
		void OnMouseDown()
		{
				if (clicked) {
					return;
				}
				
				butterflySounds.clip = butterflyCollected;
				butterflySounds.Play();
				
				clicked = true;
				flying = false;
				m_energyMeter.AddPercent(0.4f);
				iTweenEvent.GetEvent(gameObject, "FadeOut").Play();
		}

		void FixedUpdate ()
		{
				if (flying) {
						// In FixedUpdate deltaTime equals the fixed step, so at 0.75 units per
						// second the 6.5 units from -3.25 to 3.25 take about 8.7 s.
						float x = transform.localPosition.x + (0.75f * Time.deltaTime);
						// The offset is added every step, so y drifts: the sine is negative while
						// PingPong(t,1) is below 0.5 and positive above it, at most about 0.016
						// per step.
						float y = transform.localPosition.y + Mathf.Sin(Mathf.PingPong(Time.time, 1.0f) - 0.5f)/30.0f;

						transform.localPosition = new Vector3(x, y, transform.localPosition.z);
			
						if (x > 3.25f) {
								transform.localPosition = new Vector3(-3.25f, 0.0f, 3.7f);
								gameObject.collider.enabled = true;
								butterflySounds.Stop();
								flying = false;
						}
		
				}
		
			elapsedTime += Time.fixedDeltaTime;
			if (elapsedTime > timeSpeed) {
				elapsedTime = 0.0f;
		
				elapsedTime += Time.fixedDeltaTime;
		
				if (m_totalFrames > 1) {
						m_frameNum++;
						m_butterflyMaterial.SetTextureOffset ("_MainTex", new Vector2 ((m_frameNum - 1) * (1.0f / m_totalFrames), 0.0f)); 
						if (m_frameNum > m_totalFrames - 1) {
								m_frameNum = 0;
						}
				}
			}
		}
}
