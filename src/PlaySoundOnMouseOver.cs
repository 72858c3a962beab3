using UnityEngine;

//Simple Script that Plays a Sound on Mouse Over. This Can be used on UI Elements and Game Objects with Colliders Attached.
// Currently Written in C#

public class PlaySoundOnMouseOver : MonoBehaviour
{	
	// Storage for the sound that we want to play
	public AudioSource m_soundSource;
    public AudioClip m_soundClip;
	
	// When the mouse goes over the collider, this function is called
	void OnMouseEnter()
	{
        // A disabled HUD button stays silent on hover.
        HUDButton button = gameObject.GetComponent<HUDButton>();
        if (button != null && button.Disabled)
        {
            return;
        }
        BirdAnimationController bird = gameObject.GetComponent<BirdAnimationController>();
        // A bird that has already been clicked plays no hover sound.
        if (bird != null && bird.Clicked)
        {
            return;
        }

        m_soundSource.Stop();
        // With no clip assigned, whatever clip the source already holds is replayed.
        if(m_soundClip != null) m_soundSource.clip = m_soundClip;
		m_soundSource.Play ();
    }
}
