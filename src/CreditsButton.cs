/*
 * A results-page button that shows a tooltip after hovering for a quarter second, and on click
 * hides the results page and shows the credits screen.
 */
using UnityEngine;
using System.Collections;

public class CreditsButton : MonoBehaviour {
	public Texture2D m_normal, m_hover;
	private Texture2D m_tex;
	public GameObject m_creditsScreen;
	public AudioSource m_hudClick;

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
		// OnMouseOver fires on every hovered frame, so each frame starts another delayed
		// activation of this object and its children.
		StartCoroutine(ActivateTooltip());
	}
	
	IEnumerator ActivateTooltip()
	{
		yield return new WaitForSeconds(0.25f);
		gameObject.SetActiveRecursively(true);
	}

	void OnMouseExit()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		// Deactivating recursively and then reactivating only this object leaves its children,
		// such as the tooltip, hidden.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	void OnMouseDown()
	{
		m_hudClick.Play();
		// The parent results page is hidden before the credits screen is shown.
		transform.parent.gameObject.SetActiveRecursively(false);
		m_creditsScreen.SetActiveRecursively(true);
		OnDeselect();
	}

	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
