/*
 * Swaps the button's texture between normal and hover art, and on click plays a sound and starts
 * the game through the timer. Hover starts a coroutine that activates the object and its children
 * after a quarter second; exit hides them again.
 */
using UnityEngine;
using System.Collections;

public class ReplayButton : MonoBehaviour
{
    public GameTimer timer;
    public Texture2D m_normal;
    public Texture2D m_hover;
    private Texture2D m_tex;
    public AudioSource m_hudClick;
    public BGMController bgm;

    void Awake()
    {
        m_tex = m_normal;
        renderer.material.SetTexture("_MainTex", m_tex);
    }
    void OnMouseOver()
    {
        m_tex = m_hover;
        renderer.material.SetTexture("_MainTex", m_tex);
        // OnMouseOver fires every frame the cursor stays on the collider, so a new delayed
        // activation is started each frame.
        StartCoroutine(ActivateTooltip());
    }

    IEnumerator ActivateTooltip()
    {
        yield return new WaitForSeconds(.25f);
        gameObject.SetActiveRecursively(true);
    }

    void OnMouseExit()
    {
        m_tex = m_normal;
        renderer.material.SetTexture("_MainTex", m_tex);
        gameObject.SetActiveRecursively(false);
        // SetActiveRecursively(false) turned this object off too; turning the root back on keeps
        // the button receiving mouse events while its children stay hidden.
        gameObject.active = true;
    }

    void OnMouseDown()
    {
        m_hudClick.Play();
        OnDeselect();
        timer.BeginGame();
    }

    public void OnDeselect()
    {
        m_tex = m_normal;
        renderer.material.SetTexture("_MainTex", m_tex);
    }
}
