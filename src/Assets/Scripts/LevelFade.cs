/*
 * Draws a full-screen texture whose alpha changes by fadeSpeed per second. It fades from opaque
 * toward clear after each scene load, and toward opaque after BeginFade(1). While fading toward
 * opaque it keeps drawing once done, so the screen stays covered. BeginFade returns fadeSpeed for
 * callers to wait on.
 */
using UnityEngine;

public class LevelFade : MonoBehaviour {

	public Texture2D fadeTexture;
	
	private bool fadeDone = false;
	private float fadeSpeed = 0.8f;
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private int fadeDir = -1;
	
	void OnGUI() {
		if (!fadeDone || fadeDir == 1) {	
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			switch (fadeDir) {
				
				case 1:
					if (alpha >= 1.0f) {
						fadeDone = true;
					}
					break;
				case -1:
					if (alpha <= 0.0f) {
						fadeDone = true;
					}
					break;
				default:
					break;
			}	
			
			alpha = Mathf.Clamp01(alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}

	public float BeginFade(int direction) {
		fadeDir = direction;
		fadeDone = false;
		return fadeSpeed;
	}
	
	void OnLevelWasLoaded() {
		alpha = 1.0f;
		BeginFade(-1);
	}
}
