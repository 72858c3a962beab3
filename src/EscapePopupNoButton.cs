/*
 * Swaps between two textures on hover, and on click plays the parent popup's "Close" iTween event.
 */
using UnityEngine;

public class EscapePopupNoButton : MonoBehaviour {

    public Texture highlightTexture;
    public Texture regularTexture;

    void OnMouseOver()
    {
        this.renderer.material.mainTexture = highlightTexture;
    }

    void OnMouseExit()
    {
        this.renderer.material.mainTexture = regularTexture;
    }

    void OnMouseDown()
    {
        // The texture is reset first so the button does not stay highlighted while the popup
        // closes.
        this.renderer.material.mainTexture = regularTexture;
        iTweenEvent.GetEvent(this.transform.parent.gameObject, "Close").Play();
    }
}
