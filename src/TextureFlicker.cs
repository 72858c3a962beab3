/*
 * Cycles the renderer's main texture through the array, advancing one texture every sixth physics
 * step.
 */
using UnityEngine;

public class TextureFlicker : MonoBehaviour {
	
	public Texture2D[] textures;
	
	private int index;
	private int frameIndex;
	private int framerateOffset;
	private int framerate = 6;
	
	// Use this for initialization
	void Start () {
		// Integer Range excludes the top value, so each instance gets a phase of 1 to 5, which
		// staggers flicker across instances.
		framerateOffset = UnityEngine.Random.Range(1, framerate);
	}
	
	void FixedUpdate () {
		frameIndex++;
		
		if(frameIndex % framerate == framerateOffset)
		{
			index++;
			
			if(index >= textures.Length)
				index = 0;
			
			renderer.material.SetTexture ("_MainTex", textures[index]);
		}
	}
}
