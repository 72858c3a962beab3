/*
 * Fits the camera viewport to a fixed 1952:1464 (4:3) shape at start. Narrower screens get bars at
 * the top and bottom; wider screens get bars at the sides.
 */
using UnityEngine;

public class LetterBoxing : MonoBehaviour {
	public LetterBoxing() {
	}

	void Start () {
	  float TargetAR = 1952f / 1464f, resAR;

	  // In full screen the monitor's current resolution is used, not the window size.
	  if (!Screen.fullScreen) {
	    resAR = (float)Screen.width / (float)Screen.height;
	  } else {
	    resAR = (float)Screen.currentResolution.width / (float)Screen.currentResolution.height;

	  }
	  
	  // Example for a 16:9 screen: 1.778 / 1.333 = 1.333. That takes the else branch, giving width
	  // 0.75 and x 0.125.
	  float ratio  = resAR / TargetAR;

	  Camera cam = GetComponent<Camera>();
	  if (ratio < 1) {
	    Rect posm = cam.rect;
			posm.width = 1;
			posm.height = ratio;
			posm.x = 0;
			posm.y = (1 - ratio) / 2;

			cam.rect = posm;
	  } else {
	    float ratio2 = 1 / ratio;
	    // center by x instead of y
			Rect posm = cam.rect;
			posm.width = ratio2;
			posm.height = 1;
			posm.x = (1 - ratio2) / 2;
			posm.y = 0;

			cam.rect = posm;
	  }
	}
}
