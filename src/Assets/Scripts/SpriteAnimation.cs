using UnityEngine;

public class SpriteAnimation : MonoBehaviour {

	public Sprite[] frames;
	private SpriteRenderer spriteRenderer;
	private int prevAnimationFrame;
	public int animationFrame = 0;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// The sprite changes only when animationFrame changes. animationFrame must be a valid
		// index into frames.
		if (animationFrame != prevAnimationFrame) {
			spriteRenderer.sprite = frames[animationFrame];
			prevAnimationFrame = animationFrame;
		}
	}
}
