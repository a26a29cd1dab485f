/*
 * Shows the splash scene for SplashScreenTime seconds, starting an analytics session if a tracker
 * is assigned. It then fades to opaque through LevelFade and loads the next scene in build order.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {

	public GoogleAnalyticsV3 googleAnalytics;
	public float SplashScreenTime = 3.0f;
	
	private float currentSplashScreenTime;
	private LevelFade FadeScript;
	// Use this for initialization
	void Start () {
		FadeScript = GetComponent<LevelFade>();

		if (googleAnalytics != null)
		{
			googleAnalytics.StartSession();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (currentSplashScreenTime < SplashScreenTime) {
			currentSplashScreenTime += Time.deltaTime;		
		}
		else {
			StartCoroutine(ChangeLevel());		
		}
	}

	#region Level Change Methods
	IEnumerator ChangeLevel() {
		float fadeTime = FadeScript.BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	#endregion
}
