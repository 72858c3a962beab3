/*
 * A button that shows a hover texture while pointed at, and on click plays a sound, hides its
 * parent's hierarchy and shows the to-mom screen.
 */
using UnityEngine;
using System.Collections;

public class ToMomButton : MonoBehaviour
{
	public GameObject m_toMomScreen;
	public Texture2D m_normal;
	public Texture2D m_hover;
	private Texture2D m_tex;
	
	public AudioSource m_hudClick;
	
	void Awake()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
	
	void OnMouseOver()
	{
		m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
		
		// This starts a new coroutine on every frame the mouse stays over; each one reactivates
		// this object and its children after 0.25 seconds.
		StartCoroutine(ActivateTooltip());
	}
	
	IEnumerator ActivateTooltip()
	{
		yield return new WaitForSeconds(.25f);
		gameObject.SetActiveRecursively(true);
	}
	
	void OnMouseExit()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		// Deactivates this object and its children, then turns this object back on, leaving its
		// children hidden.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	void OnMouseDown()
	{
		m_hudClick.Play();
		transform.parent.gameObject.SetActiveRecursively(false);
		m_toMomScreen.SetActiveRecursively(true);
		OnDeselect();
	}
	
	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
