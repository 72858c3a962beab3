/*
 * A credits-screen button that returns to the results page. It swaps textures on hover, and on
 * click it reactivates the results hierarchy, hides that page's tooltips and the credits, and
 * reruns the results page's post-fade setup.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {
	public Texture2D m_normal, m_hover;
	private Texture2D m_tex;
	public GameObject m_results;
	public GameObject m_credits;
	public AudioSource m_hudClick, m_hudHover;

	// Use this for initialization
	void Awake ()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		// The whole parent hierarchy is hidden at load, after this Awake has set the texture.
		transform.parent.gameObject.SetActiveRecursively(false);
	}

	void OnMouseEnter()
	{
		m_hudHover.Play();
	}

	void OnMouseOver()
	{
		m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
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
		m_results.SetActiveRecursively(true);
		// SetActiveRecursively also switched on the tooltip children, so each one is turned off
		// again.
		m_results.transform.Find("CreditsButton/CreditsTooltip").active = false;
		m_results.transform.Find("PlantDiaryButton/PlantDiaryTooltip").active = false;
		m_results.transform.Find("ReplayButton/ReplayTooltip").active = false;
		m_results.transform.Find("ToMomButton/ToMomTooltip").active = false;
		m_credits.SetActiveRecursively(false);
		m_results.GetComponent<ResultsPage>().BackgroundFadeInComplete();
		OnDeselect();
	}

	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
