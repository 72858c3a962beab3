/*
 * Scrolls a material's texture offset horizontally at speed units per second, starting from the
 * first listed texture property's offset and applying the same offset to every listed property
 * each frame.
 */
using UnityEngine;

public class ShiftTextureOffset : MonoBehaviour {
	public string[] textureFinders;
	private Vector2 currentTextureOffset;
	public float speed = 0.5f;

	void Start () {
		this.currentTextureOffset = this.renderer.material.GetTextureOffset(textureFinders[0]);
	}
	
	void Update () 
	{
		float offsetX = this.currentTextureOffset.x + this.speed * Time.deltaTime;
		// Wraps the offset back toward zero, so 1.2 becomes 0.2.
		if (offsetX > 1) 
		{
			offsetX -= 1;
		}
		this.currentTextureOffset = new Vector2(offsetX, this.currentTextureOffset.y);
		foreach (string textureFinder in this.textureFinders) 
		{
			this.renderer.material.SetTextureOffset(textureFinder, this.currentTextureOffset);
		}
	}
}
