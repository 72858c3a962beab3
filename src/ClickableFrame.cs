/*
 * A results-page frame that highlights on hover, plays sounds, and on click reports its score type
 * to the ResultsPage two levels up the hierarchy.
 */
using UnityEngine;

/// <summary>
/// Frames whose type is none ignore hover and clicks entirely.
/// </summary>
public class ClickableFrame : MonoBehaviour {
	public ScoreKeeper.ScoreType attributeType = ScoreKeeper.ScoreType.none;
	public Texture frameHighlight;
	private Texture frameNormal;
	private ResultsPage results;
	public AudioSource hudClick, hudSheen;

	// Use this for initialization
	void Start ()
	{
		// Cached so that OnMouseExit can restore the original texture.
		frameNormal = renderer.material.mainTexture;
		// Expects ResultsPage on the grandparent object.
		results = transform.parent.parent.GetComponent<ResultsPage>();
	}

	void OnMouseEnter()
	{
		if( attributeType != ScoreKeeper.ScoreType.none )
			hudSheen.Play();
	}

	void OnMouseOver()
	{
		if( attributeType != ScoreKeeper.ScoreType.none )
			renderer.material.mainTexture = frameHighlight;
	}

	void OnMouseExit()
	{
		if( attributeType != ScoreKeeper.ScoreType.none )
			renderer.material.mainTexture = frameNormal;
	}

	void OnMouseDown()
	{
		if( attributeType != ScoreKeeper.ScoreType.none )
		{
			results.ClickedFrame( attributeType );
			hudClick.Play();
		}
	}
}
