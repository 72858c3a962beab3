/*
 * Sequences background audio: bird song loops from the start, and ChangeToTheme fades it out and
 * starts an endless timed alternation between two themes. SwitchThemes crossfades between them at
 * once. The timed chain and the crossfade both read and write currentTheme (1 for mainTheme, 2 for
 * secondTheme), which decides which source ChangeMusic fades out.
 */
using UnityEngine;
using System.Collections;

public class BGMController : MonoBehaviour {

	public AudioSource birdSong;
	public AudioSource mainTheme;
	public AudioSource secondTheme;

	private int currentTheme;


	void Start () {
		birdSong.loop = true;
		birdSong.Play ();
	}
	
	public void ChangeToTheme() {
		StartCoroutine (BirdSongFadeOut ());
		mainTheme.Play ();
		currentTheme = 1;
		StartCoroutine ("WaitAndFadeInSecond");
	}
	
	IEnumerator WaitAndFadeInSecond() {
		yield return new WaitForSeconds(200);
		secondTheme.volume = 0.0f;
		secondTheme.Play ();
		// Lowers by 0.0025 per frame, so going from volume 1 to 0 takes 400 frames.
		while (mainTheme.volume > 0.0f)
		{
			mainTheme.volume -= 0.0025f;
			secondTheme.volume += 0.0025f;
			yield return new WaitForEndOfFrame ();
		}
		mainTheme.Stop ();
		currentTheme = 2;
		StartCoroutine ("WaitAndFadeInFirst");
	}
	
	IEnumerator WaitAndFadeInFirst() {
		yield return new WaitForSeconds(182);
		mainTheme.Play ();
		while (secondTheme.volume > 0.0f)
		{
			// Both volumes are set at once, so this loop ends after a single frame whenever
			// secondTheme was audible.
			secondTheme.volume = 0.0f;
			mainTheme.volume = 0.38f;
			yield return new WaitForEndOfFrame ();
		}
		secondTheme.Stop ();
		currentTheme = 1;
		StartCoroutine ("WaitAndFadeInSecond");
	}
	
	public void SwitchThemes() {
		StartCoroutine ("ChangeMusic");
	}
	
	IEnumerator ChangeMusic()
	{
				var audio1 = currentTheme == 1 ? mainTheme : secondTheme;
				var audio2 = currentTheme == 1 ? secondTheme : mainTheme;
				
				if (!audio2.isPlaying) audio2.Play ();
				var fTimeCounter = 0f;
				// The counter advances by one frame's deltaTime per step, not by the 0.02 s
				// waited, and is clamped so Approximately can reach 1.
				while(!Mathf.Approximately(fTimeCounter, 1f)) {
						fTimeCounter = Mathf.Clamp01(fTimeCounter + Time.deltaTime);
						audio1.volume = 1 - fTimeCounter;
						audio2.volume = fTimeCounter;
						yield return new WaitForSeconds(0.02f);
				}
				if (currentTheme == 1) {
					currentTheme = 2;
				} else {
					currentTheme = 1;
				}
				
				StopCoroutine("ChangeMusic");
	}
		
	IEnumerator BirdSongFadeOut() {
		while (birdSong.volume > 0f) {
			birdSong.volume -= 0.02f;
			yield return new WaitForEndOfFrame();
		}
	}
}
