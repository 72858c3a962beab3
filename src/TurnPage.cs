/*
 * A page-turn arrow for the journal on the parent object: hovering swaps textures, and a click
 * resets every arrow under the parent and turns the page in turnDirection.
 */
using UnityEngine;

using TorviVia.NaturalLanguage;

public class TurnPage : MonoBehaviour
{
	public enum pageTurn{Left, Right};
	
	public Texture2D m_normal;
	public Texture2D m_hover;
	private Texture2D m_tex;
	
	public AudioSource m_hudClick;
	public pageTurn turnDirection;
	
	private DisplayPlantJournal plantJournal;
	
	void Awake()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		
	}
	
	void Start()
	{
		// The journal is looked up on the parent in Start; OnMouseDown needs it.
		plantJournal = transform.parent.GetComponent<DisplayPlantJournal>();
	}

	void OnMouseDown()
	{
		m_hudClick.Play();
		
		// Resets every arrow under the parent, this one included, to its normal texture.
		transform.parent.GetComponentsInChildren<TurnPage>().Each(delegate(TurnPage tp)
		{
			tp.OnDeselect();
		});
		
		if(turnDirection == pageTurn.Left)
		{
			plantJournal.TurnPageLeft();
		}
		else
		{
			plantJournal.TurnPageRight();
		}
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
		// Hides this object's children but keeps this object active.
		transform.gameObject.SetActiveRecursively(false);
		transform.gameObject.active = true;
	}
	
	public void OnDeselect()
	{
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
