/*
 * A button that swaps textures on hover and, when clicked, plays a click sound and opens its web
 * address. Awake uses the twitter flag once to choose between the Twitter textures and the generic
 * link textures.
 */
using UnityEngine;

public class HyperlinkButton : MonoBehaviour {

	public Texture2D m_twitterNormal;
	public Texture2D m_twitterHover;
	
	public Texture2D m_hyperlinkNormal;
	public Texture2D m_hyperlinkHover;
	
	Texture2D m_normal;
	Texture2D m_hover;
	Texture2D m_tex;
	
	public string website;

	public bool twitter;


	public AudioSource m_hudClick;


	void Awake(){
		m_normal = twitter ? m_twitterNormal : m_hyperlinkNormal;
		m_hover = twitter ? m_twitterHover : m_hyperlinkHover;
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}

	void OnMouseOver () {
		m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
	
	void OnMouseExit () {
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		gameObject.active = true;
	}

	void OnMouseDown(){
    // On the macOS player in full screen, first switches to windowed mode at the same size, so the
    // opened page is not hidden behind the game.
    if (Screen.fullScreen && Application.platform == RuntimePlatform.OSXPlayer) {
      Screen.SetResolution(Screen.width, Screen.height, false);
    }

		m_hudClick.Play();
		Application.OpenURL(website);
	}

	public void OnDeselect(){
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
