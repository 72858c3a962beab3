/*
 * A collectable tutorial object that shows a hover texture while pointed at, and on click plays a
 * sound and each of its iTween events named AnimateToHUD.
 */
using UnityEngine;

using TorviVia.NaturalLanguage;

public class TutorialItem : MonoBehaviour
{
	public Texture2D hoverTexture;
	private Texture2D normalTexture;
	
	public AudioSource m_hudClick;
	
	void Awake()
	{
		// Keeps the starting texture so OnMouseExit can restore it.
		normalTexture = renderer.material.mainTexture as Texture2D;
	}
	
	void OnMouseOver()
	{
		renderer.material.mainTexture = hoverTexture;
	}
	
	void OnMouseExit()
	{
		renderer.material.mainTexture = normalTexture;
	}
	
	void OnMouseDown()
	{
		m_hudClick.Play();
		
		gameObject.GetComponents<iTweenEvent>().Each(delegate(iTweenEvent t)
		{
			if(t.tweenName == "AnimateToHUD")
				t.Play();
		});
	}
}
