using UnityEngine;
using System.Collections.Generic;

public class SpriteFont : MonoBehaviour {

	//Index in SFConstants.FontSetsArray; the last one, "Custom Value", uses customFontSet
	public int fontSetIndex;
	public string customFontSet = "";
	//One sprite a character, in the font set's order
	public Sprite[] characterSprites;

	private float characterSpacing = 0.25f;
	private List<SpriteRenderer> characterRenderers = new List<SpriteRenderer>();

	public void SetText(string text) {
		string fontSet = fontSetIndex == SFConstants.FontSetsArray.Length - 1 ? customFontSet : SFConstants.fsArray[fontSetIndex];

		for (int i = 0; i < text.Length; i++) {
			// Renderers are made only when the text outgrows them, one child each, and are reused
			// afterwards.
			if (i == characterRenderers.Count) {
				GameObject character = new GameObject(gameObject.name);
				character.transform.parent = transform;
				characterRenderers.Add(character.AddComponent<SpriteRenderer>());
			}
			characterRenderers[i].gameObject.SetActive(true);
			// Character i is placed at x i * 0.25, so the third character is at 0.5.
			characterRenderers[i].transform.localPosition = new Vector3(i * characterSpacing, 0, 0);
			//A character that the font set lacks, such as a space, is left blank
			int index = fontSet.IndexOf(text[i]);
			// characterSprites must follow the font set's order and cover its length.
			characterRenderers[i].sprite = index < 0 ? null : characterSprites[index];
		}

		//Remove what a longer text left
		for (int i = text.Length; i < characterRenderers.Count; i++) {
			// These are deactivated rather than destroyed, so a later, longer text reuses them.
			characterRenderers[i].gameObject.SetActive(false);
		}
	}
}
