/*
 * Shows a quit-confirmation popup when Escape is pressed and hides it again in OnClosed. While
 * hidden, only the root object stays active, with its renderer and collider off, so this
 * component's Update keeps listening for the key.
 */
using UnityEngine;

public class EscapePopup : MonoBehaviour {

    bool open;

	// Use this for initialization
	void Start () 
    {
        // Deactivating everything and then reactivating only the root hides the children while
        // keeping Update running.
        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;

        this.gameObject.renderer.enabled = false;
        this.gameObject.collider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The open flag stops repeated Escape presses from replaying the Open event while the
        // popup is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && !open)
        {
            open = true;

            this.gameObject.renderer.enabled = true;
            this.gameObject.collider.enabled = true;

            this.gameObject.SetActiveRecursively(true);
            iTweenEvent.GetEvent(this.gameObject, "Open").Play();
        }
	}

    void OnClosed()
    {
        // Both buttons are looked up before the popup is deactivated, because
        // GetComponentInChildren without arguments skips inactive objects.
        var noButton = this.transform.GetComponentInChildren<EscapePopupNoButton>();
        noButton.renderer.material.mainTexture = noButton.regularTexture;
        var yesButton = this.transform.GetComponentInChildren<EscapePopupYesButton>();
        yesButton.renderer.material.mainTexture = yesButton.regularTexture;
        // Sets the fixed scale that the popup next opens from.
        this.gameObject.transform.localScale = new Vector3(0.87f, 0.66f, 0.55f);
        open = false;
        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;
        this.gameObject.renderer.enabled = false;
        this.gameObject.collider.enabled = false;
    }
}
