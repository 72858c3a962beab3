using UnityEngine;

/// <summary>
/// Draws cursorImage at the pointer each frame in place of the system pointer.
/// </summary>
public class CustomCursor : MonoBehaviour {
	public Texture2D cursorImage;

	void Start () {
		Screen.showCursor = false;
	}

	void OnGUI () {
		if (cursorImage == null) return;
		// GUI space counts down from the top, the pointer up from the bottom.
		Vector3 mouse = Input.mousePosition;
		GUI.DrawTexture(new Rect(mouse.x, Screen.height - mouse.y, cursorImage.width, cursorImage.height), cursorImage);
	}
}
