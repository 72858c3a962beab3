/*
 * Runs one HUD action button that a hotkey or a click toggles. Selecting it makes it the character
 * controller's current action and loads a matching cursor, and a second press clears both. The
 * button swaps among normal, hover, active and disabled textures. Hovering shows its child objects
 * after a short delay, and leaving hides them again.
 */
using UnityEngine;
using System.Collections;

public class HUDButton : MonoBehaviour {
	public CustomCursor m_cursor;
	public string m_actionType;
	public CharController m_charController;

	public Texture2D m_normal;
	public Texture2D m_hover;
	public Texture2D m_active;
	public Texture2D m_disabled;

	public KeyCode hotkey;

	Texture2D m_tex;

	public AudioSource m_hudClick;

  bool disabled;

  /// <summary>
  /// Disabling shows the disabled texture at 0.75 alpha. Re-enabling always restores the normal
  /// texture, even if the button was active before.
  /// </summary>
  public bool Disabled {
    get { return disabled; }
    set {
      disabled = value;
  		gameObject.renderer.material.SetTexture("_MainTex", disabled ? m_disabled : m_normal);
  		gameObject.renderer.material.SetColor("_Color", new Color(1f,1f,1f, disabled ? 0.75f: 1f));
    }
  }

	void Awake(){
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}

	void Update() {
		if (Input.GetKeyDown(hotkey)) Pressed();
	}

	void OnMouseOver () {
		if (disabled) return;
		// A selected button keeps its active texture while hovered.
		if (m_tex != m_active) m_tex = m_hover;
		renderer.material.SetTexture("_MainTex", m_tex);
		StartCoroutine(ActivateTooltip());
	}

	IEnumerator ActivateTooltip(){
		yield return new WaitForSeconds(0.25f);
		gameObject.SetActiveRecursively(true);
	}

	void OnMouseExit () {
		if (disabled) return;
		if (m_tex != m_active) m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
		// Deactivating recursively hides the child tooltip but also the button itself, so the next
		// line turns the button back on.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	void OnMouseDown () {
		Pressed();
	}


	void Pressed() {
		if (disabled) return;

		m_hudClick.Play();
		// A press on a button that is not the current action cancels any pending plant move and
		// selects this one. Pressing the current action again clears the selection.
		if(m_charController.currentAction != this){
			if(m_charController.selectPlantDestination){
				m_charController.CancelMove();
			}
			m_tex = m_active;
			renderer.material.SetTexture("_MainTex", m_tex);
			m_charController.currentAction = this;
			// The cursor path is built from the action type, so an action type "Water" loads
			// "Cursor/WaterPointer".
			m_cursor.cursorImage = Resources.Load("Cursor/" +m_actionType + "Pointer") as Texture2D;
			
		}else{
			m_charController.currentAction = null;
			OnDeselect();
			m_cursor.cursorImage = Resources.Load("Cursor/NormalPointer") as Texture2D;
		}
	}

	/// <summary>
	/// Does nothing while disabled, so the disabled texture stays in place.
	/// </summary>
	public void OnDeselect(){
		if (disabled) return;
		m_tex = m_normal;
		renderer.material.SetTexture("_MainTex", m_tex);
	}
}
