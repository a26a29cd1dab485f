using UnityEngine;

/// <summary>
/// fsArray must follow FontSetsArray's index order. "Custom Value" at index 4 has no entry in
/// fsArray.
/// </summary>
public class SFConstants : MonoBehaviour {
	

	//Font set names
	//Used in the inspector when slecting a font set from the list
	public static string[] FontSetsArray = new string[] {
		"Full Character Set",
		"Uppercase Alphabet",
		"Lowercase Alphabet",
		"Digits Only",
		"Custom Value"
	};

	//The *actual* font sets referenced above
	//MUST** match the index order above	 
	public static string[] fsArray = new string[] {
		"ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789.,;:?!-_~#\"'&()[]|`\\/@°+=*$£€<>%",
		"ABCDEFGHIJKLMNOPQRSTUVWXYZ",
		"abcdefghijklmnopqrstuvwxyz",
		"0123456789"
	};
}
