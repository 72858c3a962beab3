/*
 * Swaps textures on hover, and on click quits the application through Application.Quit.
 */
using UnityEngine;

public class EscapePopupYesButton : MonoBehaviour {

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
        this.renderer.material.mainTexture = regularTexture;
        Application.Quit();
    }
}
