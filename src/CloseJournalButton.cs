/*
 * A journal close button that swaps textures on hover and, when clicked, plays the Close iTween
 * event on the parent's DisplayPlantJournal.
 */
using UnityEngine;

public class CloseJournalButton : MonoBehaviour {
	public Texture2D m_normal, m_hover;
	private Texture2D m_tex;
	public AudioSource m_hudClick;
	private DisplayPlantJournal plantJournal;

	// Use this for initialization
	void Awake ()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}

	void OnMouseOver()
	{
		m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
		// The journal is looked up on hover, so a click relies on an earlier OnMouseOver having
		// set it.
		plantJournal = transform.parent.GetComponent<DisplayPlantJournal>();
	}

	void OnMouseExit()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		gameObject.active = true;
	}
	
	void OnMouseDown()
	{
		m_hudClick.Play();
		iTweenEvent.GetEvent(plantJournal.gameObject, "Close").Play();
	}

	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
