/*
 * Scales an object between 1 and 1 minus magnitude percent in a loop while activate is set. With
 * the defaults the scale falls from 1 to 0.9 and back, 0.2 in all, at 0.2/0.65 per second, so one
 * full cycle lasts period.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {

	public float period = 0.65f;
	public float magnitude = 10f;
	public bool activate = true;
	
	private float currentScale = 1.0f;
	private float rateScaleChange;
	private bool scaleDown = true;

	// Use this for initialization
	void Start () {
		//10 and 2 comes from 10% to 2% adjustment (or magnitude number)
		rateScaleChange = (magnitude * 2) / 100.0f / period;
	}
	
	// Update is called once per frame
	void Update () {
		if (activate) {

			if (scaleDown) {
				currentScale -= (rateScaleChange * Time.deltaTime);
				if (currentScale <= 1.0f - (magnitude / 100f)) {
					scaleDown = false;
				}
			}
			else {
				currentScale += (rateScaleChange * Time.deltaTime);
				if (currentScale >= 1.0f) {
					scaleDown = true;
				}
			}

			transform.localScale = new Vector3(currentScale, currentScale, currentScale);
		}
	}

	/// <summary>
	/// Resets the stored scale and phase so that a later SetPulseOn starts a fresh shrink from 1.
	/// </summary>
	public void SetPulseOff() {
		activate = false;
		currentScale = 1.0f;
		scaleDown = true;
	}
	public void SetPulseOn() {
		activate = true;
	}
}
