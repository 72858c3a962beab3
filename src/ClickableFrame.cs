using UnityEngine;

/// <summary>
/// Frames whose type is NONE ignore hover and clicks entirely.
/// </summary>
public class ClickableFrame : MonoBehaviour {
	public ScoreKeeper.ScoreType attributeType = ScoreKeeper.ScoreType.NONE;
	public Texture frameHighlight;
	private Texture frameNormal;
	private ResultsPage results;
	public AudioSource hudClick, hudSheen;

	// Use this for initialization
	void Start ()
	{
		frameNormal = renderer.material.mainTexture;
		// Expects ResultsPage on the grandparent object.
		results = transform.parent.parent.GetComponent<ResultsPage>();
	}

	void OnMouseEnter()
	{
		if( attributeType != ScoreKeeper.ScoreType.NONE )
			hudSheen.Play();
	}

	void OnMouseOver()
	{
		if( attributeType != ScoreKeeper.ScoreType.NONE )
			renderer.material.mainTexture = frameHighlight;
	}

	void OnMouseExit()
	{
		if( attributeType != ScoreKeeper.ScoreType.NONE )
			renderer.material.mainTexture = frameNormal;
	}

	void OnMouseDown()
	{
		if( attributeType != ScoreKeeper.ScoreType.NONE )
		{
			results.ClickedFrame( attributeType );
			hudClick.Play();
		}
	}
}
