/*
 * HUD button that swaps its texture on hover, shows its child tooltip after a short delay, and on
 * click plays a sound and starts the journal screen's Open tween.
 */
using System.Collections;
using UnityEngine;

public class PlantJournalButton : MonoBehaviour
{
	public GameObject m_plantJournalScreen;
	public Texture2D m_normal;
	public Texture2D m_hover;
	public AudioSource m_hudClick;
	Texture2D m_tex;

	void Awake()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}

	void OnMouseOver()
	{
		m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
		StartCoroutine(ActivateTooltip());
	}

	IEnumerator ActivateTooltip()
	{
		yield return new WaitForSeconds(.25f);
		// Activates this object together with its children, which shows the tooltip.
		gameObject.SetActiveRecursively(true);
	}
	
	void OnMouseExit()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		// Deactivating the object also stops its coroutines, so a pending ActivateTooltip cannot
		// reopen the tooltip. The next line reactivates only this object, leaving its children
		// off.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	void OnMouseDown()
	{
		m_hudClick.Play();
		iTweenEvent.GetEvent(m_plantJournalScreen, "Open").Play();
	}

	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
